/*
 * Counts a number up or down on a text mesh with a LeanTween value tween and calls ShowComplete
 * when the tween finishes; subclasses can change how each step is displayed.
 */
using System;
using UnityEngine;

namespace Components
{
    public class LevelClearText : MonoBehaviour
    {
        public Action ShowComplete;
        public tk2dTextMesh value;
        public float delay;
        public float duration = 1.0f;

        public LevelClearText Show(float fromValue, float toValue)
        {
            LeanTween.value(gameObject, OnValueUpdateStep, fromValue, toValue, duration).setOnComplete(OnShowComplete);
            return this;
        }

        protected virtual void OnValueUpdateStep(float stepValue)
        {
            if (value == null)
            {
                return;
            }

            // Rounded and zero-padded to four digits, e.g. 123.6 shows as 0124.
            value.text = string.Format("{0:D4}", Convert.ToInt32(Math.Round(stepValue)));
        }

        protected virtual void OnShowComplete()
        {
            var handle = ShowComplete;
            if (handle != null)
            {
                handle();
            }
        }
    }
}
