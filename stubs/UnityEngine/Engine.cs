// Stand-in for the Unity player loop and scene manager (UnityEngine, UnityEngine.SceneManagement).
// The host (example/, tests/) registers the scene builders that the editor's scene files would be,
// and steps frames; Engine is the host's side and no Unity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by name: each creates a scene's objects and sets their fields.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        internal static int loading;
        internal static string pendingScene;
        static float fixedTime;

        /// <summary>Every live game object, in creation order.</summary>
        public static IReadOnlyList<GameObject> all => objects;

        /// <summary>
        /// One frame: a pending scene load, Start, FixedUpdate every fixedDeltaTime with trigger
        /// contacts, Update, coroutines, invokes, then the frame's destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            if (pendingScene != null) LoadScene();
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                if (b.Send("Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            for (fixedTime += deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var b in Live()) b.Send("FixedUpdate");
                Triggers();
            }
            foreach (var b in Live()) b.Send("Update");
            foreach (var c in coroutines.ToArray()) StepCoroutine(c);
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) Method(i.owner.GetType(), i.method).Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            foreach (var go in destroys.ToArray()) DestroyNow(go);
            destroys.Clear();
            Input.EndFrame();
        }

        /// <summary>Destroys every object, kept ones too, and forgets pending work: a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent is null).ToArray()) DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            contacts.Clear();
            pendingScene = null;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var go in objects.ToArray())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (b.awoken && b.enabled && !go.destroyed && go.activeInHierarchy) yield return b;
        }

        internal static void StepCoroutine((MonoBehaviour owner, IEnumerator routine) c)
        {
            if (!coroutines.Contains(c)) return;
            // A coroutine moves one step each frame whatever it yielded, so a WaitForSeconds or a
            // nested routine waits just one frame here, unlike Unity, which honours the yielded
            // instruction.
            if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>Awake once, then OnEnable if enabled, for a behaviour whose object is active.</summary>
        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.Send("Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) b.Send("OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Enable(b);
            foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToArray()) b.Send("OnDisable");
            foreach (var child in go.transform.children.Where(c => c.gameObject.activeSelf).ToArray()) Deactivate(child.gameObject);
        }

        internal static void SetPersistent(GameObject go, bool persistent)
        {
            go.persistent = persistent;
            foreach (var child in go.transform.children) SetPersistent(child.gameObject, persistent);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.parent?.children.Remove(go.transform);
            Kill(go);
        }

        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken)) b.Send("OnDestroy");
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Destroys the scene's root objects but those kept by DontDestroyOnLoad, builds the new
        /// scene with messages held back, wakes it, then raises sceneLoaded.
        /// </summary>
        static void LoadScene()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(o => o.transform.parent is null && !o.persistent).ToArray()) DestroyNow(go);
            var first = objects.Count;
            loading++;
            try { scenes[name](); }
            finally { loading--; }
            foreach (var go in objects.Skip(first).Where(o => o.transform.parent is null).ToArray()) Activate(go);
            SceneManager.Loaded(name);
        }

        /// <summary>
        /// Copies a tree: the same components, their public and [SerializeField] fields, references
        /// into the tree pointing at the copies; other fields start fresh. The copy wakes if active.
        /// </summary>
        internal static T Copy<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            var copy = Clone(source, null, map);
            loading--;
            foreach (var pair in map)
                if (pair.Key is Component c)
                    for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                            if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                                f.SetValue(pair.Value, Map(f.GetValue(c), map));
            copy.name = source.name + "(Clone)";
            Activate(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = source.tag,
                activeSelf = source.activeSelf
            };
            go.transform.parent = parent;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform))) map[c] = go.AddComponent(c.GetType());
            foreach (var child in source.transform.children) Clone(child.gameObject, go.transform, map);
            return go;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            // Arrays get their own copy, but a List or any other object outside the tree is shared
            // with the original, whereas Unity's Instantiate gives the copy its own serialized
            // lists.
            if (!(value is Array array)) return value;
            var mapped = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) mapped.SetValue(Map(array.GetValue(i), map), i);
            return mapped;
        }

        /// <summary>OnTriggerEnter2D to both objects when two active colliders, one a trigger, begin to overlap.</summary>
        static void Triggers()
        {
            // Unlike Unity, no Rigidbody2D is needed for a trigger contact, and only
            // OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
            var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
            var touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    touching.Add(key);
                    if (contacts.Contains(key)) continue;
                    foreach (var m in a.gameObject.GetComponents<MonoBehaviour>()) m.Send("OnTriggerEnter2D", b);
                    foreach (var m in b.gameObject.GetComponents<MonoBehaviour>()) m.Send("OnTriggerEnter2D", a);
                }
            contacts = touching;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The load happens at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Loaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}
