/*
 * Moves a float with constant acceleration within optional speed limits, as a motion that
 * AnimManager steps each frame. Start sets the speed, acceleration and limits and registers the
 * motion. Each Calculate step puts that frame's displacement in Shift and updates Speed, and once
 * a limit is hit the motion holds that speed. ShiftSetter and SpeedSetter publish the two values.
 */
using UnityEngine;

namespace animUtility
{
    public class FloatMotion : RootMotion
    {
        public float MinSpeed;
        public float MaxSpeed;
        float NewSpeed;
        float NewAccelerate;

        public float Shift;
        public float Speed;
        public float Accelerate;

        public FloatSetter ShiftSetter;
        public FloatSetter SpeedSetter;

        /// <summary>
        /// A null limit means unbounded. OnStart fires and the status becomes Accelerate only when
        /// registration succeeds; a motion already registered returns false but still takes the new
        /// speed values.
        /// </summary>
        public bool Start(float speed, float accelerate = 0, float? minSpeed = null, float? maxSpeed = null)
        {
            Speed = speed;
            Accelerate = accelerate;
            MinSpeed = minSpeed == null ? float.NegativeInfinity : minSpeed.Value;
            MaxSpeed = maxSpeed == null ? float.PositiveInfinity : maxSpeed.Value;
            bool isSuccess = AnimManager.AddMotion(this);
            if (isSuccess)
            {
                OnStart.Invoke();
                MotionStatus = MotionStatus.Accelerate;
            }
            return isSuccess;
        }


        protected override bool Calculate(float deltaTime)
        {
            if (MotionStatus == MotionStatus.ReachMinSpeed || MotionStatus == MotionStatus.StayMinSpeed)
            {
                Shift = Speed * deltaTime;
                MotionStatus = MotionStatus.StayMinSpeed;
            }
            else if (MotionStatus == MotionStatus.ReachMaxSpeed || MotionStatus == MotionStatus.StayMaxSpeed)
            {
                Shift = Speed * deltaTime;
                MotionStatus = MotionStatus.StayMaxSpeed;
            }
            else if (MotionStatus == MotionStatus.Accelerate)
            {
                NewSpeed = Speed + Accelerate * deltaTime;
                NewAccelerate = Accelerate;
                if (NewSpeed >= MaxSpeed)
                {
                    NewSpeed = MaxSpeed;
                    // Lowers the acceleration so the speed lands exactly on the limit in this
                    // step. For example, with speed 8, limit 10, acceleration 5 and delta 1, the
                    // new acceleration is 2 and shift = 8 + 2/2 = 9.
                    NewAccelerate = (MaxSpeed - Speed) / deltaTime;
                    MotionStatus = MotionStatus.ReachMaxSpeed;
                }
                if (NewSpeed <= MinSpeed)
                {
                    NewSpeed = MinSpeed;
                    NewAccelerate = (MinSpeed - Speed) / deltaTime;
                    MotionStatus = MotionStatus.ReachMinSpeed;
                }
                Shift = Speed * deltaTime + NewAccelerate * deltaTime * deltaTime / 2;
                Speed = NewSpeed;
            }
            // Returns false once the speed is held at a limit.
            return !(MotionStatus == MotionStatus.StayMinSpeed ||MotionStatus == MotionStatus.StayMaxSpeed);
        }

        protected override void InvokeShiftSetter()
        {
            ShiftSetter.Invoke(Shift);
        }

        protected override void InvokeSpeedSetter()
        {
            SpeedSetter.Invoke(Speed);
        }
    }
}
