/*
 * Wraps one private delegate per value type (int, Color, float and Vector4) so a single Invoke
 * pushes a value to every listener. Listeners run in the order they were added, and each receives
 * the same value. Invoke, RemoveListener and RemoveAllListener all tolerate an empty event.
 */
using UnityEngine;

namespace animUtility
{
    public class IntegerSetterEvent
    {
        private IntegerSetter Delegate;

        public void Invoke(int value)
        {
            // An event with no listeners does nothing here instead of throwing, unlike the getter
            // events.
            if (Delegate == null)
                return;

            Delegate(value);
        }

        public void AddListener(IntegerSetter @delegate)
        {
            // Adding the same method twice makes it run twice on each Invoke.
            Delegate += @delegate;
        }

        public void RemoveListener(IntegerSetter @delegate)
        {
            if (Delegate == null)
                return;

            // Removes the last matching registration; removing a method that was never added
            // leaves the delegate unchanged.
            Delegate -= @delegate;
        }

        public void RemoveAllListener()
        {
            // Drops every listener at once, so later Invoke calls return immediately.
            Delegate = null;
        }

    }

    public class ColorSetterEvent
    {
        private ColorSetter Delegate;

        public void Invoke(Color value)
        {
            // Same empty-event guard as the integer version.
            if (Delegate == null)
                return;

            Delegate(value);
        }

        public void AddListener(ColorSetter @delegate)
        {
            Delegate += @delegate;
        }

        public void RemoveListener(ColorSetter @delegate)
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

    public class FloatSetterEvent
    {
        private FloatSetter Delegate;

        public void Invoke(float value)
        {
            if (Delegate == null)
                return;

            Delegate(value);
        }

        public void AddListener(FloatSetter @delegate)
        {
            Delegate += @delegate;
        }

        public void RemoveListener(FloatSetter @delegate)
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

    public class VectorSetterEvent
    {
        private VectorSetter Delegate;

        public void Invoke(Vector4 value)
        {
            if (Delegate == null)
                return;

            Delegate(value);
        }

        public void AddListener(VectorSetter @delegate)
        {
            Delegate += @delegate;
        }

        public void RemoveListener(VectorSetter @delegate)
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
}
