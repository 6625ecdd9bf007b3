// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): the engine is not rebuilt here, this is the plain part the game's scripts
// run on. Messages, coroutines and invokes are driven by Engine.Frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// The copy keeps the source's name, while Unity's Instantiate adds "(Clone)" to it.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject) original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.Clone(source, map);
            return component != null ? map[component] : copy;
        }

        /// <summary>
        /// Takes effect at once, like DestroyImmediate, while Unity's Destroy waits until after the
        /// current frame's updates; here the object already compares equal to null on the very next
        /// line.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.Destroy(obj);
        }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object through a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T) FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.gameObject = this;
            components.Add(_transform);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return active && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = Engine.Attach(this, type);
            Engine.Awaken(new List<Component> { c });
            return c;
        }

        public T GetComponent<T>()
        {
            return (T) (object) GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Engine.Propagate(this, value);
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject != null ? gameObject.name : null; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Collider collider
        {
            get { return gameObject.collider; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public Component GetComponentInChildren(Type type)
        {
            Component own = gameObject.GetComponent(type);
            if (own != null) return own;
            // Children are searched whether active or not, while Unity's GetComponentInChildren by
            // default skips inactive GameObjects.
            foreach (Transform child in transform.children)
            {
                Component found = child.GetComponentInChildren(type);
                if (found != null) return found;
            }
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        internal Transform()
        {
            localScale = new Vector3(1, 1, 1);
            rotation = Quaternion.identity;
        }

        /// <summary>
        /// Position, scale and rotation are held by each transform alone, so moving or turning a
        /// parent does not move its children, unlike Unity's transform hierarchy.
        /// </summary>
        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; }

        public Quaternion rotation { get; set; }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.name == name && !c.destroyed);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, methodName);
            return new Coroutine();
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && r.name == methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
