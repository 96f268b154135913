/*
 * Serves as the app's single entry object. Awake picks the sprite platform from the screen width,
 * publishes itself as Instance, and then builds and starts the profile, coins, ads, store, clouds
 * and achievement managers. OnEnable then builds the scene manager, moves from Start to MainMenu
 * and creates the ad banner. Other components, such as the coins panel, reach the managers through
 * Instance.
 */
using UnityEngine;
using Managers;


public sealed class BlockMonsters : MonoBehaviour {

	public static BlockMonsters Instance { get; private set; }
	
	public bool GooglePlay { get{ return true; } }

	public ProfileManager ProfileManager { get; private set; }
	
	public CoinsManager CoinsManager { get; private set; }
	
	public SceneManager SceneManager { get; private set; }
	
	public CloudsManager CloudsManager { get; private set; }

	public AdsManager AdsManager { get; private set; }

	public StoreManager StoreManager { get; private set; }

	public AchievementManager AchievementManager { get; private set; }
	
	public void Awake() {
		Debug.Log("[BlockMonsters] - Awake");
		Debug.Log("[BlockMonsters] Screen width: " + Screen.width);

		// Screens wider than 480 pixels load the 2x sprite collection, so a width of exactly 480
		// gets 1x.
		if (Screen.width > 480)
		{
			tk2dSystem.CurrentPlatform = "2x";
			Debug.Log("[BlockMonsters] - Set platform to 2x");
		}
		else
		{
			tk2dSystem.CurrentPlatform = "1x";
			Debug.Log("[BlockMonsters] - Set platform to 1x");
		}
		
		Debug.Log("[BlockMonsters] System language: " + Application.systemLanguage);

		// Instance
		Instance = this;

		// Do not sleep
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Enable immersive mode
		ImmersiveMode.instance.EnableImmersiveMode();
				
		// Profile		
		ProfileManager = new ProfileManager();
		ProfileManager.Load ();

		// Coins
		CoinsManager = new CoinsManager ();
		CoinsManager.Load();

		AdsManager = new AdsManager ();
		AdsManager.Initialize();

		StoreManager = new StoreManager(); 
		StoreManager.Initialize();
		StoreManager.Connect();
		
		// Clouds
		CloudsManager = new CloudsManager();
		CloudsManager.CreateClouds();

		AchievementManager = new AchievementManager ();
	}

	
	public void OnEnable() {
		Debug.Log("[BlockMonsters] - OnEnable");

		SceneManager = new SceneManager();
		SceneManager.SetCurrentScene(SceneManager.Scene.Start);
		SceneManager.ShowScene(SceneManager.Scene.MainMenu);
		
		// AdsManager must already exist here, which relies on Unity calling Awake before OnEnable.
		AdsManager.CreateBanner();
	}
}
