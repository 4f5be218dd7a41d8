// A plain stand-in for the Unity engine's objects (not Unity's code): scene objects, components,
// scripts and transforms, with only the members that the game calls. Host.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This gives just the name, whereas Unity's Object.ToString adds the type in parentheses
        /// after it.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Copies the whole object tree of original into the scene and wakes it.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            Host.Wake();
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // This stub copies every instance field, private ones included, whereas Unity's
            // Instantiate carries over only serialized fields, leaving private fields that lack
            // SerializeField at their defaults.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // References into the copied tree point at the copy; arrays are copied.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
                return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        /// <summary>Destroys obj at the end of the frame, or t seconds later; the earliest call wins.</summary>
        public static void Destroy(Object obj, float t = 0) => Host.ScheduleDestroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        public GameObject gameObject => this;
        internal bool activeSelf_ = true;
        internal bool inScene = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf { get => activeSelf_; internal set => activeSelf_ = value; }
        public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf_ = value;
            // No OnEnable or OnDisable is sent here on activation changes, unlike Unity, which
            // sends them to the object's enabled scripts.
            if (value)
                Host.Wake();
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Host.Wake();
            return c;
        }

        /// <summary>Calls the named method on every script of this object, if it is active.</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy)
                return;
            // A script without the named method is skipped in silence, whereas Unity's SendMessage
            // by default logs an error when no script of the object has it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                Host.Call(b, methodName);
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public new string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        /// <summary>The legacy shortcut to this object's Rigidbody.</summary>
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }

        public Quaternion rotation => parent_ == null ? localRotation : parent_.rotation * localRotation;

        internal Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);

        // A parent's scale flips and scales its children's offsets.
        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent_ == null ? q : parent_.TransformPoint(q);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * ((parent_ == null ? p : parent_.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Transform parent { get => parent_; set => SetParent(value); }

        /// <summary>Moves this object under p, keeping its world position.</summary>
        public void SetParent(Transform p)
        {
            // Only the world position is kept here: localRotation and localScale stay as they are,
            // whereas Unity's SetParent also keeps the world rotation and scale by default.
            Vector3 world = position;
            Attach(p);
            position = world;
        }

        internal void Attach(Transform p)
        {
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (p != null && !p.gameObject.inScene)
                Host.KeepOutOfScene(gameObject);
        }

        /// <summary>Moves the object by translation along its own axes.</summary>
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        /// <summary>Finds a child by name, or a descendant by a path such as "a/b"; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.gameObject.name == part)) == null)
                    return null;
            return t;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class HideInInspector : Attribute { }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
