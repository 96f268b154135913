/*
 * Shows one of three child objects for a level star, locked, not gained or gained, keeping exactly
 * one of them active for the current state.
 */
using UnityEngine;

namespace Components
{
    public class LevelStar : MonoBehaviour
    {
        public GameObject gained;
        public GameObject locked;
        public GameObject notGained;
        public LevelStarState starState;

        public void State()
        {
            ChangeStarState(starState);
        }

        public void ChangeStarState(LevelStarState state)
        {
            // If any child is missing, neither the objects nor starState change.
            if (locked == null || notGained == null || gained == null)
            {
                return;
            }

            starState = state;

            locked.SetActive(starState == LevelStarState.Locked);
            notGained.SetActive(starState == LevelStarState.NotGained);
            gained.SetActive(starState == LevelStarState.Gained);
        }
    }
}
