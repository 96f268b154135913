using System;

namespace Controllers
{
	/// <summary>
	/// Store screen: every button passes a fixed product id string to StoreManager.Purcharse.
	/// </summary>
	public class StoreSceneController : BaseMainMenuSubScreenController
	{
		[Serializable]
		public class Setup
		{
			public tk2dUIItem buyCoins10000;

			public tk2dUIItem buyCoins100000;

			public tk2dUIItem buyCoins50000;

			public tk2dUIItem buyRemoveAds;
		}

		public StoreSceneController.Setup setup;

		public override void OnEnable()
		{
			base.OnEnable();
			if (this.setup.buyCoins10000 != null)
			{
				this.setup.buyCoins10000.OnClick += this.OnBuy10000CoinsClick;
			}
			if (this.setup.buyCoins50000 != null)
			{
				this.setup.buyCoins50000.OnClick += this.OnBuy50000CoinsClick;
			}
			if (this.setup.buyCoins100000 != null)
			{
				this.setup.buyCoins100000.OnClick += this.OnBuy100000Click;
			}
			if (this.setup.buyRemoveAds != null)
			{
				this.setup.buyRemoveAds.OnClick += this.OnBuyRemoveAdsClick;
			}
		}

		public override void OnDisable()
		{
			base.OnDisable();
			if (this.setup.buyCoins10000 != null)
			{
				this.setup.buyCoins10000.OnClick -= this.OnBuy10000CoinsClick;
			}
			if (this.setup.buyCoins50000 != null)
			{
				this.setup.buyCoins50000.OnClick -= this.OnBuy50000CoinsClick;
			}
			if (this.setup.buyCoins100000 != null)
			{
				this.setup.buyCoins100000.OnClick -= this.OnBuy100000Click;
			}
			if (this.setup.buyRemoveAds != null)
			{
				this.setup.buyRemoveAds.OnClick -= this.OnBuyRemoveAdsClick;
			}
		}

		/// <summary>
		/// Back goes to the previous scene through SceneManager.GoBack.
		/// </summary>
		protected override void OnBackButtonClick()
		{
			BlockMonsters.Instance.SceneManager.GoBack();
		}

		private void OnBuyRemoveAdsClick()
		{
			// These id strings have to match the products set up in the store.
			BlockMonsters.Instance.StoreManager.Purcharse("removeads");
		}

		private void OnBuy100000Click()
		{
			BlockMonsters.Instance.StoreManager.Purcharse("coins100000");
		}

		private void OnBuy50000CoinsClick()
		{
			BlockMonsters.Instance.StoreManager.Purcharse("coins50000");
		}

		private void OnBuy10000CoinsClick()
		{
			BlockMonsters.Instance.StoreManager.Purcharse("coins10000");
		}

		public void Update()
		{
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				this.OnBackButtonClick();
			}
		}
	}
}
