/*
 * Base for motions that AnimManager drives step by step. Resume and Pause add the motion to, or
 * remove it from, the manager. Each Update asks the subclass to compute the step, always pushes
 * the shift, and pushes the speed only when Calculate reports a change. It then fires the event
 * that matches MotionStatus and fires OnUpdate last.
 */
using UnityEngine;

namespace animUtility
{
    public abstract class RootMotion
    {
        public SimpleEvent OnStart = new SimpleEvent();
        public SimpleEvent OnUpdate = new SimpleEvent();

        public SimpleEvent OnStayMinSpeed = new SimpleEvent();
        public SimpleEvent OnStayMaxSpeed = new SimpleEvent();

        public SimpleEvent OnReachMinSpeed = new SimpleEvent();
        public SimpleEvent OnReachMaxSpeed = new SimpleEvent();

        /// <summary>
        /// Set by the subclass in Calculate. In VectorMotion a Reach status lasts one step and then
        /// turns into the matching Stay status.
        /// </summary>
        protected MotionStatus MotionStatus;

        protected abstract bool Calculate(float deltaTime);
        protected abstract void InvokeShiftSetter();
        protected abstract void InvokeSpeedSetter();

        public bool Pause()
        {
            return AnimManager.RemoveMotion(this);
        }
        public bool Resume()
        {
            return AnimManager.AddMotion(this);
        }
        public void Update(float deltaTime)
        {
            // In VectorMotion, Calculate returns false while the speed is held at a limit, so the
            // speed setter is skipped on those steps; the step that reaches the limit still
            // returns true.
            var isNew = Calculate(deltaTime);
            InvokeShiftSetter();
            if (isNew)
            {
                InvokeSpeedSetter();
            }

            // The status is read after Calculate, so the Reach events fire on the step the limit
            // is hit and the Stay events fire on the steps after it.
            if (MotionStatus == MotionStatus.ReachMinSpeed)
            {
                OnReachMinSpeed.Invoke();
            }
            if (MotionStatus == MotionStatus.ReachMaxSpeed)
            {
                OnReachMaxSpeed.Invoke();
            }
            if (MotionStatus == MotionStatus.StayMinSpeed)
            {
                OnStayMinSpeed.Invoke();
            }
            if (MotionStatus == MotionStatus.StayMaxSpeed)
            {
                OnStayMaxSpeed.Invoke();
            }

            OnUpdate.Invoke();
        }
    }
}
