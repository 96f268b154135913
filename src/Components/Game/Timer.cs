/*
 * Counts down from a set time. The Time setter fixes both the remaining time and the starting
 * total, StartTimer and StopTimer switch the per-frame countdown on and off, and Update subtracts
 * the frame time, updates PercentLeft and raises TimeElapsed once the time reaches zero.
 */
using System;
using UnityEngine;

namespace Components.Game
{
    public class Timer : MonoBehaviour
    {
        public event Action TimeElapsed;

        public Timer()
        {
            PercentLeft = 1;
        }

        public void StartTimer()
        {
            if (IsStarted)
            {
                return;
            }

            IsStarted = true;

            if (_startMiliseconds <= 0)
            {
                // Time here is this class's own property, not UnityEngine.Time, so when no start
                // has been set, the current remaining time becomes the total.
                _startMiliseconds = Time.TotalMilliseconds;
            }
        }

        public void StopTimer()
        {
            if (!IsStarted)
            {
                return;
            }

            IsStarted = false;
        }

        public void ResetTimer()
        {
            _time = TimeSpan.FromMilliseconds(_startMiliseconds);
        }

        public void Update()
        {
            if (!IsStarted)
            {
                return;
            }

            // Frame time is truncated to whole milliseconds, e.g. 0.0167 s becomes 16 ms.
            var deltaTime = (int) (UnityEngine.Time.deltaTime*1000);

            _time = _time.Subtract(TimeSpan.FromMilliseconds(deltaTime));
            // Fraction of the starting time still left, e.g. 15000 of 30000 ms gives 0.5.
            PercentLeft = Convert.ToSingle(_time.TotalMilliseconds/_startMiliseconds);

            if (_time.TotalMilliseconds <= 0)
            {
                _time = TimeSpan.Zero;
                // Stopping here makes the event fire only once, because Update returns early
                // afterwards.
                StopTimer();
                PercentLeft = 0;

                OnTimeElapsed();
            }
        }

        protected virtual void OnTimeElapsed()
        {
            var handle = TimeElapsed;
            if (handle != null)
            {
                handle();
            }
        }

        public string TimeString
        {
            get
            {
                // Only the minutes part is shown, so hours are dropped; 1 min 5.042 s gives
                // 01:05:042.
                return string.Format("{0:D2}:{1:D2}:{2:D3}", _time.Minutes, _time.Seconds, _time.Milliseconds);
            }
        }

        public TimeSpan Time
        {
            get { return _time; }
            set
            {
                _time = value;
                _startMiliseconds = value.TotalMilliseconds;
            }
        }

        public float PercentLeft { get; private set; }

        private bool IsStarted { get; set; }
        private TimeSpan _time;
        private double _startMiliseconds;
    }
}
