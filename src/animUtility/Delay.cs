/*
 * A timed wait step that a Stream can hold among its steps. A timer moves between zero and a fixed
 * length, is clamped at each end, and reports true on the update that reaches an end, in either
 * direction. The reset and set methods jump the timer straight to one end.
 */
using UnityEngine;

namespace animUtility
{
    public class Delay : UpdateInterface
    {
        private float Time;
        private float Timer;

        public Delay(float time)
        {
            Time = time;
        }

        public void ResetToForward()
        {
            SetToOrigin();
        }
        public void ResetToBackward()
        {
            SetToDestination();
        }

        /// <summary>
        /// With Time 0.5 and steps of 0.2 the timer goes 0.2, then 0.4, then 0.6, which is clamped
        /// to 0.5 and returns true. The overshoot is dropped, not carried into the next step.
        /// </summary>
        public bool UpdateForward(float deltaTime)
        {
            Timer += deltaTime;
            if (Timer >= Time)
            {
                Timer = Time;
                return true;
            }
            return false;
        }
        public bool UpdateBackward(float deltaTime)
        {
            Timer -= deltaTime;
            if (Timer <= 0)
            {
                Timer = 0;
                return true;
            }
            return false;
        }

        public bool IsInOrigin()
        {
            // Compared within 0.001 rather than exactly, so a timer that is a tiny float amount
            // away from zero still counts as being at the origin.
            return Mathf.Abs(Timer) < 0.001f;
        }
        public bool IsInDestination()
        {
            return Mathf.Abs(Timer - Time) < 0.001f;
        }

        public void SetToOrigin()
        {
            Timer = 0;
        }
        public void SetToDestination()
        {
            Timer = Time;
        }
    }
}
