/*
 * Handles the options screen on top of the shared sub-screen base, whose OnEnable and OnDisable
 * run first. The toggles take their state from the profile and write changes back to it and to
 * SoundManager. Profile reset is confirmed through a message box, and the restore purchases button
 * is always hidden.
 */
using Components;
using Managers;

namespace Controllers
{
	public class OptionsSceneController : BaseMainMenuSubScreenController
	{
		public tk2dUIItem resetProfileButton;

		public tk2dUIToggleButton musicButton;

		public tk2dUIToggleButton soundButton;

		public tk2dUIItem tutorialButton;

		public tk2dUIItem restorePurchases;

		public MessageBox resetMessageBox;

		public override void OnEnable()
		{
			base.OnEnable();
			if (resetProfileButton != null)
			{
				resetProfileButton.OnClick += OnResetProfileButtonClick;
			}
			if (resetMessageBox != null)
			{
				resetMessageBox.OnAcceptClick += OnResetProfileAcceptClick;
				resetMessageBox.OnCancelClick += OnResetProfileCancelClick;
			}
			if (musicButton != null)
			{
				// IsOn is set before OnToggle is subscribed. If setting IsOn raises OnToggle, that
				// event therefore does not reach the handlers here.
				musicButton.IsOn = BlockMonsters.Instance.ProfileManager.IsMusicOn;
				musicButton.OnToggle += OnMusicButtonToggle;
			}
			if (soundButton != null)
			{
				soundButton.IsOn = BlockMonsters.Instance.ProfileManager.IsSoundOn;
				soundButton.OnToggle += OnSoundButtonToggle;
			}
			if (tutorialButton != null)
			{
				tutorialButton.OnClick += OnTutorialButtonClick;
			}
			if (restorePurchases != null)
			{
				// This button is only deactivated, never subscribed, so it has no matching removal
				// in OnDisable.
				restorePurchases.gameObject.SetActive(false);
			}
		}

		private void OnTutorialButtonClick()
		{
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Tutorial);
		}

		/// <summary>
		/// The profile flag is on/off while SoundManager takes a mute flag, so the value is
		/// inverted: music on gives MuteMusic(false).
		/// </summary>
		private void OnMusicButtonToggle(tk2dUIToggleButton button)
		{
			BlockMonsters.Instance.ProfileManager.IsMusicOn = musicButton.IsOn;
			SoundManager.MuteMusic(!musicButton.IsOn);
		}

		private void OnSoundButtonToggle(tk2dUIToggleButton button)
		{
			BlockMonsters.Instance.ProfileManager.IsSoundOn = button.IsOn;
			SoundManager.MuteSFX(!soundButton.IsOn);
		}

		public override void OnDisable()
		{
			base.OnDisable();
			if (resetProfileButton != null)
			{
				resetProfileButton.OnClick -= OnResetProfileButtonClick;
			}
			if (resetMessageBox != null)
			{
				resetMessageBox.OnAcceptClick -= OnResetProfileAcceptClick;
				resetMessageBox.OnCancelClick -= OnResetProfileCancelClick;
			}
			if (musicButton != null)
			{
				musicButton.OnToggle -= OnMusicButtonToggle;
			}
			if (soundButton != null)
			{
				soundButton.OnToggle -= OnSoundButtonToggle;
			}
			if (tutorialButton != null)
			{
				tutorialButton.OnClick -= OnTutorialButtonClick;
			}
		}

		/// <summary>
		/// Escape does the same as the inherited back action.
		/// </summary>
		public void Update()
		{
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				OnBackButtonClick();
			}
		}

		private void OnResetProfileButtonClick()
		{
			resetMessageBox.Show();
		}

		private void OnResetProfileCancelClick()
		{
			resetMessageBox.Hide();
		}

		/// <summary>
		/// Coins are reset first, then the profile. The dialog is hidden only after both calls
		/// return.
		/// </summary>
		private void OnResetProfileAcceptClick()
		{
			BlockMonsters.Instance.CoinsManager.ResetCoins();
			BlockMonsters.Instance.ProfileManager.Reset();
			resetMessageBox.Hide();
		}
	}
}
