/*
 * Shows one level slot on the level-select screen and opens that level when clicked. Start looks
 * the level up in the profile by its 1-based number. It then asks the store and the scene manager
 * whether the level is paid for and unlocked, and shows either the locked view or the unlocked
 * view with its earned stars. Paid lets the page refresh the slot after a purchase.
 */
using System;
using Common;
using UnityEngine;

namespace Components
{
    public class LevelButton : MonoBehaviour
    {
        /// <summary>
        /// Level numbers are 1-based: level N is read from index N - 1 of the profile's level list.
        /// </summary>
        public Int32 levelNumber;
        public tk2dTextMesh numberText;
        public LevelStar[] stars;
        public GameObject locked;
        public GameObject unlocked;
        public GameObject paid;
        /// <summary>
        /// Stays null when the number lies beyond the profile's level list.
        /// </summary>
        private Level _level;

        public void Start()
        {
            if (numberText != null)
            {
                numberText.text = levelNumber.ToString();
            }

            // True when levelNumber is past the end of the list, e.g. 20 levels and levelNumber 21
            // gives 19 < 20.
            if (BlockMonsters.Instance.ProfileManager.Levels.Count - 1 < levelNumber - 1)
            {
                Lock();
            }
            else
            {
                _level = BlockMonsters.Instance.ProfileManager.Levels[levelNumber - 1];
                var bought = BlockMonsters.Instance.StoreManager.IsLevelBought(_level);

                if (bought)
                {
                    // A bought level is unlocked when the level before it has been played; the
                    // flag is written onto the level object taken from the profile.
                    if (BlockMonsters.Instance.SceneManager.IsPreviousPlayed(_level))
                    {
                        _level.IsLocked = false;
                    }
                    paid.SetActive(false);
                }
                else
                {
                    paid.SetActive(true);
                }

                if (_level.IsLocked)
                {
                    Lock();
                }
                else
                {
                    Unlock(_level.Stars);
                }
            }
        }

        public void OnEnable()
        {
            // The click is wired on every enable and removed in OnDisable, so a button that is
            // disabled and then re-enabled still responds.
            tk2dUIItem uiItem = GetComponent<tk2dUIItem>();
            uiItem.OnClick += OnClick;
        }

        public void OnDisable()
        {
            tk2dUIItem uiItem = GetComponent<tk2dUIItem>();
            uiItem.OnClick -= OnClick;
        }

        private void Lock()
        {
            // Missing view objects, or fewer than three stars, leave the button unchanged.
            if (locked == null || unlocked == null || stars == null || stars.Length < 3)
            {
                return;
            }

            foreach (LevelStar star in stars)
            {
                star.ChangeStarState(LevelStarState.Locked);
            }

            unlocked.SetActive(false);
            locked.SetActive(true);

            if (_level == null)
            {
                paid.SetActive(true);
            }
            else
            {
                paid.SetActive(!BlockMonsters.Instance.StoreManager.IsLevelBought(_level));
            }
        }

        private void Unlock(Int32 numStars)
        {
            if (unlocked == null || locked == null || stars == null || stars.Length < 3)
            {
                return;
            }

            locked.SetActive(false);
            unlocked.SetActive(true);

            foreach (LevelStar star in stars)
            {
                star.ChangeStarState(LevelStarState.NotGained);
            }

            // Lights the first numStars stars, e.g. 2 lights stars[0] and stars[1] and leaves the
            // third NotGained.
            for (Int32 i = 0; i < numStars; i++)
            {
                stars[i].ChangeStarState(LevelStarState.Gained);
            }
        }

        private void OnClick()
        {
            BlockMonsters.Instance.SceneManager.LoadLevel(_level);
        }

        /// <summary>
        /// Called after a purchase: hides the paid overlay and, when the previous level has been
        /// played, unlocks the slot with no stars shown.
        /// </summary>
        public void Paid()
        {
            if (paid != null)
            {
                paid.SetActive(false);
            }
            
            if (BlockMonsters.Instance.SceneManager.IsPreviousPlayed(_level))
            {
                _level.IsLocked = false;
                Unlock(0);
            }
        }
    }
}
