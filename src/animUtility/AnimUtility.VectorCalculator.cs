/*
 * Tweens a Vector4 between Origin and Destination on the RootCalculator timeline. Interpolation is
 * unclamped, so curves that leave 0..1 overshoot the endpoints. The endpoints may be re-read from
 * getter events at the start of each run, and every computed value is handed to Setter. IsInOrigin
 * and IsInDestination test all four components against a 0.001 tolerance.
 */
using UnityEngine;

namespace animUtility
{
    // 3 patterns
    // origin  ==> even ==> destination
    // origin  <== even <== destination
    // origin <=> even <=> destination
    public class VectorCalculator : RootCalculator
    {
        // 当前值
        public Vector4 Value;
        // 起点值
        public Vector4 Origin;
        // 终点值
        public Vector4 Destination;

        // 起点值 获取器
        public VectorGetterEvent OriginGetter = new VectorGetterEvent();
        // 终点值 获取器
        public VectorGetterEvent DestinationGetter = new VectorGetterEvent();
        // 值改变的回调
        public VectorSetterEvent Setter = new VectorSetterEvent();

        // origin  ==> even ==> destination
        public VectorCalculator(float duration, Vector4 origin, Vector4 destination,
            Curve curve, CurveParameter parameter) : base(duration, curve, parameter)
        {
            this.Origin = origin;
            this.Destination = destination;
        }
        protected override void GetForwardValue()
        {
            Value = Vector4.LerpUnclamped(Origin, Destination, Lerp);
        }
        protected override void GetBibackwardValue()
        {
            // Bi backward swaps the endpoints but keeps the lerp, so lerp 0.25 here lands on the
            // forward value for 0.75.
            Value = Vector4.LerpUnclamped(Destination, Origin, Lerp);
        }
        protected override void GetUnibackwardValue()
        {
            // Uni backward shares the forward formula and retraces the forward path as the timer
            // decreases.
            GetForwardValue();
        }
        protected override void InvokeGetter()
        {            
            // Endpoints are replaced only when their getter events report NotNull.
            if (OriginGetter.NotNull)
            {
                Origin = OriginGetter.Invoke();
            }
            if (DestinationGetter.NotNull)
            {
                Destination = DestinationGetter.Invoke();
            }
        }
        protected override void InvokeSetter()
        {
            Setter.Invoke(Value);
        }
        public override bool IsInOrigin()
        {
            // All four components are compared, so a difference only in w still returns false.
            if (Mathf.Abs(Value.x - Origin.x) > 0.001f)
                return false;

            if (Mathf.Abs(Value.y - Origin.y) > 0.001f)
                return false;

            if (Mathf.Abs(Value.z - Origin.z) > 0.001f)
                return false;

            if (Mathf.Abs(Value.w - Origin.w) > 0.001f)
                return false;

            return true;
        }
        public override bool IsInDestination()
        {
            if (Mathf.Abs(Value.x - Destination.x) > 0.001f)
                return false;

            if (Mathf.Abs(Value.y - Destination.y) > 0.001f)
                return false;

            if (Mathf.Abs(Value.z - Destination.z) > 0.001f)
                return false;

            if (Mathf.Abs(Value.w - Destination.w) > 0.001f)
                return false;

            return true;
        }

    }
}
