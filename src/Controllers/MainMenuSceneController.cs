using Components;
using Managers;
using UnityEngine;

namespace Controllers
{
	/// <summary>
	/// Main menu screen: wires its buttons on enable and unwires them on disable, so each
	/// activation adds exactly one handler per button.
	/// </summary>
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

		private AN_PlusButton plusButton;

		public void OnEnable()
		{
			if (this.playButton != null)
			{
				this.playButton.OnClick += this.OnPlayButtonClick;
			}
			if (this.optionsButton != null)
			{
				this.optionsButton.OnClick += this.OnOptionsButtonClick;
			}
			if (this.quitMessageBox != null)
			{
				this.quitMessageBox.OnAcceptClick += this.OnQuitAcceptClick;
				this.quitMessageBox.OnCancelClick += this.OnQuitCancelClick;
			}
			if (this.facebookButton != null)
			{
				this.facebookButton.OnClick += this.OnFacebookClick;
			}
			if (this.googleButton != null)
			{
				this.googleButton.OnClick += this.OnGoogleClick;
			}
			if (this.twitterButton != null)
			{
				this.twitterButton.OnClick += this.OnTwitterClick;
			}
			if (this.storeButton != null)
			{
				this.storeButton.OnClick += this.OnStoreButtonClick;
			}
			if (this.googleplayButton != null)
			{
				this.googleplayButton.OnClick += this.OnGooglePlayClick;
			}
			// Without Google Play the store and Play Games buttons are hidden and the options
			// button is moved to x = 2.35; the y position is kept and z becomes 0.
			if (!BlockMonsters.Instance.GooglePlay)
			{
				if (this.storeButton != null)
				{
					this.storeButton.gameObject.SetActive(false);
				}
				if (this.googleplayButton != null)
				{
					this.googleplayButton.gameObject.SetActive(false);
				}
				if (this.optionsButton != null)
				{
					this.optionsButton.transform.position = new UnityEngine.Vector3((float)2.35, this.optionsButton.transform.position.y);
				}
			}
			// The Play Games connection and the floating plus button exist only in the Google Play
			// setup, so plusButton stays null everywhere else.
			if (BlockMonsters.Instance.GooglePlay)
			{
				BlockMonsters.Instance.AchievementManager.Connect();
				this.plusButton = new AN_PlusButton("https://play.google.com/store/apps/details?id=com.example.game", AN_PlusBtnSize.SIZE_SMALL, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
				// Placed in screen pixels, 200 from the right and 124 from the bottom; on a
				// 1280x720 screen that is (1080, 596).
				this.plusButton.SetPosition(UnityEngine.Screen.width - 200, UnityEngine.Screen.height - 124);
				this.plusButton.ButtonClicked += this.PlusButtonClicked;
			}
			BlockMonsters.Instance.CloudsManager.MoveClouds();
			BlockMonsters.Instance.AdsManager.ShowBanner();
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
			// The flag is saved before the check, so the achievement fires on whichever of the
			// three social buttons is pressed last, in any order and across sessions.
			this.CheckBuenaVistaSocialClubAchievement();
			UnityEngine.Application.OpenURL("https://twitter.com/example_studio");
		}

		/// <summary>
		/// Unlocks only when the Facebook, Google+ and Twitter visit flags are all true.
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
			this.CheckBuenaVistaSocialClubAchievement();
			UnityEngine.Application.OpenURL("https://plus.google.com/communities/000000000000000000000");
		}

		private void OnFacebookClick()
		{
			BlockMonsters.Instance.ProfileManager.VisitFacebook = true;
			BlockMonsters.Instance.ProfileManager.Save();
			this.CheckBuenaVistaSocialClubAchievement();
			UnityEngine.Application.OpenURL("https://www.facebook.com/example.game");
		}

		private void OnStoreButtonClick()
		{
			// The plus button is a native overlay drawn above the Unity scene, so it is hidden and
			// its handler cleared before leaving the menu.
			if (this.plusButton != null)
			{
				this.plusButton.Hide();
				this.plusButton.ButtonClicked = null;
			}
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Store);
		}

		/// <summary>
		/// Removes every handler added in OnEnable; a handler left in place would fire twice after
		/// the menu is enabled again.
		/// </summary>
		public void OnDisable()
		{
			if (this.playButton != null)
			{
				this.playButton.OnClick -= this.OnPlayButtonClick;
			}
			if (this.optionsButton != null)
			{
				this.optionsButton.OnClick -= this.OnOptionsButtonClick;
			}
			if (this.storeButton != null)
			{
				this.storeButton.OnClick -= this.OnStoreButtonClick;
			}
			if (this.quitMessageBox != null)
			{
				this.quitMessageBox.OnAcceptClick -= this.OnQuitAcceptClick;
				this.quitMessageBox.OnCancelClick -= this.OnQuitCancelClick;
			}
			if (this.facebookButton != null)
			{
				this.facebookButton.OnClick -= this.OnFacebookClick;
			}
			if (this.googleButton != null)
			{
				this.googleButton.OnClick -= this.OnGoogleClick;
			}
			if (this.twitterButton != null)
			{
				this.twitterButton.OnClick -= this.OnTwitterClick;
			}
			if (this.googleplayButton != null)
			{
				this.googleplayButton.OnClick -= this.OnGooglePlayClick;
			}
			if (this.plusButton != null)
			{
				this.plusButton.Hide();
				this.plusButton.ButtonClicked = null;
			}
		}

		/// <summary>
		/// Back toggles the quit dialog: the first press shows it, a second press closes it.
		/// </summary>
		public void Update()
		{
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) && this.quitMessageBox != null)
			{
				if (this.quitMessageBox.IsHidden)
				{
					this.quitMessageBox.Show();
				}
				else
				{
					this.OnQuitCancelClick();
				}
			}
		}

		private void OnQuitAcceptClick()
		{
			UnityEngine.Application.Quit();
		}

		private void OnQuitCancelClick()
		{
			this.quitMessageBox.Hide();
		}

		private void OnOptionsButtonClick()
		{
			if (this.plusButton != null)
			{
				this.plusButton.Hide();
				this.plusButton.ButtonClicked = null;
			}
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Options);
		}

		private void OnPlayButtonClick()
		{
			if (this.plusButton != null)
			{
				this.plusButton.Hide();
				this.plusButton.ButtonClicked = null;
			}
			// A first-time profile goes to the tutorial before the level list.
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
