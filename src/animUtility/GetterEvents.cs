/*
 * Wraps one private delegate per value type (int, Color, float and Vector4) so a value can be read
 * on demand through Invoke. Listeners combine as a multicast delegate, and calling one with
 * several listeners returns only the last listener's result. Unlike the setter and simple events,
 * Invoke has no null guard, so callers check NotNull first. RemoveAllListener clears the delegate,
 * after which IsNull is true.
 */
using UnityEngine;

namespace animUtility
{
    public class IntegerGetterEvent
    {
        private IntegerGetter Delegate;

        public bool IsNull
        { get { return Delegate == null; } }
        public bool NotNull
        { get { return !IsNull; } }

        /// <summary>
        /// With no listener this calls a null delegate and throws NullReferenceException.
        /// </summary>
        public int Invoke()
        { return Delegate(); }

        /// <summary>
        /// += on null starts a new delegate, and adding the same method twice registers it twice.
        /// </summary>
        public void AddListener(IntegerGetter @delegate)
        { Delegate += @delegate; }

        public void RemoveListener(IntegerGetter @delegate)
        {
            if (Delegate == null)
                return;

            // -= removes the last matching registration and leaves the delegate null once nothing
            // remains, so IsNull turns true again.
            Delegate -= @delegate;
        }

        public void RemoveAllListener()
        { Delegate = null; }

    }

    public class ColorGetterEvent
    {
        private ColorGetter Delegate;

        public bool IsNull
        { get { return Delegate == null; } }
        public bool NotNull
        { get { return !IsNull; } }

        /// <summary>
        /// Same rule as the integer version: this throws when no listener is set.
        /// </summary>
        public Color Invoke()
        { return Delegate(); }

        public void AddListener(ColorGetter @delegate)
        { Delegate += @delegate; }

        public void RemoveListener(ColorGetter @delegate)
        {
            if (Delegate == null)
                return;

            Delegate -= @delegate;
        }

        public void RemoveAllListener()
        { Delegate = null; }
    }

    public class FloatGetterEvent
    {
        private FloatGetter Delegate;

        public bool IsNull { get { return Delegate == null; } }
        public bool NotNull { get { return !IsNull; } }

        public float Invoke()
        {
            return Delegate();
        }

        public void AddListener(FloatGetter @delegate)
        {
            Delegate += @delegate;
        }

        public void RemoveListener(FloatGetter @delegate)
        {
            if (Delegate == null)
                return;

            Delegate -= @delegate;
        }

        public void RemoveAllListener()
        {
            Delegate = null;
        }

    }

    public class VectorGetterEvent
    {
        private VectorGetter Delegate;

        public bool IsNull
        { get { return Delegate == null; } }
        public bool NotNull
        { get { return !IsNull; } }

        public Vector4 Invoke()
        { return Delegate(); }

        public void AddListener(VectorGetter @delegate)
        { Delegate += @delegate; }

        public void RemoveListener(VectorGetter @delegate)
        {
            if (Delegate == null)
                return;

            Delegate -= @delegate;
        }

        public void RemoveAllListener()
        { Delegate = null; }
    }
}
