// Stands in for the Unity player loop: messages by reflection, the frame, coroutines, destroys, Instantiate and the placeholder wiring of prefabs and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal bool endOfFrame, done;
    }

    internal static class Runtime
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static int frame;
        static bool inEndOfFrame;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                list.InsertRange(i + 1, list[i].transform.children.ConvertAll(t => t.gameObject));
            return list;
        }

        internal static void MakeLive(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                if (g.live) continue;
                g.live = true;
                objects.Add(g);
                foreach (Component c in g.components) Register(c);
            }
        }

        internal static void Register(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) behaviours.Add(b);
        }

        // The most derived parameterless method of that name, whatever its access, as Unity finds messages.
        static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, All, null, Type.EmptyTypes, null);
            return byName[name] = m;
        }

        internal static bool Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            try
            {
                IEnumerator routine = m.Invoke(b, null) as IEnumerator;
                if (routine != null) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void SendMessage(GameObject g, string name)
        {
            bool found = false;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed) found |= Send(b, name);
            }
            if (!found) Debug.LogError("AnimationEvent '" + name + "' on '" + g.name + "' has no receiver!");
        }

        internal static void Refresh(GameObject root)
        {
            foreach (GameObject g in Tree(root))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) RefreshOne((MonoBehaviour)c);
        }

        // Awake on first activation, then OnEnable / OnDisable as the behaviour's active-and-enabled state changes.
        internal static void RefreshOne(MonoBehaviour b)
        {
            GameObject g = b.gameObject;
            if (b.destroyed || g.destroyed || !g.live) return;
            if (!g.activeInHierarchy) StopCoroutines(b);
            if (!b.awoken && g.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.awoken && b.enabled && !b.destroyed && g.activeInHierarchy;
            if (on != b.enabledState)
            {
                b.enabledState = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        static bool Ready(MonoBehaviour b) { return b.enabledState && !b.destroyed; }

        internal static void Step()
        {
            frame++;
            Input.NextFrame();
            Time.Advance();
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
                if (Ready(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per stepped frame, just before Update, unlike Unity,
            // where it follows its own fixed timestep and may run zero or several times in a
            // frame.
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
                foreach (MonoBehaviour b in snapshot)
                    if (Ready(b) && b.started) Send(b, message);
            // Coroutines resume here only after LateUpdate, while Unity resumes a yield of null or
            // of a finished wait after Update and before LateUpdate.
            RunCoroutines();
            Animator.Deliver();
            ProcessDestroys();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.live || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            IEnumerator nested = y as IEnumerator;
            c.wait = nested != null ? StartCoroutine(c.owner, nested) : y;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.frame = c.endOfFrame && !inEndOfFrame ? frame : frame + 1;
        }

        static bool Waiting(object wait)
        {
            Coroutine c = wait as Coroutine;
            AsyncOperation op = wait as AsyncOperation;
            return c != null && !c.done || op != null && !op.isDone;
        }

        static void RunCoroutines()
        {
            UnityWebRequest.Complete();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.endOfFrame && c.frame <= frame && !Waiting(c.wait)) Advance(c);
            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame && c.frame <= frame) Advance(c);
            inEndOfFrame = false;
        }

        static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)b) c.done = true;
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !o.destroyed && !destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here, where Unity refuses it and logs an
            // error.
            if (o.destroyed || o is Transform) return;
            GameObject root = o as GameObject;
            List<Component> list = new List<Component>();
            List<GameObject> tree = root != null ? Tree(root) : new List<GameObject>();
            if (root == null && o is Component) list.Add((Component)o);
            foreach (GameObject g in tree) list.AddRange(g.components);
            foreach (Component c in list)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.enabledState)
                {
                    b.enabledState = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Component c in list)
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
            o.destroyed = true;
            foreach (GameObject g in tree) g.destroyed = true;
            foreach (Component c in list)
            {
                c.destroyed = true;
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
            }
            if (root != null)
            {
                if (root.transform.m_Parent != null) root.transform.m_Parent.children.Remove(root.transform);
            }
            else if (o is Component) ((Component)o).gameObject.components.Remove((Component)o);
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            ProcessDestroys();
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            frame = 0;
        }

        internal static T[] FindAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject g in objects)
                if (!g.destroyed && g.activeInHierarchy)
                {
                    if (g is T) list.Add((T)(object)g);
                    foreach (Component c in g.components)
                        if (c is T && !c.destroyed) list.Add((T)(object)c);
                }
            return list.ToArray();
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static bool Engine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // Instantiate: clones the hierarchy, copies the serialized fields, re-points references inside it, then the clone is live.
        internal static Object Clone(Object original)
        {
            GameObject g = original as GameObject;
            if (g == null && original is Component) g = ((Component)original).gameObject;
            if (g == null)
            {
                Object asset = original.Copy();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> originals = new List<Component>();
            GameObject root = CloneTree(g, map, originals);
            foreach (Component c in originals) CopyFields(c, (Component)map[c], map);
            root.name = g.name + "(Clone)";
            root.transform.localPosition = g.transform.position;
            root.transform.localEulerAngles = g.transform.eulerAngles;
            MakeLive(root);
            Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map, List<Component> originals)
        {
            GameObject n = new GameObject(g.name, false, g.wired, false);
            n.self = g.self;
            n.SetTransform((Transform)Activator.CreateInstance(g.transform.GetType(), true));
            n.transform.CopyValues(g.transform);
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (Component c in g.components)
            {
                if (c is Transform) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.gameObject = n;
                n.components.Add(k);
                map[c] = k;
                originals.Add(c);
            }
            foreach (Transform child in g.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map, originals).transform;
                t.m_Parent = n.transform;
                n.transform.children.Add(t);
            }
            return n;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsStatic || !Engine(t) && !Serialized(f)) continue;
                    object v = f.GetValue(from);
                    if (v == null) continue;
                    Type type = v.GetType();
                    // Only Unity objects, strings, value types and arrays or Lists of these are
                    // copied; a field holding any other reference type, such as a serializable
                    // class, keeps what the new instance's constructor and initializers gave it,
                    // where Unity's Instantiate copies such classes by value.
                    if (v is Object || v is string || type.IsValueType) f.SetValue(to, Remap(v, map));
                    else if (v is Array && Plain(type.GetElementType()))
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                        f.SetValue(to, a);
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Plain(type.GetGenericArguments()[0]))
                    {
                        IList list = (IList)Activator.CreateInstance(type);
                        foreach (object e in (IList)v) list.Add(Remap(e, map));
                        f.SetValue(to, list);
                    }
                }
        }

        static bool Plain(Type t) { return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string); }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, r;
            return !ReferenceEquals(o, null) && map.TryGetValue(o, out r) ? r : v;
        }

        // Placeholder wiring: fills the null serialized references of a game component, as the inspector wiring did.
        // A component field takes: a child named after the field, else the object's own, else one on the nearest object below named
        // after the field, else (game types) the nearest one above, else a new child named after the field.
        internal static void Wire(Component c, int depth)
        {
            GameObject g = c.gameObject;
            for (Type t = c.GetType(); t != null && !Engine(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (!Serialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    object fill = null;
                    if (ft == typeof(string)) fill = "";
                    else if (typeof(Component).IsAssignableFrom(ft)) fill = WireComponent(g, f.Name, ft, depth);
                    else if (ft == typeof(GameObject)) fill = (Named(g, f.Name) ?? NewChild(g, f.Name)).gameObject;
                    else if (typeof(Object).IsAssignableFrom(ft)) fill = Placeholder(ft, f.Name);
                    else if (ft.IsArray)
                    {
                        Type e = ft.GetElementType();
                        bool empty = typeof(Component).IsAssignableFrom(e) || e == typeof(GameObject);
                        if (empty || e.IsValueType || typeof(Object).IsAssignableFrom(e) && !e.IsAbstract)
                        {
                            Array a = Array.CreateInstance(e, empty ? 0 : 16);
                            if (!e.IsValueType)
                                for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(e, f.Name), i);
                            fill = a;
                        }
                    }
                    if (fill != null) f.SetValue(c, fill);
                }
        }

        static Component WireComponent(GameObject g, string name, Type type, int depth)
        {
            Transform child = g.transform.Find(name);
            Component comp = child != null ? child.gameObject.GetComponent(type) : null;
            bool added = false;
            if (comp == null && child != null && !type.IsAbstract)
            {
                comp = child.gameObject.AddRaw(type);
                added = true;
            }
            if (comp == null) comp = g.GetComponent(type);
            child = comp == null ? Named(g, name) : null;
            if (child != null) comp = child.gameObject.GetComponent(type);
            for (Transform up = g.transform.parent; comp == null && up != null && !Engine(type); up = up.parent)
                comp = up.gameObject.GetComponent(type);
            if (comp == null && !type.IsAbstract && depth < 3)
            {
                comp = NewChild(g, name).gameObject.AddRaw(type);
                added = true;
            }
            if (added) Wire(comp, depth + 1);
            return comp;
        }

        // The nearest object below g with that name.
        static Transform Named(GameObject g, string name)
        {
            List<Transform> level = g.transform.children;
            while (level.Count > 0)
            {
                Transform t = level.Find(c => c.gameObject.name == name);
                if (t != null) return t;
                List<Transform> next = new List<Transform>();
                foreach (Transform c in level) next.AddRange(c.children);
                level = next;
            }
            return null;
        }

        static Transform NewChild(GameObject g, string name)
        {
            GameObject n = new GameObject(name, false, true, true);
            n.transform.SetParent(g.transform, false);
            if (g.live) MakeLive(n);
            return n.transform;
        }

        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        // Builds a tree from the prefab text format; wiring runs once the whole tree is there.
        internal static GameObject Build(string text, bool live)
        {
            List<GameObject> stack = new List<GameObject>();
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0) continue;
                int indent = (raw.Length - raw.TrimStart(' ').Length) / 2;
                if (indent > stack.Count || indent == 0 && stack.Count > 0) throw new FormatException("Bad prefab line: " + raw);
                bool inactive = line.EndsWith("(inactive)");
                if (inactive) line = line.Substring(0, line.Length - "(inactive)".Length).TrimEnd();
                int colon = line.IndexOf(':');
                GameObject g = new GameObject((colon < 0 ? line : line.Substring(0, colon)).Trim(), false, true, true);
                g.self = !inactive;
                if (colon >= 0)
                    foreach (string part in line.Substring(colon + 1).Split(','))
                    {
                        string n = part.Trim();
                        if (n.Length == 0) continue;
                        Type t = ComponentType(n);
                        if (t == null) Debug.LogError("Prefab component type not found: " + n);
                        else g.AddRaw(t);
                    }
                stack.RemoveRange(indent, stack.Count - indent);
                if (indent > 0) g.transform.SetParent(stack[indent - 1].transform, false);
                stack.Add(g);
            }
            GameObject root = stack[0];
            List<Component> all = new List<Component>();
            foreach (GameObject g in Tree(root)) all.AddRange(g.components);
            foreach (Component c in all) Wire(c, 0);
            if (live)
            {
                MakeLive(root);
                Refresh(root);
            }
            return root;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type ComponentType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1)
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        foreach (AssemblyName r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch (Exception) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                    foreach (Type t in all)
                        if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                            && (found == null || t.Namespace == null)) found = t;
                }
            }
            if (found != null) types[name] = found;
            return found;
        }
    }
}
