using System;
using System.Collections;
using Components;
using Controllers;
using Managers;
using UnityEngine;

namespace Controllers
{
	/// <summary>
	/// Level summary: counts up points, then coins, then shows stars; after that it saves progress,
	/// may show an ad, and finally shows the buttons.
	/// </summary>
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

		public SumarySceneController.Setup setup;

		private Common.Level.Result result;

		public tk2dUIItem shareButton;

		private bool _buttonsVisible;

		public override void OnEnable()
		{
			base.OnEnable();
			// The buttons start hidden and are shown by ShowButtons once the star animation has
			// finished.
			if (this.setup.resetButton != null)
			{
				this.setup.resetButton.gameObject.SetActive(false);
				this.setup.resetButton.OnClick += this.OnResetButtonClick;
			}
			if (this.setup.levelsButton != null)
			{
				this.setup.levelsButton.gameObject.SetActive(false);
				this.setup.levelsButton.OnClick += this.OnLevelsButtonClick;
			}
			if (this.setup.nextButton != null)
			{
				this.setup.nextButton.gameObject.SetActive(false);
				this.setup.nextButton.OnClick += this.OnNextButtonClick;
			}
			if (this.shareButton != null)
			{
				this.shareButton.gameObject.SetActive(false);
				this.shareButton.OnClick += this.Share;
			}
			BlockMonsters.Instance.CloudsManager.MoveClouds();
		}

		/// <summary>
		/// Renders every camera into an offscreen texture and reads it back; returns null if any
		/// step throws.
		/// </summary>
		private Texture2D GetScreenshoot()
		{
			Texture2D result;
			try
			{
				RenderTexture renderTexture = new RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 24);
				Texture2D texture2D = new Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height, TextureFormat.RGB24, false);
				Camera[] allCameras = Camera.allCameras;
				for (int i = 0; i < allCameras.Length; i++)
				{
					UnityEngine.Camera camera = allCameras[i];
					camera.targetTexture = renderTexture;
					camera.Render();
					camera.targetTexture = null;
				}
				RenderTexture.active = renderTexture;
				texture2D.ReadPixels(new Rect((float)0, (float)0, (float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height), 0, 0);
				Camera.main.targetTexture = null;
				RenderTexture.active = null;
				UnityEngine.Object.Destroy(renderTexture);
				result = texture2D;
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		public void Share()
		{
			this.StartCoroutine(this.PostScreenshot());
		}

		private IEnumerator PostScreenshot()
		{
			// ReadPixels must wait until the frame has been drawn, otherwise it would capture an
			// unfinished back buffer.
			yield return new WaitForEndOfFrame();
			int width = UnityEngine.Screen.width;
			int height = UnityEngine.Screen.height;
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect((float)0, (float)0, (float)width, (float)height), 0, 0);
			tex.Apply();
			string shareText = "I just completed level " + BlockMonsters.Instance.SceneManager.CurrentLevel.Number + " in Pyk Pyk.";
			AndroidSocialGate.StartShareIntent("Pyk Pyk", shareText, tex, string.Empty);
			// The achievement is granted once the share intent has been started, whether or not
			// anything is actually posted.
			BlockMonsters.Instance.AchievementManager.ShareMyLife();
			UnityEngine.Object.Destroy(tex);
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

		public void Start()
		{
			// The result has to be read before ShowTexts, because coins and stars are computed
			// from it.
			this.result = BlockMonsters.Instance.SceneManager.CurrentLevel.LastResult;
			this.ShowTexts();
		}

		public override void OnDisable()
		{
			// With 0 stars there is no star handler to unsubscribe, because stars[-1] would be out
			// of range; the buttons are unsubscribed all the same.
			if (this.result.stars > 0 && this.result.stars <= this.setup.stars.Length)
			{
				this.setup.stars[this.result.stars - 1].ShowComplete -= this.OnShowStarsComplete;
			}
			if (this.setup.resetButton != null)
			{
				this.setup.resetButton.gameObject.SetActive(false);
				this.setup.resetButton.OnClick -= this.OnResetButtonClick;
			}
			if (this.setup.levelsButton != null)
			{
				this.setup.levelsButton.gameObject.SetActive(false);
				this.setup.levelsButton.OnClick -= this.OnLevelsButtonClick;
			}
			if (this.setup.nextButton != null)
			{
				this.setup.nextButton.gameObject.SetActive(false);
				this.setup.nextButton.OnClick -= this.OnNextButtonClick;
			}
			if (this.shareButton != null)
			{
				this.shareButton.OnClick -= this.Share;
			}
		}

		private void ShowStars()
		{
			float delay = 0f;
			// Only the last shown star triggers the finish handler; stars appear 0.5 s apart, so 3
			// stars are shown at 0, 0.5 and 1.0 s. With 0 stars there is none to wait for.
			if (this.result.stars <= 0)
			{
				this.OnShowStarsComplete();
				return;
			}
			this.setup.stars[this.result.stars - 1].ShowComplete += this.OnShowStarsComplete;
			for (int i = 0; i < this.result.stars; i++)
			{
				this.setup.stars[i].ShowStar(delay);
				delay += 0.5f;
			}
		}

		private void ShowTexts()
		{
			int levelNumber = BlockMonsters.Instance.SceneManager.CurrentLevel.Number;
			// Coins are awarded here from the level number and the star count.
			int coins = BlockMonsters.Instance.CoinsManager.SetCoinsForLevel(levelNumber, this.result.stars);
			// Coins / 900 capped at 0.5 s; for example 300 coins gives 0.33 s and 900 or more
			// gives 0.5. It only decides whether coins are counted up: with 0 coins the stars come
			// straight after the points.
			float coinsDuration = (float)coins / 900f;
			if (coinsDuration > 0.5f)
			{
				coinsDuration = 0.5f;
			}
			// ShowComplete is assigned, not added to, so running this again replaces the previous
			// callback.
			this.setup.coins.ShowComplete = new Action(this.ShowStars);
			this.setup.points.duration = 0.217f;
			this.setup.points.ShowComplete = delegate
			{
				if (coinsDuration <= 0f)
				{
					this.ShowStars();
				}
				else
				{
					SoundManager.PlaySFX("Coins", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
					this.setup.coins.duration = 0.217f;
					this.setup.coins.Show(0f, coins);
				}
			};
			SoundManager.PlaySFX("Coins", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
			this.setup.points.Show(0f, this.result.moves);
		}

		private void OnShowStarsComplete()
		{
			// The next level is unlocked and saved only after the stars finish, so leaving earlier
			// does not save progress.
			BlockMonsters.Instance.SceneManager.UnlockNextLevel();
			BlockMonsters.Instance.ProfileManager.Save();
			BlockMonsters.Instance.CoinsManager.Save();
			this.StartCoroutine(this.ShowAds());
			this.StartCoroutine(this.ShowButtons());
		}

		private IEnumerator ShowAds()
		{
			// If ads are removed or an interstitial cannot be shown, nothing happens; otherwise
			// the ad appears after 0.25 s.
			if (BlockMonsters.Instance.AdsManager.AdsRemoved || !BlockMonsters.Instance.AdsManager.CanShowInterstitialAd)
			{
				yield break;
			}
			yield return new WaitForSeconds(0.25f);
			BlockMonsters.Instance.AdsManager.ShowInterstitialAd();
			yield break;
		}

		public void Update()
		{
			// Back is ignored until the buttons are visible, so the summary cannot be skipped
			// mid-animation.
			if (!this._buttonsVisible)
			{
				return;
			}
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Levels);
			}
		}

		private IEnumerator ShowButtons()
		{
			// The 1 s wait keeps the buttons hidden while an interstitial may be opening.
			if (!BlockMonsters.Instance.AdsManager.AdsRemoved || BlockMonsters.Instance.AdsManager.CanShowInterstitialAd)
			{
				yield return new WaitForSeconds(1f);
			}
			if (this.setup.resetButton != null)
			{
				this.setup.resetButton.gameObject.SetActive(true);
			}
			if (this.setup.levelsButton != null)
			{
				this.setup.levelsButton.gameObject.SetActive(true);
			}
			if (this.setup.nextButton != null)
			{
				this.setup.nextButton.gameObject.SetActive(true);
			}
			if (this.shareButton != null)
			{
				this.shareButton.gameObject.SetActive(true);
			}
			this._buttonsVisible = true;
			yield return null;
		}
	}
}
