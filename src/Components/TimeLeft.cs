/*
 * Shows the tweened value as a time in milliseconds instead of a plain number, e.g. 65042 shows as
 * 01:05.042.
 */
using System;
using UnityEngine;

namespace Components
{
    public class TimeLeft : LevelClearText
    {
        protected override void OnValueUpdateStep(float stepValue)
        {
            if (value == null)
            {
                return;
            }

            var timeSpan = TimeSpan.FromMilliseconds(stepValue);

            value.text = string.Format("{0:D2}:{1:D2}.{2:D3}", timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
        }
    }
}
