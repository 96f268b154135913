/*
 * Drives the level selection menu. On enable it starts the clouds and banner, shows each page's
 * unlock button only while StoreManager has no purchase for that page, and wires the unlock,
 * missing-coins and add-coins buttons. Unlocking pages 2, 3 and 4 costs 10000, 30000 and 50000
 * coins. When the player is short, the missing amount is shown; otherwise the page is marked paid
 * and the coins are removed, and the store, coins and profile are saved. The scroll page is
 * restored from the profile in Start and written back on disable.
 */
using Components;
using Components.Levels;
using Managers;
using System;
using UnityEngine;

namespace Controllers
{
    public class LevelsSceneController : BaseMainMenuSubScreenController
    {
        [Serializable]
        public class Setup
        {
            public PageableScrollArea levelsArea;
            public MessageBox missingCoinsMessageBox;
            public tk2dUIItem addCoinsButton;
            public tk2dUIItem unlockLevelsPage2;
            public tk2dUIItem unlockLevelsPage3;
            public tk2dUIItem unlockLevelsPage4;

            /// <summary>
            /// Indexed from 0. The unlock handlers call Paid on indexes 1 to 3, so it needs at
            /// least four entries.
            /// </summary>
            public LevelPage[] levelPages;
        }

        public Setup setup;
       

        /// <summary>
        /// Text of the missing-coins box, found in OnEnable. When it is null, an unaffordable
        /// unlock shows nothing.
        /// </summary>
        private tk2dTextMesh _missingCoinsText;
        /// <summary>
        /// {0} receives the number of coins still needed.
        /// </summary>
        private string _missingCoinsFormat = "You are missing" + Environment.NewLine + "{0} coins to unlock" + Environment.NewLine + "the next levels";

        public override void OnEnable()
        {
             base.OnEnable();
             BlockMonsters.Instance.CloudsManager.MoveClouds();
             BlockMonsters.Instance.AdsManager.ShowBanner();

            if (setup.unlockLevelsPage2 != null)
            {
				setup.unlockLevelsPage2.OnClick += UnlockLevelsPage2OnOnClick;
			    // The page 2 button checks store index 1, page 3 checks index 2 and page 4 checks
			    // index 3.
			    setup.unlockLevelsPage2.gameObject.SetActive(!BlockMonsters.Instance.StoreManager.IsPageBought(1));

            }

            if (setup.unlockLevelsPage3 != null)
            {
                setup.unlockLevelsPage3.OnClick += UnlockLevelsPage3OnOnClick;
                setup.unlockLevelsPage3.gameObject.SetActive(!BlockMonsters.Instance.StoreManager.IsPageBought(2));

            }

            if (setup.unlockLevelsPage4 != null)
            {
                setup.unlockLevelsPage4.OnClick += UnlockLevelsPage4OnOnClick;
                setup.unlockLevelsPage4.gameObject.SetActive(!BlockMonsters.Instance.StoreManager.IsPageBought(3));
            }


            if (setup.missingCoinsMessageBox != null)
            {
                setup.missingCoinsMessageBox.OnAcceptClick += MissingCoinsMessageBoxOnOnAcceptClick;
                // GetComponentInChildren returns the first text mesh under the box, so the message
                // must be that one.
                _missingCoinsText = setup.missingCoinsMessageBox.GetComponentInChildren<tk2dTextMesh>();
            }

            if (setup.addCoinsButton != null)
            {
                setup.addCoinsButton.OnClick += AddCoinsButtonOnOnClick;
            }
        }

        public void Start()
        {
            if (setup.levelsArea != null)
            {
                // Runs after OnEnable and jumps, without the scroll animation, to the page saved
                // in OnDisable.
                setup.levelsArea.MoveToPageNoAnimation(BlockMonsters.Instance.ProfileManager.CurrentPage);
            }
        }

		private void AddCoinsButtonOnOnClick()
		{
			BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.Store);
		}

        private void UnlockLevelsPage4OnOnClick()
        {
            
            // With 42000 coins, 8000 are missing and shown in the box. With 50000 or more the
            // unlock goes ahead.
            var coinsMissing = 50000 - BlockMonsters.Instance.CoinsManager.TotalCoins;

            if (coinsMissing > 0)
            {
                if (_missingCoinsText != null)
                {
                    _missingCoinsText.text = string.Format(_missingCoinsFormat, coinsMissing);
                    setup.missingCoinsMessageBox.Show();
                }

                return;
            }

            // The page is marked paid and its button hidden before the purchase is recorded. Coins
            // are removed only after the store is saved, and each manager is saved right after its
            // own change.
            setup.levelPages[3].Paid();
            setup.unlockLevelsPage4.gameObject.SetActive(false);
            BlockMonsters.Instance.StoreManager.BoughtPage(3);
            BlockMonsters.Instance.StoreManager.Save();
            BlockMonsters.Instance.CoinsManager.RemoveCoins(50000);
            BlockMonsters.Instance.CoinsManager.Save();
            BlockMonsters.Instance.ProfileManager.Save();

        }
        private void UnlockLevelsPage3OnOnClick()
        {
            var coinsMissing = 30000 - BlockMonsters.Instance.CoinsManager.TotalCoins;

            if (coinsMissing > 0)
            {
                if (_missingCoinsText != null)
                {
                    _missingCoinsText.text = string.Format(_missingCoinsFormat, coinsMissing);
                    setup.missingCoinsMessageBox.Show();
                }

                return;
            }

            setup.levelPages[2].Paid();
            setup.unlockLevelsPage3.gameObject.SetActive(false);
            BlockMonsters.Instance.StoreManager.BoughtPage(2);
            BlockMonsters.Instance.StoreManager.Save();
            BlockMonsters.Instance.CoinsManager.RemoveCoins(30000);
            BlockMonsters.Instance.CoinsManager.Save();
            BlockMonsters.Instance.ProfileManager.Save();

        }

        public override void OnDisable()
        {
            base.OnDisable();

            if (setup.unlockLevelsPage2 != null)
            {
                setup.unlockLevelsPage2.OnClick -= UnlockLevelsPage2OnOnClick;
            }
            if (setup.unlockLevelsPage3 != null)
            {
                setup.unlockLevelsPage3.OnClick -= UnlockLevelsPage3OnOnClick;
                
            }

            if (setup.unlockLevelsPage4 != null)
            {
                setup.unlockLevelsPage4.OnClick -= UnlockLevelsPage4OnOnClick;
            }
            if (setup.missingCoinsMessageBox != null)
            {
                setup.missingCoinsMessageBox.OnAcceptClick -= MissingCoinsMessageBoxOnOnAcceptClick;
            }

            if (setup.addCoinsButton != null)
            {
                setup.addCoinsButton.OnClick -= AddCoinsButtonOnOnClick;
            }

            // Stores the page the player was on so Start can return to it next time.
            BlockMonsters.Instance.ProfileManager.CurrentPage = setup.levelsArea.page;
            BlockMonsters.Instance.ProfileManager.Save();
        }

        private void UnlockLevelsPage2OnOnClick()
        {

            var coinsMissing = 10000 - BlockMonsters.Instance.CoinsManager.TotalCoins;

            if (coinsMissing > 0)
            {
                if (_missingCoinsText != null)
                {
                    _missingCoinsText.text = string.Format(_missingCoinsFormat, coinsMissing);
                    setup.missingCoinsMessageBox.Show();
                }

                return;
            }

            setup.levelPages[1].Paid();
            setup.unlockLevelsPage2.gameObject.SetActive(false);
            BlockMonsters.Instance.StoreManager.BoughtPage(1);
            BlockMonsters.Instance.StoreManager.Save();
            BlockMonsters.Instance.CoinsManager.RemoveCoins(10000);
            BlockMonsters.Instance.CoinsManager.Save();
            BlockMonsters.Instance.ProfileManager.Save();
        }

        private void MissingCoinsMessageBoxOnOnAcceptClick()
        {
            setup.missingCoinsMessageBox.Hide();
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (setup.levelsArea == null)
                    return;

                // Steps one page back. Any limit at the first page is left to MoveToPage.
                setup.levelsArea.MoveToPage(setup.levelsArea.page - 1);
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (setup.levelsArea == null)
                    return;

                setup.levelsArea.MoveToPage(setup.levelsArea.page + 1);
            }

            // Editor-only shortcut that adds 10000 coins, enough for the page 2 unlock.
            if (Input.GetKeyDown(KeyCode.UpArrow) && Application.isEditor)
            {
                BlockMonsters.Instance.CoinsManager.AddCoins(10000);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // OnBackButtonClick comes from BaseMainMenuSubScreenController.
                OnBackButtonClick();
            }
        }
    }
}
