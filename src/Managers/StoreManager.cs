/*
 * Tracks which level pages the player has unlocked and keeps the flags in PlayerPrefs. On Google
 * Play builds it also drives in-app billing through AndroidInAppPurchaseManager events. Initialize
 * loads the flags and registers the listeners, and Connect then loads the store. The setup event
 * requests product details, and only a successful retrieval sets IsConnected. Coin products
 * already owned are then queued and consumed one at a time, with each consumption event crediting
 * coins and starting the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Common;
using UnityEngine;

namespace Managers
{
	public class StoreManager
	{
		/// <summary>
		/// Holds owned coin SKUs waiting to be consumed. ConsumeFromQueue takes one, and
		/// OnProductConsumed pulls the next, so queued consumptions run one after another.
		/// </summary>
		private Queue<string> _productsToConsume;

		public StoreManager()
		{
			_productsToConsume = new Queue<string>();

			BoughtLevels = new List<bool>();
		}

		public bool IsConnected { get; private set; }

		public void Initialize()
		{
			// Any failure while loading, such as a stored entry that bool.Parse rejects, resets
			// the flags to their defaults and overwrites the stored value.
			try
			{
				Load();
			}
			catch (Exception)
			{
				ResetBoughtLevels();
				Save();
			}

			if (BlockMonsters.Instance.GooglePlay)
			{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnStoreInitialized);
				SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnProductsRetrieveFinished);
				SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurcharsed);
				SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);
			}
		}

		private void ResetBoughtLevels()
		{
			BoughtLevels.Clear();
			// By default the first page is unlocked and the other three are locked.
			BoughtLevels.Add(true);
			BoughtLevels.Add(false);
			BoughtLevels.Add(false);
			BoughtLevels.Add(false);
		}

		private void Load()
		{
			if (!PlayerPrefs.HasKey("BoughtLevels"))
			{
				ResetBoughtLevels();
				Save();
			}

			var levelsValue = PlayerPrefs.GetString("BoughtLevels");
			// Save writes each flag followed by a semicolon, e.g. "True;False;False;False;", so
			// RemoveEmptyEntries drops the empty piece after the last separator.
			var values = levelsValue.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);

			foreach (var value in values)
			{
				BoughtLevels.Add(bool.Parse(value));
			}
		}

		public void Save()
		{
			var sb = new StringBuilder();

			foreach (var boughtLevel in BoughtLevels)
			{
				sb.AppendFormat("{0};", boughtLevel);
			}

			PlayerPrefs.SetString("BoughtLevels", sb.ToString());
		}

		public bool IsLevelBought(Level level)
		{
			// Levels 1 to 25 use page 0. Above that the page is (Number - 1) / 25, so level 26
			// gives 25 / 25 = 1 and level 100 gives 99 / 25 = 3.
			if (level.Number >= 1 && level.Number <= 25)
			{
				return BoughtLevels[0];
			}

			return BoughtLevels[(level.Number - 1) / 25];
		}

		public bool IsPageBought(int page)
		{
			return BoughtLevels[page];
		}

		public void BoughtPage(int page)
		{
			// Only the in-memory list changes here, so Save must be called for the unlock to reach
			// PlayerPrefs.
			BoughtLevels[page] = true;

			BlockMonsters.Instance.AchievementManager.BuyingTime();
		}

		public void Connect()
		{
			if (IsConnected) return;

			if (BlockMonsters.Instance.GooglePlay)
				SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
		}

		public void Purcharse(string sku)
		{
			// Purchases are ignored until product details have been retrieved successfully.
			if (!IsConnected) return;

			if (BlockMonsters.Instance.GooglePlay)
				SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(sku);
		}

		public List<bool> BoughtLevels { get; private set; }

		public class SKU
		{
			public const string Coins10000 = "coins10000";
			public const string Coins50000 = "coins50000";
			public const string Coins100000 = "coins100000";
			public const string RemoveAds = "removeads";
		}

		private void OnStoreInitialized(UnionAssets.FLE.CEvent e)
		{
			BillingResult result = e.data as BillingResult;

			if (result != null && result.isSuccess)
			{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			}
			else
			{
				AndroidToast.ShowToastNotification("Can't connect to store!");
			}
		}

		private void OnProductsRetrieveFinished(UnionAssets.FLE.CEvent e)
		{
			BillingResult result = e.data as BillingResult;

			if (result != null && result.isSuccess)
			{
				// The store counts as connected only here, after product details arrive, and not
				// when billing setup finishes.
				IsConnected = true;

				if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(
					SKU.Coins10000))
				{
					_productsToConsume.Enqueue(SKU.Coins10000);
				}

				if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(
					SKU.Coins50000))
				{
					_productsToConsume.Enqueue(SKU.Coins50000);
				}

				if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(
					SKU.Coins100000))
				{
					_productsToConsume.Enqueue(SKU.Coins100000);
				}

				ConsumeFromQueue();
			}
		}

		private void ConsumeFromQueue()
		{
			if (_productsToConsume.Count > 0)
			{
				string product = _productsToConsume.Dequeue();

				ProcessPurcharse(product);
			}
		}

		private void OnProductConsumed(UnionAssets.FLE.CEvent e)
		{
			BillingResult result = e.data as BillingResult;

			if (result != null && result.isSuccess)
			{
				if (result.purchase.SKU == SKU.Coins10000)
				{
					BlockMonsters.Instance.CoinsManager.AddCoins(10000);
				}

				if (result.purchase.SKU == SKU.Coins100000)
				{
					BlockMonsters.Instance.CoinsManager.AddCoins(100000);
				}

				if (result.purchase.SKU == SKU.Coins50000)
				{
					BlockMonsters.Instance.CoinsManager.AddCoins(50000);
				}

				BlockMonsters.Instance.AchievementManager.CandyStoreRock();

				BlockMonsters.Instance.CoinsManager.Save();

				ConsumeFromQueue();
			}
		}

		private void OnProductPurcharsed(UnionAssets.FLE.CEvent e)
		{
			BillingResult result = e.data as BillingResult;

			if (result != null && result.isSuccess)
			{
				ProcessPurcharse(result.purchase.SKU);
			}
		}

		private void ProcessPurcharse(string purchase)
		{
			// Any SKU containing "coins" is consumed first, and the coins are credited in
			// OnProductConsumed. The ad-removal SKU is not consumed and takes effect immediately.
			if (purchase.Contains("coins"))
			{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase);
			}

			if (purchase == SKU.RemoveAds)
			{
				AndroidToast.ShowToastNotification("Ads removed. Thanks for Support!", 1);
				BlockMonsters.Instance.AdsManager.RemoveAds();
				BlockMonsters.Instance.AchievementManager.PlentyMoney();
			}
		}
	}
}
