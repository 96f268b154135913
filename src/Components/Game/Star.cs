/*
 * Registers this star's transform with the level controller, or failing that the tutorial
 * controller, so Monster can compare its position against it after each halt.
 */
using UnityEngine;

namespace Components.Game
{
    public class Star : MonoBehaviour
    {
        public void Start()
        {
            if (Controllers.LevelSceneController.Instance != null)
            {
                Controllers.LevelSceneController.Instance.Stars.Add(transform);
            }
            else if (Controllers.TutorialSceneController.Instance != null)
            {
                Controllers.TutorialSceneController.Instance.Stars.Add(transform);
            }
            
        }
    }
}
