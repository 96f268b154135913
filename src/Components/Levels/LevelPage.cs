/*
 * Fills a page of the level-select screen with level buttons the first time it is enabled, laying
 * them out left to right and top to bottom from startLevel. It also passes purchase updates on to
 * every button it holds.
 */
using System;
using UnityEngine;

namespace Components.Levels
{
    public class LevelPage : MonoBehaviour
    {
        public Int32 startLevel;
        public Int32 numLevels;
        public Int32 numLevelsPerRow;
        public Vector2 levelSize;
        public float startX;
        public Vector2 offset;
        public GameObject levelPrefab;

        public void OnEnable()
        {
            // Buttons are generated on the first enable only, so re-enabling the page keeps its set.
            if (GetComponentInChildren<LevelButton>() == null)
            {
                GenerateLevels();
            }
        }

        private void GenerateLevels()
        {
            // A partial last row counts, e.g. 10 levels with 4 per row gives 3 rows and 10 buttons.
            var numRows = (numLevels + numLevelsPerRow - 1) / numLevelsPerRow;

            var localX = 0.0f;
            var localY = 0.0f;
            var levelNumber = startLevel;

            // Each row restarts at startX and steps down by levelSize.y + offset.y; the inner loop
            // also stops once numLevels buttons exist.
            for (var row = 0; row < numRows; row++)
            {
                localX = startX;
                for (var column = 0; column < numLevelsPerRow && levelNumber < startLevel + numLevels; column++)
                {
                    var levelObject = (GameObject) Instantiate(levelPrefab);
                    levelObject.transform.parent = gameObject.transform;
                    // Y is negated so that rows go downward; e.g. with levelSize (1, 1) and offset
                    // (0.2, 0.2), the second row sits at local y -1.2.
                    levelObject.transform.localPosition = new Vector3(localX, -localY, 1.0f);
                    var levelButton = levelObject.GetComponent<LevelButton>();

                    // Post-increment: this button gets the current number, and the next button
                    // gets one more.
                    levelButton.levelNumber = levelNumber++;

                    localX += levelSize.x + offset.x;
                }
                localY += levelSize.y + offset.y;
            }
        }

        public void Paid()
        {
            LevelButton[] levelButtons = GetComponentsInChildren<LevelButton>();

            foreach (LevelButton levelButton in levelButtons)
            {
                levelButton.Paid();
            }
        }
    }
}
