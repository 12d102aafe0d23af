/*
 * Tweens a Color between Origin and Destination on the shared RootCalculator timeline, which
 * decides when each hook below runs. Values use unclamped interpolation, so a curve whose lerp
 * leaves 0..1 overshoots past the endpoints. The endpoints can be refreshed from getter events
 * each time a run starts, and every computed value is pushed out through Setter.
 */
using UnityEngine;

namespace animUtility
{
    // 3 patterns
    // origin  ==> even ==> destination
    // origin  <== even <== destination
    // origin <=> even <=> destination
    public class ColorCalculator : RootCalculator
    {
        // 当前值
        public Color Value;
        // 起点值
        public Color Origin;
        // 终点值
        public Color Destination;

        // 起点值 获取器
        public ColorGetterEvent OriginGetter = new ColorGetterEvent();
        // 终点值 获取器
        public ColorGetterEvent DestinationGetter = new ColorGetterEvent();
        // 值改变的回调
        public ColorSetterEvent Setter = new ColorSetterEvent();

        // origin  ==> even ==> destination
        public ColorCalculator(float duration, Color origin, Color destination,
            Curve curve, CurveParameter parameter) : base(duration, curve, parameter)
        {
            this.Origin = origin;
            this.Destination = destination;
        }
        protected override void GetForwardValue()
        {
            Value = Color.LerpUnclamped(Origin, Destination, Lerp);
        }
        protected override void GetBibackwardValue()
        {
            // Bi backward interpolates from Destination toward Origin with the same lerp, so lerp
            // l here shows the forward value at 1 - l.
            Value = Color.LerpUnclamped(Destination, Origin, Lerp);
        }
        protected override void GetUnibackwardValue()
        {
            // Uni backward reuses the forward formula; only the direction of the timer differs.
            GetForwardValue();
        }
        protected override void InvokeGetter()
        {            
            // Each endpoint is replaced only when its getter event reports NotNull; otherwise the
            // stored value is kept.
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
            // Each channel, alpha included, must lie within 0.001 of its target, so an alpha
            // difference of 0.002 alone returns false.
            if (Mathf.Abs(Value.r - Origin.r) > 0.001f)
                return false;

            if (Mathf.Abs(Value.g - Origin.g) > 0.001f)
                return false;

            if (Mathf.Abs(Value.b - Origin.b) > 0.001f)
                return false;

            if (Mathf.Abs(Value.a - Origin.a) > 0.001f)
                return false;

            return true;
        }
        public override bool IsInDestination()
        {
            if (Mathf.Abs(Value.r - Destination.r) > 0.001f)
                return false;

            if (Mathf.Abs(Value.g - Destination.g) > 0.001f)
                return false;

            if (Mathf.Abs(Value.b - Destination.b) > 0.001f)
                return false;

            if (Mathf.Abs(Value.a - Destination.a) > 0.001f)
                return false;

            return true;
        }

    }
}
