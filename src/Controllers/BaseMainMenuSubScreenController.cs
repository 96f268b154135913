/*
 * Base for main-menu sub-screens that have a back button. The click handler is attached only while
 * the screen is enabled and by default returns to the main menu scene; subclasses can override the
 * click or extend enable and disable.
 */
using Managers;

namespace Controllers
{
    public abstract class BaseMainMenuSubScreenController : BaseSceneController
    {
        public tk2dUIItem backButton;

        public virtual void OnEnable()
        {
            if (backButton != null)
            {
                backButton.OnClick += OnBackButtonClick;
            }
        }

        public virtual void OnDisable()
        {
            if (backButton != null)
            {
                backButton.OnClick -= OnBackButtonClick;
            }
        }

        protected virtual void OnBackButtonClick()
        {
            BlockMonsters.Instance.SceneManager.ShowScene(SceneManager.Scene.MainMenu);
        }
    }
}
