// Stands in for the Unity engine's object model: Object, Component, Behaviour, MonoBehaviour, GameObject, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string m_Name;
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
            set { Component c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value; }
        }

        internal Object Copy() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object exists) { return Alive(exists); }
        public static bool operator ==(Object x, Object y)
        {
            if (!Alive(x) || !Alive(y)) return !Alive(x) && !Alive(y) && (ReferenceEquals(x, null) || ReferenceEquals(y, null) || ReferenceEquals(x, y));
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static void Destroy(Object obj) { Runtime.Destroy(obj); }
        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original); }
        public static T FindObjectOfType<T>() where T : Object { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return Runtime.FindAll<T>(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && gameObject.live) Runtime.RefreshOne(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledState, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, live, wired;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name) : this(name, true, false, false) { }

        internal GameObject(string name, bool live, bool wired, bool rect)
        {
            this.name = name;
            this.wired = wired;
            SetTransform(rect ? new RectTransform() : new Transform());
            if (live) Runtime.MakeLive(this);
        }

        internal void SetTransform(Transform t)
        {
            t.gameObject = this;
            if (transform != null)
            {
                t.CopyValues(transform);
                t.m_Parent = transform.m_Parent;
                if (t.m_Parent != null) t.m_Parent.children[t.m_Parent.children.IndexOf(transform)] = t;
                t.children.AddRange(transform.children);
                foreach (Transform c in t.children) c.m_Parent = t;
                components[0] = t;
            }
            else components.Add(t);
            transform = t;
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            if (live) Runtime.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type);
            if (wired) Runtime.Wire(c, 0);
            if (live) Runtime.Refresh(this);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) SetTransform((Transform)Activator.CreateInstance(type, true));
                return transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddRaw(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (live) Runtime.Register(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (activeInHierarchy) Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            if (!self) return;
            foreach (Component c in components) if (c is T) list.Add((T)(object)c);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform m_Parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        internal virtual void CopyValues(Transform t)
        {
            localPosition = t.localPosition;
            localEulerAngles = t.localEulerAngles;
            localScale = t.localScale;
        }

        public Vector3 position
        {
            // World position is the parent's world position plus localPosition, with the parent's
            // rotation and scale ignored, unlike Unity, which applies both; for example, a parent
            // at (1,0,0) turned 90° gives a child at local (1,0,0) the world position (2,0,0)
            // here.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 eulerAngles
        {
            // World angles are the parent's angles plus the local ones, component by component,
            // unlike Unity, which composes rotations as quaternions.
            get { return m_Parent == null ? localEulerAngles : m_Parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, this) || ReferenceEquals(parent, m_Parent)) return;
            Vector3 world = position;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
            // Only position is kept when worldPositionStays is true, unlike Unity, which also
            // keeps the world rotation and scale.
            if (worldPositionStays) position = world;
            if (gameObject.live) Runtime.Refresh(gameObject);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Root transforms report index 0 and ignore the sibling moves, unlike Unity, which orders
        /// them among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.children.IndexOf(this); }
        public void SetAsFirstSibling() { if (m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Add(this); } }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Vector3 k = axis.normalized, v = position - point;
            float r = angle * (float)Math.PI / 180f, cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            position = point + v * cos + cross * sin + k * (dot * (1f - cos));
            // The angles just add axis times angle, so only a rotation about one principal axis
            // matches Unity, which composes the rotation with the current one.
            eulerAngles = eulerAngles + k * angle;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// anchoredPosition is just localPosition here, with no anchors or pivot, unlike Unity,
        /// where it is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        internal override void CopyValues(Transform t)
        {
            base.CopyValues(t);
            RectTransform r = t as RectTransform;
            if (r != null) sizeDelta = r.sizeDelta;
        }
    }
}
