/*
 * Shows one page-indicator dot as active or inactive by toggling two child objects. Enabling it
 * always resets it to inactive, leaving Pages to mark the current dot.
 */
using UnityEngine;

namespace Components.Levels
{
    public class PageDot : MonoBehaviour
    {
        public GameObject active;
        public GameObject inactive;

        public void OnEnable()
        {
            SetInactive();
        }

        /// <summary>
        /// Either child may be unset; the other is still toggled.
        /// </summary>
        public void SetActive()
        {
            if (active != null)
            {
                active.SetActive(true);
            }
            
            if (inactive != null)
            {
                inactive.SetActive(false);
            }
        }

        public void SetInactive()
        {
            if (active != null)
            {
                active.SetActive(false);
            }
            
            if (inactive != null)
            {
                inactive.SetActive(true);
            }
        }
    }
}
