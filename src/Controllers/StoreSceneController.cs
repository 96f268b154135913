/*
 * Runs the store screen on top of the shared sub-screen base. Each assigned purchase button in the
 * nested Setup sends one fixed StoreManager.SKU to StoreManager.Purcharse. The back action is
 * overridden to return to whichever scene came before. Escape triggers that same back action.
 */
using System;
using Managers;

namespace Controllers
{
	public class StoreSceneController : BaseMainMenuSubScreenController
	{
		/// <summary>
		/// Serializable lets Unity show and store these references as one nested block on the
		/// component. Any of the four buttons may be left unassigned.
		/// </summary>
		[Serializable]
		public class Setup
		{
			public tk2dUIItem buyCoins10000;

			public tk2dUIItem buyCoins100000;

			public tk2dUIItem buyCoins50000;

			public tk2dUIItem buyRemoveAds;
		}

		public Setup setup;

		public override void OnEnable()
		{
			base.OnEnable();
			if (setup.buyCoins10000 != null)
			{
				setup.buyCoins10000.OnClick += OnBuy10000CoinsClick;
			}
			if (setup.buyCoins50000 != null)
			{
				setup.buyCoins50000.OnClick += OnBuy50000CoinsClick;
			}
			if (setup.buyCoins100000 != null)
			{
				setup.buyCoins100000.OnClick += OnBuy100000Click;
			}
			if (setup.buyRemoveAds != null)
			{
				setup.buyRemoveAds.OnClick += OnBuyRemoveAdsClick;
			}
		}

		public override void OnDisable()
		{
			base.OnDisable();
			if (setup.buyCoins10000 != null)
			{
				setup.buyCoins10000.OnClick -= OnBuy10000CoinsClick;
			}
			if (setup.buyCoins50000 != null)
			{
				setup.buyCoins50000.OnClick -= OnBuy50000CoinsClick;
			}
			if (setup.buyCoins100000 != null)
			{
				setup.buyCoins100000.OnClick -= OnBuy100000Click;
			}
			if (setup.buyRemoveAds != null)
			{
				setup.buyRemoveAds.OnClick -= OnBuyRemoveAdsClick;
			}
		}

		/// <summary>
		/// Overrides the base back action so that leaving the store returns to the previous scene
		/// via SceneManager.GoBack.
		/// </summary>
		protected override void OnBackButtonClick()
		{
			BlockMonsters.Instance.SceneManager.GoBack();
		}

		private void OnBuyRemoveAdsClick()
		{
			BlockMonsters.Instance.StoreManager.Purcharse(StoreManager.SKU.RemoveAds);
		}

		private void OnBuy100000Click()
		{
			BlockMonsters.Instance.StoreManager.Purcharse(StoreManager.SKU.Coins100000);
		}

		private void OnBuy50000CoinsClick()
		{
			BlockMonsters.Instance.StoreManager.Purcharse(StoreManager.SKU.Coins50000);
		}

		private void OnBuy10000CoinsClick()
		{
			BlockMonsters.Instance.StoreManager.Purcharse(StoreManager.SKU.Coins10000);
		}

		public void Update()
		{
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				OnBackButtonClick();
			}
		}
	}
}
