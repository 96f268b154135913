/*
 * Tracks the current scene, the previous scene and the level being played, and switches scenes by
 * build index through Application.LoadLevel, with each enum value used as the index. ShowScene
 * records only the previous scene; the current one is set through SetCurrentScene, or directly by
 * LoadLevel and ResetLevel. Level navigation reads BlockMonsters.Instance.ProfileManager.Levels,
 * where the level numbered n sits at index n - 1.
 */
using System;
using UnityEngine;

namespace Managers
{
    public sealed class SceneManager
    {
        public enum Scene
        {
            Start = 0,
            MainMenu = 1,
            Options = 2,
            Levels = 3,
            Store = 4,
            Summary = 5,
            Level = 6,
            Tutorial = 7
        }

        public Scene CurrentScene { get; private set; }

        public Scene PreviousScene { get; private set; }

        public Common.Level CurrentLevel { get; private set; }

        public void ShowScene(Scene scene)
        {
            // Asking for the scene that is already current does nothing, so PreviousScene is not
            // overwritten.
            if (CurrentScene == scene)
            {
                return;
            }
            PreviousScene = CurrentScene;
            // CurrentScene is left unchanged here.
            Application.LoadLevel((int)scene);
        }

        public void LoadLevel(Common.Level level)
        {
            // Locked levels are ignored without any message.
            if (level.IsLocked)
            {
                return;
            }
            PreviousScene = CurrentScene;
            CurrentScene = Scene.Level;
            CurrentLevel = level;
            Application.LoadLevel((int)Scene.Level);
        }

        public void NextLevel()
        {
            try
            {
                // Index Number holds the level after the current one. Past the last level, the
                // lookup throws, the exception is logged, and the scene stays as it is.
                var nextLevel = BlockMonsters.Instance.ProfileManager.Levels[CurrentLevel.Number];
                // Levels numbered 51 or higher return to the level list instead of loading.
                if (nextLevel.Number >= 51)
                {
                    ShowScene(Scene.Levels);
                    return;
                }
                
                if (nextLevel.IsLocked)
                {
                    ShowScene(Scene.Levels);
                    return;
                }

                LoadLevel(nextLevel);
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
            }
        }

        public void ResetLevel()
        {
            // The level scene does not report itself, so a replay from the summary would keep
            // Summary as the current scene and the finished level could not open it again.
            CurrentScene = Scene.Level;
            Application.LoadLevel((int)Scene.Level);
        }

        public void GoBack()
        {
            if (CurrentScene == Scene.Start)
            {
                return;
            }

            // PreviousScene holds only one step, and ShowScene overwrites it with the scene being
            // left.
            ShowScene(PreviousScene);
        }

        public bool IsPreviousPlayed(Common.Level level)
        {
            try
            {
                // Level 1 has no predecessor. For level n, index n - 2 holds level n - 1, which
                // counts as played when it has at least one star. Any lookup failure reads as not
                // played.
                if (level == null || level.Number == 1)
                {
                    return false;
                }
                
                var prevLevel = BlockMonsters.Instance.ProfileManager.Levels[level.Number - 2];
                return prevLevel.Stars > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void UnlockNextLevel()
        {
            // Unlocks the next level only after the current one earned a star, and only if the
            // store reports that level as bought. Nothing is saved here.
            if (CurrentLevel != null && CurrentLevel.LastResult != null && CurrentLevel.Stars > 0)
            {
                try
                {
                    var nextLevel = BlockMonsters.Instance.ProfileManager.Levels[CurrentLevel.Number];
                    if (BlockMonsters.Instance.StoreManager.IsLevelBought(nextLevel))
                    {
                        nextLevel.IsLocked = false;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        /// <summary>
        /// ShowScene and GoBack rely on this value, which ShowScene itself does not set.
        /// </summary>
        public void SetCurrentScene(Scene scene)
        {
            Debug.Log(string.Format("[SceneManager] - CurrentScene: {0}", GetSceneName(scene)));
            CurrentScene = scene;
        }

        private string GetSceneName(Scene scene)
        {
            return Enum.GetName(typeof(Scene), scene);
        }
    }
}
