/*
 * Registers its game object with the level scene controller's entities manager on Start and
 * removes it on destroy. It falls back to the tutorial scene controller when no level controller
 * instance exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Controllers;

namespace Components.Game
{
	public class LevelEntity : MonoBehaviour
	{
		public void Start()
		{
			if (LevelSceneController.Instance != null)
			{
				LevelSceneController.Instance.EntitiesManager.Add(gameObject);
			}
			else if (TutorialSceneController.Instance != null)
			{
				TutorialSceneController.Instance.EntitiesManager.Add(gameObject);
			}
		}

		public void OnDestroy()
		{
			if (LevelSceneController.Instance != null)
			{
				LevelSceneController.Instance.EntitiesManager.Remove(gameObject);
			}
			else if (TutorialSceneController.Instance != null)
			{
				TutorialSceneController.Instance.EntitiesManager.Remove(gameObject);
			}
		}
	}
}
