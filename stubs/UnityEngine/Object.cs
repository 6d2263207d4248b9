// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components
// and transforms, with only the members that the game calls. Messages, frames and scenes are
// driven by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;

        public string name { get; set; }

        internal virtual bool alive => !destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original);

        /// <summary>Destroys a game object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroys.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) =>
            Engine.SetPersistent((target as Component)?.gameObject ?? (GameObject)target, true);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>On an active object outside a scene load, Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && Engine.loading == 0 && activeInHierarchy) Engine.Enable(behaviour);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object's and its active descendants' components, as Unity's default.</summary>
        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf)
                .SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var wasActive = activeInHierarchy;
            activeSelf = value;
            if (Engine.loading > 0 || wasActive == activeInHierarchy) return;
            if (value) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>
    /// Positions and scales compose down the hierarchy; rotation is kept but turns no children.
    /// </summary>
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Reparenting keeps the world position, and moves the object into the parent's scene.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = world;
                if (value is object) Engine.SetPersistent(gameObject, value.gameObject.persistent);
            }
        }

        public Transform root => _parent is null ? this : _parent.root;

        internal Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent is null) { localPosition = value; return; }
                var offset = value - _parent.position;
                var scale = _parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            var turn = System.Numerics.Quaternion.CreateFromAxisAngle(new System.Numerics.Vector3(axis.x, axis.y, axis.z), angle * Mathf.Deg2Rad);
            var q = new System.Numerics.Quaternion(rotation.x, rotation.y, rotation.z, rotation.w) * turn;
            rotation = new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
        }
    }

    /// <summary>A UI transform: the host sets its rect, as a layout would; anchoredPosition is its local position.</summary>
    public class RectTransform : Transform
    {
        public Rect rect;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        /// <summary>Turning it on or off calls OnEnable or OnDisable on an awake, active behaviour.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield now; each later step waits a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.coroutines.Add((this, routine));
            Engine.StepCoroutine((this, routine));
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        /// <summary>Calls the message by name, private and inherited ones too, if the class has it.</summary>
        internal object Send(string message, params object[] args) =>
            Engine.Method(GetType(), message)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public sealed class Coroutine { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
