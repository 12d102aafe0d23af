/*
 * Moves a four-component value with constant acceleration and clamps each component's speed
 * between its own minimum and maximum. Start sets the speed, acceleration and limits and joins
 * AnimManager. Each step, Calculate produces that frame's shift, which RootMotion pushes through
 * ShiftSetter, and the new speed, which goes through SpeedSetter while it still changes.
 */
using UnityEngine;

namespace animUtility
{
    public class VectorMotion : RootMotion
    {
        public Vector4 MinSpeed;
        public Vector4 MaxSpeed;

        public Vector4 NewSpeed;
        public Vector4 NewAccelerate;

        public Vector4 Shift;
        public Vector4 Speed;
        public Vector4 Accelerate;

        public VectorSetter ShiftSetter;
        public VectorSetter SpeedSetter;

        /// <summary>
        /// A null limit becomes infinity, so that axis never clamps. The status is set to
        /// Accelerate only if AnimManager accepted the motion, and only after OnStart has run.
        /// </summary>
        public bool Start(Vector4 speed, Vector4? accelerate, Vector4? minSpeed = null, Vector4? maxSpeed = null)
        {
            Speed = speed;
            Accelerate = (accelerate == null) ? Vector4.zero : accelerate.Value;
            MinSpeed = (minSpeed == null) ? new Vector4(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity) : minSpeed.Value;
            MaxSpeed = (maxSpeed == null) ? new Vector4(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity) : maxSpeed.Value;

            var result = AnimManager.AddMotion(this);
            if (result)
            {
                OnStart.Invoke();
                MotionStatus = MotionStatus.Accelerate;
            }

            return result;
        }

        protected override bool Calculate(float deltaTime)
        {
            // Once a limit has been reached the speed is frozen. The shift is then plain speed
            // times time, and the status moves from Reach to Stay.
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
                NewAccelerate = Accelerate;
                // Axes are clamped one at a time, and a clamped axis gets an acceleration that
                // lands exactly on the limit within this step. With speed 8, acceleration 4, max
                // 10 and deltaTime 1, the new speed 12 clamps to 10 and the acceleration becomes
                // 2.
                NewSpeed = Speed + Accelerate * deltaTime;

                if (NewSpeed.x >= MaxSpeed.x)
                {
                    NewSpeed.x = MaxSpeed.x;
                    NewAccelerate.x = (MaxSpeed.x - Speed.x) / deltaTime;
                }
                if (NewSpeed.y >= MaxSpeed.y)
                {
                    NewSpeed.y = MaxSpeed.y;
                    NewAccelerate.y = (MaxSpeed.y - Speed.y) / deltaTime;
                }
                if (NewSpeed.z >= MaxSpeed.z)
                {
                    NewSpeed.z = MaxSpeed.z;
                    NewAccelerate.z = (MaxSpeed.z - Speed.z) / deltaTime;
                }
                if (NewSpeed.w >= MaxSpeed.w)
                {
                    NewSpeed.w = MaxSpeed.w;
                    NewAccelerate.w = (MaxSpeed.w - Speed.w) / deltaTime;
                }

                // The minimum checks run after the maximum checks, so on an axis whose MinSpeed is
                // above its MaxSpeed the minimum wins.
                if (NewSpeed.x <= MinSpeed.x)
                {
                    NewSpeed.x = MinSpeed.x;
                    NewAccelerate.x = (MinSpeed.x - Speed.x) / deltaTime;
                }
                if (NewSpeed.y <= MinSpeed.y)
                {
                    NewSpeed.y = MinSpeed.y;
                    NewAccelerate.y = (MinSpeed.y - Speed.y) / deltaTime;
                }
                if (NewSpeed.z <= MinSpeed.z)
                {
                    NewSpeed.z = MinSpeed.z;
                    NewAccelerate.z = (MinSpeed.z - Speed.z) / deltaTime;
                }
                if (NewSpeed.w <= MinSpeed.w)
                {
                    NewSpeed.w = MinSpeed.w;
                    NewAccelerate.w = (MinSpeed.w - Speed.w) / deltaTime;
                }

                // The status changes only when all four axes sit at their limits. An axis with an
                // infinite limit never does, so any unlimited axis keeps the motion in Accelerate.
                // When both tests hold, the minimum test wins because it is assigned second.
                if (NewSpeed.x >= MaxSpeed.x && NewSpeed.y >= MaxSpeed.y && NewSpeed.z >= MaxSpeed.z && NewSpeed.w >= MaxSpeed.w)
                {
                    MotionStatus = MotionStatus.ReachMaxSpeed;
                }
                if (NewSpeed.x <= MinSpeed.x && NewSpeed.y <= MinSpeed.y && NewSpeed.z <= MinSpeed.z && NewSpeed.w <= MinSpeed.w)
                {
                    MotionStatus = MotionStatus.ReachMinSpeed;
                }

                // The shift is v·t + a·t²/2, using the old speed and the clamped acceleration. In
                // the example above this gives 8 + 2/2 = 9, and only then is the speed updated.
                Shift = Speed * deltaTime + NewAccelerate * deltaTime * deltaTime / 2;
                Speed = NewSpeed;
            }

            // False tells RootMotion that the speed did not change this step, so SpeedSetter is
            // skipped.
            if (MotionStatus == MotionStatus.StayMinSpeed || MotionStatus == MotionStatus.StayMaxSpeed)
            {
                return false;
            }
            return true;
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
