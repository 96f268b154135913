/*
 * Runs the main menu scene. OnEnable connects each assigned button and the quit dialog to its
 * handler, adapts the layout to the BlockMonsters.Instance.GooglePlay flag, starts the clouds and
 * the banner ad, and applies the saved mute settings. OnDisable removes the same subscriptions.
 * Before changing scene, the navigation handlers hide the plus button and detach its click
 * handler. Each social handler records a visit in the profile, saves it, and then checks the
 * three-visit achievement.
 */
using Components;
using Managers;
using UnityEngine;

namespace Controllers
{
	public class MainMenuSceneController : BaseSceneController
	{
		public MessageBox quitMessageBox;

		public tk2dUIItem playButton;

		public tk2dUIItem storeButton;

		public tk2dUIItem optionsButton;

		public tk2dUIItem facebookButton;

		public tk2dUIItem googleButton;

		public tk2dUIItem twitterButton;

		public tk2dUIItem googleplayButton;

		/// <summary>
		/// Created in OnEnable only when GooglePlay is set and null otherwise, which is why every
		/// use is null-checked.
		/// </summary>
		private AN_PlusButton plusButton;

		/// <summary>
		/// Every += here is matched by a -= in OnDisable, so enabling the scene again does not
		/// double the subscriptions. Without the matching removal, one click would run a handler
		/// twice.
		/// </summary>
		public void OnEnable()
		{
			if (playButton != null)
			{
				playButton.OnClick += OnPlayButtonClick;
			}
			if (optionsButton != null)
			{
				optionsButton.OnClick += OnOptionsButtonClick;
			}
			if (quitMessageBox != null)
			{
				quitMessageBox.OnAcceptClick += OnQuitAcceptClick;
				quitMessageBox.OnCancelClick += OnQuitCancelClick;
			}
			if (facebookButton != null)
			{
				facebookButton.OnClick += OnFacebookClick;
			}
			if (googleButton != null)
			{
				googleButton.OnClick += OnGoogleClick;
			}
			if (twitterButton != null)
			{
				twitterButton.OnClick += OnTwitterClick;
			}
			if (storeButton != null)
			{
				storeButton.OnClick += OnStoreButtonClick;
			}
			if (googleplayButton != null)
			{
				googleplayButton.OnClick += OnGooglePlayClick;
			}
			// Without Google Play, the store and achievements buttons are hidden and options moves
			// to x = 2.35. The y value is kept, and z becomes 0 because the two-argument Vector3
			// constructor is used.
			if (!BlockMonsters.Instance.GooglePlay)
			{
				if (storeButton != null)
				{
					storeButton.gameObject.SetActive(false);
				}
				if (googleplayButton != null)
				{
					googleplayButton.gameObject.SetActive(false);
				}
				if (optionsButton != null)
				{
					optionsButton.transform.position = new Vector3(2.35f, optionsButton.transform.position.y);
				}
			}
			// A new plus button is built on every enable, and OnDisable hides it. It is placed at
			// (Screen.width - 200, Screen.height - 124), so on a 1280x720 screen that is (1080,
			// 596).
			if (BlockMonsters.Instance.GooglePlay)
			{
				BlockMonsters.Instance.AchievementManager.Connect();
				plusButton = new AN_PlusButton("https://play.google.com/store/apps/details?id=com.example.game", AN_PlusBtnSize.SIZE_SMALL, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
				plusButton.SetPosition(Screen.width - 200, Screen.height - 124);
				plusButton.ButtonClicked += PlusButtonClicked;
			}
			BlockMonsters.Instance.CloudsManager.MoveClouds();
			BlockMonsters.Instance.AdsManager.ShowBanner();
			// The profile stores "on" flags while SoundManager takes "mute" flags, hence the
			// negation.
			SoundManager.MuteMusic(!BlockMonsters.Instance.ProfileManager.IsMusicOn);
			SoundManager.MuteSFX(!BlockMonsters.Instance.ProfileManager.IsSoundOn);
		}

		private void PlusButtonClicked()
		{
			BlockMonsters.Instance.AchievementManager.UnlockOnePlus();
		}

		private void OnGooglePlayClick()
		{
			BlockMonsters.Instance.AchievementManager.ShowAchievements();
		}

		private void OnTwitterClick()
		{
			BlockMonsters.Instance.ProfileManager.VisitTwitter = true;
			BlockMonsters.Instance.ProfileManager.Save();
			CheckBuenaVistaSocialClubAchievement();
			Application.OpenURL("https://twitter.com/example_studio");
		}

		/// <summary>
		/// The achievement call is made only when all three visit flags are true. Each social
		/// handler sets and saves its own flag before calling this, so the third distinct page
		/// visited, in any order, triggers it. Any visit after that calls it again.
		/// </summary>
		private void CheckBuenaVistaSocialClubAchievement()
		{
			if (BlockMonsters.Instance.ProfileManager.VisitFacebook && BlockMonsters.Instance.ProfileManager.VisitGooglePlus && BlockMonsters.Instance.ProfileManager.VisitTwitter)
			{
				BlockMonsters.Instance.AchievementManager.BueanVistaSocialClub();
			}
		}

		private void OnGoogleClick()
		{
			BlockMonsters.Instance.ProfileManager.VisitGooglePlus = true;
			BlockMonsters.Instance.ProfileManager.Save();
			CheckBuenaVistaSocialClubAchievement();
			Application.OpenURL("https://plus.google.com/communities/000000000000000000000");
		}

		private void OnFacebookClick()
		{
			BlockMonsters.Instance.ProfileManager.VisitFacebook = true;
			BlockMonsters.Instance.ProfileManager.Save();
			CheckBuenaVistaSocialClubAchievement();
			Application.OpenURL("https://www.facebook.com/example.game");
		}

		/// <summary>
		/// The plus button is hidden before leaving the scene. Its ButtonClicked is set to null
		/// rather than using -=, so every subscriber is dropped, not only PlusButtonClicked.
		/// </summary>
		private void OnStoreButtonClick()
		{
			if (plusButton != null)
			{
				plusButton.Hide();
				plusButton.ButtonClicked = null;
			}
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Store);
		}

		public void OnDisable()
		{
			if (playButton != null)
			{
				playButton.OnClick -= OnPlayButtonClick;
			}
			if (optionsButton != null)
			{
				optionsButton.OnClick -= OnOptionsButtonClick;
			}
			if (storeButton != null)
			{
				storeButton.OnClick -= OnStoreButtonClick;
			}
			if (quitMessageBox != null)
			{
				quitMessageBox.OnAcceptClick -= OnQuitAcceptClick;
				quitMessageBox.OnCancelClick -= OnQuitCancelClick;
			}
			if (facebookButton != null)
			{
				facebookButton.OnClick -= OnFacebookClick;
			}
			if (googleButton != null)
			{
				googleButton.OnClick -= OnGoogleClick;
			}
			if (twitterButton != null)
			{
				twitterButton.OnClick -= OnTwitterClick;
			}
			if (googleplayButton != null)
			{
				googleplayButton.OnClick -= OnGooglePlayClick;
			}
			if (plusButton != null)
			{
				plusButton.Hide();
				plusButton.ButtonClicked = null;
			}
		}

		/// <summary>
		/// Escape toggles the quit dialog: it shows the dialog if hidden, otherwise closes it
		/// through the cancel handler. Nothing happens when no dialog is assigned.
		/// </summary>
		public void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && quitMessageBox != null)
			{
				if (quitMessageBox.IsHidden)
				{
					quitMessageBox.Show();
				}
				else
				{
					OnQuitCancelClick();
				}
			}
		}

		private void OnQuitAcceptClick()
		{
			Application.Quit();
		}

		private void OnQuitCancelClick()
		{
			quitMessageBox.Hide();
		}

		private void OnOptionsButtonClick()
		{
			if (plusButton != null)
			{
				plusButton.Hide();
				plusButton.ButtonClicked = null;
			}
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Options);
		}

		/// <summary>
		/// A profile still marked FirstTime goes to the tutorial; otherwise the player goes
		/// straight to level selection.
		/// </summary>
		private void OnPlayButtonClick()
		{
			if (plusButton != null)
			{
				plusButton.Hide();
				plusButton.ButtonClicked = null;
			}
			if (BlockMonsters.Instance.ProfileManager.FirstTime)
			{
				BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Tutorial);
			}
			else
			{
				BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
			}
		}
	}
}
