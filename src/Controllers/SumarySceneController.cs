/*
 * Shows the level summary. Start reads the current level's last result and chains three
 * animations: the move count, then the coins if any were earned, then the stars. When the last
 * star finishes, or at once with no stars, the next level is unlocked, profile and coins are
 * saved, an interstitial may run, and the hidden buttons appear. Escape works only after that.
 * Share captures the screen at the end of a frame and passes it to an Android share intent.
 */
using System;
using System.Collections;
using Components;
using Controllers;
using Managers;
using UnityEngine;

namespace Controllers
{
	public class SumarySceneController : BaseMainMenuSubScreenController
	{
		[Serializable]
		public class Setup
		{
			public LevelClearText coins;

			public LevelClearText points;

			public LevelClearStar[] stars;

			public tk2dUIItem resetButton;

			public tk2dUIItem levelsButton;

			public tk2dUIItem nextButton;

			public TimeLeft timeLeft;
		}

		public Setup setup;

		/// <summary>
		/// Set in Start; OnDisable also reads its star count to remove the star handler.
		/// </summary>
		private Common.Level.Result result;

		public tk2dUIItem shareButton;

		/// <summary>
		/// Set true by ShowButtons; it gates the Escape key in Update.
		/// </summary>
		private bool _buttonsVisible;

		/// <summary>
		/// The buttons are subscribed but deactivated here; ShowButtons activates them once the
		/// star animation completes.
		/// </summary>
		public override void OnEnable()
		{
			base.OnEnable();
			if (setup.resetButton != null)
			{
				setup.resetButton.gameObject.SetActive(false);
				setup.resetButton.OnClick += OnResetButtonClick;
			}
			if (setup.levelsButton != null)
			{
				setup.levelsButton.gameObject.SetActive(false);
				setup.levelsButton.OnClick += OnLevelsButtonClick;
			}
			if (setup.nextButton != null)
			{
				setup.nextButton.gameObject.SetActive(false);
				setup.nextButton.OnClick += OnNextButtonClick;
			}
			if (shareButton != null)
			{
				shareButton.gameObject.SetActive(false);
				shareButton.OnClick += Share;
			}
			BlockMonsters.Instance.CloudsManager.MoveClouds();
		}

		/// <summary>
		/// Renders each camera in Camera.allCameras into one shared render texture, so later
		/// cameras draw over earlier ones. It then reads the full screen into an RGB24 texture.
		/// RenderTexture.active must be set first because ReadPixels reads from the active target.
		/// Any exception returns null.
		/// </summary>
		private Texture2D GetScreenshoot()
		{
			try
			{
				RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
				Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
				foreach (Camera camera in Camera.allCameras)
				{
					camera.targetTexture = renderTexture;
					camera.Render();
					camera.targetTexture = null;
				}
				RenderTexture.active = renderTexture;
				texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
				Camera.main.targetTexture = null;
				RenderTexture.active = null;
				Destroy(renderTexture);
				return texture2D;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void Share()
		{
			StartCoroutine(PostScreenshot());
		}

		/// <summary>
		/// Waits for WaitForEndOfFrame because ReadPixels with no active render texture reads the
		/// back buffer, which is complete only after rendering. Apply uploads the pixels before the
		/// texture is shared. The texture is destroyed after StartShareIntent returns.
		/// </summary>
		private IEnumerator PostScreenshot()
		{
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();
			string shareText = "I just completed level " + BlockMonsters.Instance.SceneManager.CurrentLevel.Number + " in Pyk Pyk.";
			AndroidSocialGate.StartShareIntent("Pyk Pyk", shareText, tex, string.Empty);
			BlockMonsters.Instance.AchievementManager.ShareMyLife();
			Destroy(tex);
		}

		private void OnNextButtonClick()
		{
			BlockMonsters.Instance.SceneManager.NextLevel();
		}

		private void OnLevelsButtonClick()
		{
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
		}

		private void OnResetButtonClick()
		{
			BlockMonsters.Instance.SceneManager.ResetLevel();
		}

		/// <summary>
		/// Start runs after the first OnEnable, so result is filled before ShowTexts and before
		/// OnDisable reads it.
		/// </summary>
		public void Start()
		{
			result = BlockMonsters.Instance.SceneManager.CurrentLevel.LastResult;
			ShowTexts();
		}

		public override void OnDisable()
		{
			// With 0 stars there is no star handler to unsubscribe, because stars[-1] would be out
			// of range; the buttons are unsubscribed all the same.
			if (result.stars > 0 && result.stars <= setup.stars.Length)
			{
				setup.stars[result.stars - 1].ShowComplete -= OnShowStarsComplete;
			}
			if (setup.resetButton != null)
			{
				setup.resetButton.gameObject.SetActive(false);
				setup.resetButton.OnClick -= OnResetButtonClick;
			}
			if (setup.levelsButton != null)
			{
				setup.levelsButton.gameObject.SetActive(false);
				setup.levelsButton.OnClick -= OnLevelsButtonClick;
			}
			if (setup.nextButton != null)
			{
				setup.nextButton.gameObject.SetActive(false);
				setup.nextButton.OnClick -= OnNextButtonClick;
			}
			if (shareButton != null)
			{
				shareButton.OnClick -= Share;
			}
		}

		private void ShowStars()
		{
			float delay = 0f;
			// Only the last shown star triggers the finish handler; stars appear 0.5 s apart, so 3
			// stars are shown at 0, 0.5 and 1.0 s. With 0 stars there is none to wait for.
			if (result.stars <= 0)
			{
				OnShowStarsComplete();
				return;
			}
			// result.stars must not exceed setup.stars.Length, or this indexing throws.
			setup.stars[result.stars - 1].ShowComplete += OnShowStarsComplete;
			for (int i = 0; i < result.stars; i++)
			{
				setup.stars[i].ShowStar(delay);
				delay += 0.5f;
			}
		}

		/// <summary>
		/// The points counter runs to result.moves over 0.217 s. When it completes, the coin
		/// counter runs, and its completion starts ShowStars. SetCoinsForLevel returns the coins
		/// earned, and coinsDuration is coins / 900 capped at 0.5: 300 coins gives 0.333, and 900
		/// or more gives 0.5. Only whether it is above zero matters, because coins.duration is set
		/// to 0.217. With zero coins, the stars start directly.
		/// </summary>
		private void ShowTexts()
		{
			int levelNumber = BlockMonsters.Instance.SceneManager.CurrentLevel.Number;
			int coins = BlockMonsters.Instance.CoinsManager.SetCoinsForLevel(levelNumber, result.stars);
			float coinsDuration = coins / 900f;
			if (coinsDuration > 0.5f)
			{
				coinsDuration = 0.5f;
			}
			// Assigned with = rather than +=, so this replaces any earlier completion handler on
			// the coin text.
			setup.coins.ShowComplete = ShowStars;
			setup.points.duration = 0.217f;
			setup.points.ShowComplete = delegate
			{
				if (coinsDuration <= 0f)
				{
					ShowStars();
				}
				else
				{
					SoundManager.PlaySFX("Coins", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
					setup.coins.duration = 0.217f;
					setup.coins.Show(0f, coins);
				}
			};
			SoundManager.PlaySFX("Coins", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			setup.points.Show(0f, result.moves);
		}

		/// <summary>
		/// Runs once per summary: from the last star's ShowComplete, or straight from ShowStars
		/// with zero stars. The unlock happens before both saves so the saved profile includes it.
		/// The ad and button coroutines run side by side.
		/// </summary>
		private void OnShowStarsComplete()
		{
			BlockMonsters.Instance.SceneManager.UnlockNextLevel();
			BlockMonsters.Instance.ProfileManager.Save();
			BlockMonsters.Instance.CoinsManager.Save();
			StartCoroutine(ShowAds());
			StartCoroutine(ShowButtons());
		}

		/// <summary>
		/// Skipped when ads are removed or no interstitial is available; otherwise the ad is shown
		/// 0.25 s after the stars finish.
		/// </summary>
		private IEnumerator ShowAds()
		{
			if (BlockMonsters.Instance.AdsManager.AdsRemoved || !BlockMonsters.Instance.AdsManager.CanShowInterstitialAd)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.25f);
			BlockMonsters.Instance.AdsManager.ShowInterstitialAd();
		}

		/// <summary>
		/// Escape is ignored until the buttons are visible, so it cannot cut short the animation
		/// and save sequence.
		/// </summary>
		public void Update()
		{
			if (!_buttonsVisible)
			{
				return;
			}
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
			}
		}

		/// <summary>
		/// The 1 s wait is skipped only when ads are removed and no interstitial can show. In the
		/// usual ad case, the buttons therefore appear about 0.75 s after the interstitial is
		/// requested.
		/// </summary>
		private IEnumerator ShowButtons()
		{
			if (!BlockMonsters.Instance.AdsManager.AdsRemoved || BlockMonsters.Instance.AdsManager.CanShowInterstitialAd)
			{
				yield return new WaitForSeconds(1f);
			}
			if (setup.resetButton != null)
			{
				setup.resetButton.gameObject.SetActive(true);
			}
			if (setup.levelsButton != null)
			{
				setup.levelsButton.gameObject.SetActive(true);
			}
			if (setup.nextButton != null)
			{
				setup.nextButton.gameObject.SetActive(true);
			}
			if (shareButton != null)
			{
				shareButton.gameObject.SetActive(true);
			}
			_buttonsVisible = true;
			yield return null;
		}
	}
}
