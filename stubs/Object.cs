// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// transforms, behaviours and coroutines. No engine can be had here; frameLoop runs them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene; a destroyed object compares equal to null and tests false.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => frameLoop.doomed.Add(obj);

        /// <summary>
        /// A live copy: same name, tag and transform values, each component copied member by member.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name, false) { tag = original.tag };
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component clone = c.copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is Transform t) copy.transform = t;
            }
            frameLoop.objects.Add(copy);
            foreach (Component c in copy.components) frameLoop.awake(c);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        /// <summary>
        /// A live object is in the scene; a prefab is not.
        /// </summary>
        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (live) frameLoop.objects.Add(this);
        }

        internal bool live => frameLoop.objects.Contains(this);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is RectTransform rect)
            {
                Transform old = transform;
                rect.localPosition = old.localPosition;
                rect.localRotation = old.localRotation;
                rect.localScale = old.localScale;
                rect.parent = old.parent;
                rect.children.AddRange(old.children);
                foreach (Transform child in rect.children) child.parent = rect;
                if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = rect;
                components[components.IndexOf(old)] = rect;
                transform = rect;
                return component;
            }
            components.Add(component);
            if (live) frameLoop.awake(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return null;
        }

        public static GameObject Find(string name) => frameLoop.objects.Find(o => o.name == name);
        public static GameObject FindWithTag(string tag) => frameLoop.objects.Find(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>
        /// A member-by-member copy for Instantiate; references to other objects stay as they are.
        /// </summary>
        internal virtual Component copy() => (Component)MemberwiseClone();
    }

    /// <summary>
    /// Position, rotation and scale. World position is the parent's world position plus
    /// localPosition; a parent's rotation and scale are not applied, so rotation is localRotation.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 eulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        /// <summary>
        /// Keeps the world position, as the engine does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        internal Transform root => parent == null ? this : parent.root;

        internal override Component copy()
        {
            Transform clone = (Transform)base.copy();
            clone.parent = null;
            clone.children = new List<Transform>();
            return clone;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// A script. Its messages (Awake, Start, Update, OnParticleCollision) are found by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            frameLoop.coroutines.Add(coroutine);
            frameLoop.advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) coroutine.done = true;
        }

        internal override Component copy()
        {
            MonoBehaviour clone = (MonoBehaviour)base.copy();
            clone.started = false;
            return clone;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal double until;
        internal bool endOfFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
