/*
 * Slides a message box in to local x 0 and out to -14, then parks it at 14 so the next Show slides
 * in from that side. IsHidden only changes once a tween completes.
 */
using System;
using UnityEngine;

namespace Components
{
	public abstract class BaseMessageBox : MonoBehaviour
	{
		public float hideShowDuration = 0.3f;

		public bool IsHidden { get; private set; }

		/// <summary>
		/// Each enable resets the box to hidden, so Show works again after a re-enable.
		/// </summary>
		public virtual void OnEnable()
		{
			IsHidden = true;
		}
		
		public virtual void OnDisable()
		{
		}
		
		public void Show()
		{
			if (!IsHidden)
			{
				return;	
			}
			
			LeanTween.moveLocalX(gameObject, 0, hideShowDuration).setOnComplete(() =>
                                  {
					IsHidden = false;
				});
		}
		
		public void Hide()
		{
			if (IsHidden)
			{
				return;	
			}
			
			LeanTween.moveLocalX(gameObject, -14, hideShowDuration).setOnComplete(() =>
                               {
					Vector3 v = gameObject.transform.localPosition;
					v.x = 14;
					gameObject.transform.localPosition = v;
					IsHidden = true;
				});
		}

		protected void Handle(Action action)
		{
			if (action != null)
			{
				action.Invoke();
			}
		}
	}
}
