/*
 * Tweens a float between Origin and Destination on the RootCalculator timeline. Interpolation is
 * unclamped, so curves that leave 0..1 overshoot the endpoints. The endpoints may be re-read from
 * getter events at the start of each run, and each computed value goes out through Setter.
 */
using UnityEngine;

namespace animUtility
{
    // 3 patterns
    // origin  ==> even ==> destination
    // origin  <== even <== destination
    // origin <=> even <=> destination
    public class FloatCalculator : RootCalculator
    {
        // 当前值
        public float Value;
        // 起点值
        public float Origin;
        // 终点值
        public float Destination;

        // 起点值 获取器
        public FloatGetterEvent OriginGetter = new FloatGetterEvent();
        // 终点值 获取器
        public FloatGetterEvent DestinationGetter = new FloatGetterEvent();
        // 值改变的回调
        public FloatSetterEvent Setter = new FloatSetterEvent();

        // origin  ==> even ==> destination
        public FloatCalculator(float duration, float origin, float destination,
            Curve curve, CurveParameter parameter) : base(duration, curve, parameter)
        {
            this.Origin = origin;
            this.Destination = destination;
        }
        protected override void GetForwardValue()
        {
            Value = Mathf.LerpUnclamped(Origin, Destination, Lerp);
        }
        protected override void GetBibackwardValue()
        {
            // In Bi backward the same lerp runs from Destination toward Origin: Origin 0,
            // Destination 10 and lerp 0.3 give 7.
            Value = Mathf.LerpUnclamped(Destination, Origin, Lerp);
        }
        protected override void GetUnibackwardValue()
        {
            GetForwardValue();
        }
        protected override void InvokeGetter()
        {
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
            if (Mathf.Abs(Value - Origin) > 0.001f)
                return false;

            return true;
        }
        public override bool IsInDestination()
        {
            // Comparison uses a 0.001 tolerance, so a Value of 9.9995 counts as being at a
            // Destination of 10.
            if (Mathf.Abs(Value - Destination) > 0.001f)
                return false;

            return true;
        }

    }
}
