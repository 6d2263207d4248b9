// Stand-in for the rest of the Unity engine (UnityEngine) that the game calls: time, input, camera,
// screen, log, application, PlayerPrefs, JsonUtility, 2D colliders, and plain components for text,
// particles, audio and art, which draw and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed in this stub, whereas Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    /// <summary>Mouse button 0 and its position in screen pixels, set by the host.</summary>
    public static class Input
    {
        static bool down, up, held;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// The button argument is ignored, so every button reads as button 0, unlike Unity, which
        /// tracks each button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetMouseButton(int button) => held;

        public static void Press(float x, float y)
        {
            Move(x, y);
            down = held = true;
        }

        public static void Move(float x, float y) => mousePosition = new Vector3(x, y);

        public static void Release()
        {
            up = true;
            held = false;
        }

        internal static void EndFrame() => down = up = false;
    }

    public static class Screen
    {
        /// <summary>
        /// Unlike Unity, which reports the real display or window size, the screen here is always
        /// 540 by 960 pixels.
        /// </summary>
        public static int width => 540;
        public static int height => 960;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Orthographic: the screen's height spans twice orthographicSize, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored here, unlike Unity, which maps through the camera's
            // full transform.
            float unit = 2f * orthographicSize / Screen.height;
            var centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unit, centre.y + (position.y - Screen.height / 2f) * unit, centre.z + position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The application's bundle identifier, as the player settings give it.</summary>
        public static string identifier => "com.example.arcade";

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Kept in memory; the host may keep them in a file.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            // Each set rewrites the file at once, whereas Unity writes preferences to disk on
            // PlayerPrefs.Save or when the application quits.
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>Public fields only; objects are read back without running their constructors.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });

        public static T FromJson<T>(string json) => (T)Read(typeof(T), JsonDocument.Parse(json).RootElement);

        static object Read(Type type, JsonElement json)
        {
            if (type.IsPrimitive || type == typeof(string)) return json.Deserialize(type);
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in json.EnumerateArray()) list.Add(Read(type.GetGenericArguments()[0], item));
                return list;
            }
            var obj = RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in type.GetFields())
                if (json.TryGetProperty(f.Name, out var value)) f.SetValue(obj, Read(f.FieldType, value));
            return obj;
        }
    }

    /// <summary>Box and circle extents scale with the transform; overlaps are tested in x and y.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 halfSize => Vector2.zero;
        internal virtual float reach => 0f;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = other.transform.position - transform.position, h = halfSize + other.halfSize;
            var closest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            float r = reach + other.reach;
            return (d - closest).sqrMagnitude <= r * r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box stays aligned with the axes whatever the transform's rotation, unlike Unity's
        /// BoxCollider2D, which turns with it.
        /// </summary>
        internal override Vector2 halfSize => new Vector2(size.x * transform.lossyScale.x / 2f, size.y * transform.lossyScale.y / 2f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float reach => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    /// <summary>Alive for its duration after Play.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float playedAt = float.NegativeInfinity;

        public void Play() => playedAt = Time.time;

        /// <summary>
        /// Unlike Unity, which checks for live particles and looping, this only tests whether the
        /// duration has passed since Play.
        /// </summary>
        public bool IsAlive() => Time.time - playedAt < duration;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip.name);
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads a PNG's size from its header; anything else fails. Nothing is decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity decodes PNG and JPG data into pixels; this stub accepts only PNG and reads
            // just the width and height from its header.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }
}
