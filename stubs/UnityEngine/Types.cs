// Stand-in for the Unity engine's value types, services and state-only components (rendering,
// physics bodies and colliders, input, time, resources). Only what the game and the host example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f;
        public static float time => (float)Engine.now;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, settable sizes here, unlike Unity, where they report the actual screen
        /// or window and are read-only.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool down, wasDown, touch;
        static Vector3 pointer, last;

        // While a touch is given, the mouse follows it, as the engine's touch-to-mouse emulation does.
        public static Vector3 mousePosition => pointer;
        public static int touchCount => touch && (down || wasDown) ? 1 : 0;
        /// <summary>
        /// The button number is ignored, so every button reads as the one pointer, unlike Unity,
        /// which tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => down;
        public static bool GetMouseButtonDown(int button) => down && !wasDown;
        public static bool GetMouseButtonUp(int button) => !down && wasDown;

        /// <summary>
        /// Only the phase is set and the index is ignored, unlike Unity, whose Touch also carries
        /// position and finger data.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch
        {
            phase = !down ? TouchPhase.Ended : !wasDown ? TouchPhase.Began : pointer.x != last.x || pointer.y != last.y ? TouchPhase.Moved : TouchPhase.Stationary
        };

        /// <summary>Host-only: the pointer's screen position and whether it is pressed, as the mouse or as one touch.</summary>
        public static void SetPointer(Vector2 position, bool pressed, bool asTouch = false)
        {
            pointer = position;
            down = pressed;
            touch = asTouch;
        }

        internal static void EndFrame()
        {
            wasDown = down;
            last = pointer;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object { }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // Text files come from Assets/Resources beside the build output; sprites are blank placeholders.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
            // Any path gives a sprite here, even one with no file behind it, where Unity returns
            // null.
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = path } as T;
            string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }

        /// <summary>Host-only: takes the object out of the scene as a never-active prefab found under path.</summary>
        public static GameObject Add(string path, GameObject prefab)
        {
            Engine.Tree(prefab).ToList().ForEach(g => Engine.objects.Remove(g));
            prefab.prefab = true;
            return prefabs[path] = prefab;
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        Material ownMaterial;
        public Material material => ownMaterial ?? (ownMaterial = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        // A placeholder sprite is one unit square.
        public Bounds bounds => new Bounds { size = sprite ? transform.localScale : Vector3.zero };
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 world)
        {
            // The camera's orthographic size is taken to span the screen height with no rotation,
            // and a null camera throws here, where Unity returns the point's x and y unchanged.
            float pixels = Screen.height / (2 * camera.orthographicSize);
            Vector3 offset = world - camera.transform.position;
            return new Vector2(offset.x * pixels + Screen.width / 2f, offset.y * pixels + Screen.height / 2f);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        internal Vector2? target;
        public Vector2 position => transform.position;
        // Takes effect at the next physics step.
        public void MovePosition(Vector2 position) => target = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Half => Vector2.zero;

        internal bool Overlaps(Vector2 at, Collider2D other)
        {
            Vector2 d = at - (Vector2)other.transform.position;
            // Colliders that only touch, to within rounding, don't overlap.
            Vector2 reach = Half + other.Half - new Vector2(1e-4f, 1e-4f);
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Half => new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y) * 0.5f;
    }

    // Treated as its bounding square.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Each axis takes its own scale here, unlike Unity, which scales a circle's radius by the
        /// larger of the x and y scales.
        /// </summary>
        internal override Vector2 Half => new Vector2(radius * transform.localScale.x, radius * transform.localScale.y);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        // There is no UI hit-testing.
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host-only: clears the objects, builds the new scene, then runs its Awake messages, as at a fresh start.</summary>
        public static void LoadScene(Action build) => Engine.Load(build);
    }
}
