// Stand-in for the Unity engine's player loop: the stand-in's own Engine.Frame and Engine.Reset run
// what the engine would run each frame (Start, invokes, coroutines, Update) and send the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float resumeAt;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Advances game time by deltaTime and runs one frame.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Runs(b) && started.Add(b)) Call(b, "Start");
            }
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (inv.next > Time.time || !inv.owner.gameObject.activeInHierarchy) continue;
                inv.next = inv.rate > 0 ? Math.Max(inv.next + inv.rate, Time.time) : float.MaxValue;
                Call(inv.owner, inv.method);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.resumeAt <= Time.time && routines.Contains(r) && r.owner.gameObject.activeInHierarchy) Step(r);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Runs(b) && started.Contains(b)) Call(b, "Update");
            }
        }

        /// <summary>Destroys every object and sets the time back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Destroy(go);
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            started.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Social.Active = null;
        }

        private static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component) Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) behaviours.Add(b);
            return c;
        }

        private static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the named method, private too, if the component has it; an exception is logged.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            Invoke(c, m, m.GetParameters().Length == 1 ? new[] { arg } : new object[0]);
            return true;
        }

        private static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Send(GameObject go, string name, object arg, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed) received |= Call(c, name, arg);
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
        }

        internal static void StartCoroutine(MonoBehaviour owner, string name)
        {
            MethodInfo m = Find(owner.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Coroutine " + name + " not found on " + owner.name);
                return;
            }
            var r = new Routine { owner = owner, name = name, body = (IEnumerator) Invoke(owner, m, new object[0]) };
            if (r.body == null) return;
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            // Unity waits for a yielded Coroutine to finish before it resumes; here the Coroutine
            // that StartCoroutine returns is not tied to its routine, so yielding it resumes on
            // the next frame while the inner routine runs on its own.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            // null, or anything else, resumes on the next frame.
            r.resumeAt = Time.time + (wait != null ? wait.seconds : 0.0001f);
        }

        /// <summary>Sends OnEnable or OnDisable down the hierarchy; a deactivated behaviour's coroutines stop.</summary>
        internal static void Propagate(GameObject go, bool enable)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !b.enabled) continue;
                if (!enable) routines.RemoveAll(r => ReferenceEquals(r.owner, b));
                Call(b, enable ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Propagate(child.gameObject, enable);
            }
        }

        /// <summary>
        /// OnDisable is not sent before OnDestroy here, while Unity sends it first to an enabled
        /// behaviour on an active object.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                var c = (Component) obj;
                c.destroyed = true;
                Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            go.destroyed = true;
            foreach (Component c in go.components.ToArray())
            {
                c.destroyed = true;
                Call(c, "OnDestroy");
                Forget(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            go.transform.parent = null;
            objects.Remove(go);
        }

        private static void Forget(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Remove(b);
            started.Remove(b);
            routines.RemoveAll(r => ReferenceEquals(r.owner, b));
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }

        /// <summary>
        /// Copies a GameObject with its children and every component's fields; references that lead
        /// into the copied hierarchy point at the copies. The copies then get Awake and OnEnable.
        /// </summary>
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component) pair.Key, (Component) pair.Value, map);
            }
            var added = new List<Component>();
            foreach (Object o in map.Values)
            {
                if (o is Component && !(o is Transform)) added.Add((Component) o);
            }
            Awaken(added);
            return copy;
        }

        /// <summary>Awake for each new component, then OnEnable for those active and enabled.</summary>
        internal static void Awaken(List<Component> added)
        {
            foreach (Component c in added) Call(c, "Awake");
            foreach (Component c in added)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
            }
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = Attach(copy, c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied here, private and unserialized ones too, while
            // Unity's Instantiate copies only serialized fields; lists, arrays and other values
            // that are not UnityEngine.Object are shared by reference between original and copy,
            // not duplicated as Unity's serialization does.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    Object reference = value as Object;
                    Object mapped;
                    if (reference != null && map.TryGetValue(reference, out mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }
}
