/*
 * Tweens an int between Origin and Destination on the RootCalculator timeline. It computes in
 * float with unclamped interpolation and truncates the result. The endpoints may be refreshed from
 * getter events at the start of each run, and every value reaches listeners through Setter.
 */
using UnityEngine;

namespace animUtility
{
    // 3 patterns
    // origin  ==> even ==> destination
    // origin  <== even <== destination
    // origin <=> even <=> destination
    public class IntegerCalculator : RootCalculator
    {
        // 当前值
        public int Value;
        // 起点值
        public int Origin;
        // 终点值
        public int Destination;

        // 起点值 获取器
        public IntegerGetterEvent OriginGetter = new IntegerGetterEvent();
        // 终点值 获取器
        public IntegerGetterEvent DestinationGetter = new IntegerGetterEvent();
        // 值改变的回调
        public IntegerSetterEvent Setter = new IntegerSetterEvent();

        // origin  ==> even ==> destination
        public IntegerCalculator(float duration, int origin, int destination,
            Curve curve, CurveParameter parameter) : base(duration, curve, parameter)
        {
            this.Origin = origin;
            this.Destination = destination;
        }
        protected override void GetForwardValue()
        {            
            // The cast truncates toward zero. Origin 0, Destination 10 and lerp 0.55 give 5.5 and
            // then 5, and -5.5 would become -5. A lerp of 0.99 still yields 9, so Destination
            // appears only when lerp reaches 1.
            Value = (int)(Mathf.LerpUnclamped(Origin, Destination, Lerp));
        }
        protected override void GetBibackwardValue()
        {
            Value = (int)(Mathf.LerpUnclamped(Destination, Origin, Lerp));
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
            // Exact comparison is enough here because values are whole numbers.
            if (Value != Origin)
                return false;
            return true;
        }
        public override bool IsInDestination()
        {  
            if (Value != Destination)
                return false;
            return true;
        }

    }
}
