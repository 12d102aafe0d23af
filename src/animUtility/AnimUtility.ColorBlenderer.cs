/*
 * Combines values the way stacked layers multiply. Every registered parent getter is multiplied
 * together, starting from white or 1, and the product scales one child's value. ColorBlenderer and
 * FloatBlenderer apply the same logic to their own types. A child is registered with a getter
 * whose result is also snapshotted at registration. GetBlendByParent uses that snapshot, so parent
 * changes are reapplied over a fixed base, while GetBlendByChild re-reads the getter on every
 * call. Parent order does not change the result, because the products are component-wise.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace animUtility
{
    // 类似图层混合的计算器
    public class ColorBlenderer
    {
        Dictionary<object, Color> ChildOrigins = new Dictionary<object, Color>();
        Dictionary<object, Func<Color>> ChildGetters = new Dictionary<object, Func<Color>>();
        Dictionary<object, Func<Color>> ParentGetters = new Dictionary<object, Func<Color>>();

        public ColorBlenderer()
        {
            
        }
        /// <summary>
        /// Dictionary.Add throws if the same key is registered twice as a parent. AddChild instead
        /// replaces an existing entry.
        /// </summary>
        public void AddParent(object obj, Func<Color> parentGetter)
        {
            ParentGetters.Add(obj, parentGetter);
        }
        public void AddChild(object obj, Func<Color> childGetter)
        {
            if (ChildOrigins.ContainsKey(obj))
            {
                // Re-adding a child refreshes its snapshot to the getter's current value.
                ChildOrigins[obj] = childGetter.Invoke();
                ChildGetters[obj] = childGetter;
            }
            else
            {
                ChildOrigins.Add(obj, childGetter.Invoke());
                ChildGetters.Add(obj, childGetter);
            }
        }
        public void RemoveParent(object obj)
        {
            ParentGetters.Remove(obj);
        }
        public void RemoveChild(object obj)
        {
            ChildOrigins.Remove(obj);
            ChildGetters.Remove(obj);
        }
        public Color GetBlendByParent(object obj)
        {
            // With no parents the product stays white and the child's snapshot is returned
            // unchanged. Parents (0.5,1,1,1) and (1,0.5,1,1) over a white child give
            // (0.5,0.5,1,1). An unregistered obj throws KeyNotFoundException.
            Color temp = Color.white;
            // 父图层叠加
            foreach (Func<Color> getter in ParentGetters.Values)
            {
                temp *= getter.Invoke();
            }
            // 子图层叠加
            return ChildOrigins[obj] * temp;
        }
        public Color GetBlendByChild(object obj)
        {
            Color temp = Color.white;
            // 父图层叠加
            foreach (Func<Color> getter in ParentGetters.Values)
            {
                temp *= getter.Invoke();
            }
            // 子图层叠加
            return ChildGetters[obj].Invoke() * temp;
        }
    }

    public class FloatBlenderer
    {
        Dictionary<object, float> ChildOrigins = new Dictionary<object, float>();
        Dictionary<object, Func<float>> ChildGetters = new Dictionary<object, Func<float>>();
        Dictionary<object, Func<float>> ParentGetters = new Dictionary<object, Func<float>>();


        public FloatBlenderer()
        {

        }
        public void AddParent(object obj, Func<float> parentGetter)
        {
            ParentGetters.Add(obj, parentGetter);
        }
        public void AddChild(object obj, Func<float> childGetter)
        {
            if (ChildOrigins.ContainsKey(obj))
            {
                ChildOrigins[obj] = childGetter.Invoke();
                ChildGetters[obj] = childGetter;
            }
            else
            {
                ChildOrigins.Add(obj, childGetter.Invoke());
                ChildGetters.Add(obj, childGetter);
            }
        }
        public void RemoveParent(object obj)
        {
            ParentGetters.Remove(obj);
        }
        public void RemoveChild(object obj)
        {
            ChildOrigins.Remove(obj);
            ChildGetters.Remove(obj);
        }
        public float GetBlendByParent(object obj)
        {
            // Parents 0.5 and 0.8 over a child snapshot of 1 give 0.4. With no parents the child
            // value is returned as is.
            float temp = 1;
            // 父图层叠加
            foreach (Func<float> getter in ParentGetters.Values)
            {
                temp *= getter.Invoke();
            }
            // 子图层叠加
            return ChildOrigins[obj] * temp;
        }
        public float GetBlendByChild(object obj)
        {
            float temp = 1;
            // 父图层叠加
            foreach (Func<float> getter in ParentGetters.Values)
            {
                temp *= getter.Invoke();
            }
            // 子图层叠加
            return ChildGetters[obj].Invoke() * temp;
        }
    }
}
