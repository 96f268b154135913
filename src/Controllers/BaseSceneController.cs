/*
 * Tells the scene manager which scene has loaded by casting its build index to the Scene enum.
 */
using Managers;
using UnityEngine;

namespace Controllers
{
    public abstract class BaseSceneController : MonoBehaviour
    {
        public void OnLevelWasLoaded(int level)
        {
            BlockMonsters.Instance.SceneManager.SetCurrentScene((SceneManager.Scene) level);
        }
    }
}
