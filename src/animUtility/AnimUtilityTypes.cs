/*
 * Declares the shared vocabulary of the animation utilities: curve styles, pause, direction, loop
 * and motion options, a two-way update interface, and getter and setter delegate pairs for int,
 * float, Color and Vector4 values. It holds no logic of its own.
 */
using UnityEngine;

namespace animUtility
{
    // 曲线样式: CurveUtility 按名字绑定 Get<Name>Lerp / Get<Name>Progress
    public enum Curve
    {
        /// <summary>
        /// Renaming or adding a member needs methods of the matching name in CurveUtility; Linear
        /// comes first, so an unassigned Curve is Linear.
        /// </summary>
        Linear,
        QuadraticEaseIn, QuadraticEaseOut, QuadraticEaseInOut,
        CubicEaseIn, CubicEaseOut, CubicEaseInOut,
        QuarticEaseIn, QuarticEaseOut, QuarticEaseInOut,
        QuinticEaseIn, QuinticEaseOut, QuinticEaseInOut,
        SinusoidalEaseIn, SinusoidalEaseOut, SinusoidalEaseInOut,
        ExponentialEaseIn, ExponentialEaseOut, ExponentialEaseInOut,
        CircularEaseIn, CircularEaseOut, CircularEaseInOut,
        ElasticEaseIn, ElasticEaseOut, ElasticEaseInOut,
        BackEaseIn, BackEaseOut, BackEaseInOut,
        BounceEaseIn, BounceEaseOut, BounceEaseInOut
    }

    // 返回 true 表示已完成并移除
    public interface UpdateInterface
    {
        bool UpdateForward(float deltaTime);
        bool UpdateBackward(float deltaTime);
    }

    /// <summary>
    /// Null comes first, so an unassigned Tribool field defaults to Null, not False.
    /// </summary>
    public enum Tribool { Null, True, False }

    public enum PauseStyle { None, AtOnce, StepFinished }

    public enum Direction { None, Forward, Backward }

    public enum LoopStyle { None, Repeat, Pingpong }

    public enum MotionStatus { None, Accelerate, ReachMinSpeed, ReachMaxSpeed, StayMinSpeed, StayMaxSpeed }

    public enum Locus { Uni, Bi }

    public delegate void SimpleDelegate();

    public delegate int IntegerGetter();
    public delegate float FloatGetter();
    public delegate Color ColorGetter();
    public delegate Vector4 VectorGetter();

    public delegate void IntegerSetter(int value);
    public delegate void FloatSetter(float value);
    public delegate void ColorSetter(Color value);
    public delegate void VectorSetter(Vector4 value);
}
