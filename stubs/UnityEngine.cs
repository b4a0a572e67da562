// Stand-in for the Unity engine: a plain, headless stand-in holding only the members that src/ and the other
// stubs call, plus the few a host needs (the level builders, Application.Frame, the screen size, the platform and the
// keys held). Nothing is drawn or heard: positions, sprites, textures and sounds are plain stored values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unlike Unity, the rotation argument is ignored here, and the copy keeps the original's
        /// angles.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        // A new, independent copy: every reference inside it to a part of the original points at the copy's own part.
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((GameObject)original).Clone(map);
            copy.name = original.name + "(Clone)";
            var parts = map.Values.OfType<Component>().ToList();
            foreach (var part in parts)
                for (var type = part.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(part) is Object old && map.TryGetValue(old, out var mine))
                            field.SetValue(part, mine);
            foreach (var behaviour in parts.OfType<MonoBehaviour>())
                behaviour.Call("Awake");
            return copy;
        }

        /// <summary>
        /// Unity also destroys components, but here the cast accepts only a GameObject and throws
        /// when the timer falls due. Removal only takes the object and its children out of the
        /// list.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Application.timers.Add((Time.time + t, () => Application.Remove((GameObject)obj)));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Application.objects.Add(this);
        }

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            Application.objects.Add(copy);
            copy.components = components.Select(part => part.CopyTo(copy, map)).ToList();
            copy.transform.children = transform.children.Select(child => child.gameObject.Clone(map).transform).ToList();
            return copy;
        }

        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T { gameObject = this };
            components.Add(part);
            return part;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// A name that no script has is skipped silently, whereas Unity by default logs an error
        /// for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();

        internal Component CopyTo(GameObject owner, Dictionary<Object, Object> map)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            map[this] = copy;
            return copy;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Calls a method of this script by name, private ones too, as the engine's messages do.
        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }

        public void StartCoroutine(IEnumerator routine) { Application.Step(routine); }

        public void Invoke(string methodName, float time)
        {
            Application.timers.Add((Time.time + time, () => Call(methodName)));
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Unlike Unity, position is a stored value with no tie to the parent, so moving or scaling
        /// a parent leaves its children's position and scale as they were.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            eulerAngles = new Vector3(eulerAngles.x + axis.x * angle, eulerAngles.y + axis.y * angle, eulerAngles.z + axis.z * angle);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Renderer : Component
    {
        Material ownMaterial;
        public Material material => ownMaterial ??= new Material();
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    public class Texture2D : Object { }

    public class Camera : Component
    {
        public static Camera main;
        public float orthographicSize;
        /// <summary>
        /// Camera.main here is the camera constructed last, not, as in Unity, the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public Camera() { main = this; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, even for a clip that does not loop; in Unity
        /// it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Screen
    {
        public static int width = 640, height = 960;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);
    }

    public static class Resources
    {
        // Prefabs the host built before its first level, so they stand in no scene.
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab))
                return prefab;
            // Instead of the build's Resources folders, a texture exists only if a png of that
            // path lies in a Resources folder beside the program. It comes back as an empty
            // Texture2D named after the file.
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = Path.GetFileName(path) } : null;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static bool isPlaying = true;
        public static int loadedLevel { get; private set; }
        // The host's builders, by level: each makes a level's objects and sets their public fields.
        public static readonly List<Action> levels = new List<Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
        static readonly List<(IEnumerator routine, float due, int frame)> routines = new List<(IEnumerator, float, int)>();
        static int? levelToLoad;
        static int frameCount;

        public static void LoadLevel(int index) { levelToLoad = index; }
        public static void Quit() { isPlaying = false; }

        internal static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                Remove(child.gameObject);
        }

        // Runs a coroutine to its next yield, and keeps it until what it yielded for has come.
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), frameCount));
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // One frame: game time moves on, Start then Update for active scripts, keys held are noted, then coroutines,
        // Invoke and Destroy that fall due; a level asked for loads at the end.
        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
                b.Call("Update");
            Input.heldLastFrame.Clear();
            Input.heldLastFrame.UnionWith(Input.held);
            foreach (var r in routines.Where(r => r.due <= Time.time && r.frame < frameCount).ToList())
            {
                routines.Remove(r);
                Step(r.routine);
            }
            foreach (var t in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                t.action();
            }
            if (levelToLoad is int level)
            {
                levelToLoad = null;
                objects.Clear();
                timers.Clear();
                routines.Clear();
                loadedLevel = level;
                levels[level]();
                foreach (var b in Behaviours())
                    b.Call("Awake");
            }
        }
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Playing movie " + path);
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
