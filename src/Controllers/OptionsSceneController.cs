using Components;
using Managers;

namespace Controllers
{
	/// <summary>
	/// Options screen: music and sound toggles, profile reset with confirmation, and a tutorial
	/// replay.
	/// </summary>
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
			if (this.resetProfileButton != null)
			{
				this.resetProfileButton.OnClick += this.OnResetProfileButtonClick;
			}
			if (this.resetMessageBox != null)
			{
				this.resetMessageBox.OnAcceptClick += this.OnResetProfileAcceptClick;
				this.resetMessageBox.OnCancelClick += this.OnResetProfileCancelClick;
			}
			if (this.musicButton != null)
			{
				// IsOn is set before OnToggle is subscribed, so loading the saved state does not
				// write the profile back.
				this.musicButton.IsOn = BlockMonsters.Instance.ProfileManager.IsMusicOn;
				this.musicButton.OnToggle += this.OnMusicButtonToggle;
			}
			if (this.soundButton != null)
			{
				this.soundButton.IsOn = BlockMonsters.Instance.ProfileManager.IsSoundOn;
				this.soundButton.OnToggle += this.OnSoundButtonToggle;
			}
			if (this.tutorialButton != null)
			{
				this.tutorialButton.OnClick += this.OnTutorialButtonClick;
			}
			if (this.restorePurchases != null)
			{
				// Restore purchases is always hidden here.
				this.restorePurchases.gameObject.SetActive(false);
			}
		}

		private void OnTutorialButtonClick()
		{
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Tutorial);
		}

		private void OnMusicButtonToggle(tk2dUIToggleButton button)
		{
			// The toggle writes the profile flag but does not call Save here.
			BlockMonsters.Instance.ProfileManager.IsMusicOn = this.musicButton.IsOn;
			SoundManager.MuteMusic(!this.musicButton.IsOn);
		}

		private void OnSoundButtonToggle(tk2dUIToggleButton button)
		{
			BlockMonsters.Instance.ProfileManager.IsSoundOn = button.IsOn;
			SoundManager.MuteSFX(!this.soundButton.IsOn);
		}

		public override void OnDisable()
		{
			base.OnDisable();
			if (this.resetProfileButton != null)
			{
				this.resetProfileButton.OnClick -= this.OnResetProfileButtonClick;
			}
			if (this.resetMessageBox != null)
			{
				this.resetMessageBox.OnAcceptClick -= this.OnResetProfileAcceptClick;
				this.resetMessageBox.OnCancelClick -= this.OnResetProfileCancelClick;
			}
			if (this.musicButton != null)
			{
				this.musicButton.OnToggle -= this.OnMusicButtonToggle;
			}
			if (this.soundButton != null)
			{
				this.soundButton.OnToggle -= this.OnSoundButtonToggle;
			}
			if (this.tutorialButton != null)
			{
				this.tutorialButton.OnClick -= this.OnTutorialButtonClick;
			}
		}

		public void Update()
		{
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				this.OnBackButtonClick();
			}
		}

		private void OnResetProfileButtonClick()
		{
			this.resetMessageBox.Show();
		}

		private void OnResetProfileCancelClick()
		{
			this.resetMessageBox.Hide();
		}

		private void OnResetProfileAcceptClick()
		{
			// Coins are cleared before the profile reset; the dialog closes only after both calls
			// return.
			BlockMonsters.Instance.CoinsManager.ResetCoins();
			BlockMonsters.Instance.ProfileManager.Reset();
			this.resetMessageBox.Hide();
		}
	}
}
