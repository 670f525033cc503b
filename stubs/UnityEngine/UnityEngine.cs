// Stand-in for the Unity engine: only the members that src/ and example/ call, and a player loop
// that runs the scripts on the scenes that the host registers, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Lifecycle methods, Invoke and SendMessage targets are found by name, private ones too.
        internal bool Call(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            return m != null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public void Invoke(string methodName, float time) => PlayerLoop.After(time, () => Call(methodName));
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Step(routine);
    }

    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        public bool activeSelf = true;
        internal bool live;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.objects.Add(this);
        }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Deactivating calls no OnDisable in this stub, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            PlayerLoop.Refresh();
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Unlike Unity, which runs Awake and OnEnable at once when the object is active, this stub
        /// only adds the component; those calls come only when the object next turns active in the
        /// hierarchy.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// When no script has the method this stub throws MissingMethodException, while Unity only
        /// logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!components.OfType<MonoBehaviour>().ToList().Aggregate(false, (found, b) => b.Call(methodName, value) | found))
                throw new MissingMethodException(name + " has no " + methodName);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position;
        /// <summary>
        /// Always (0, 0, 1) in this stub, whatever the rotation, unlike Unity's rotated forward.
        /// </summary>
        public Vector3 forward => new Vector3(0, 0, 1);
        public void Translate(Vector3 translation) => position += translation;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory for this process only and each set is logged, unlike Unity,
        /// which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Debug.Log("PlayerPrefs " + key + " = " + value);
        }
    }

    public class Animator : Behaviour { }
    public class Collider : Component { }
    public enum KeyCode { Escape }
    public record WaitForSeconds(float seconds);

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// Prints the clip's name instead of playing sound.
        /// </summary>
        public void Play() => Debug.Log("play " + clip.name);
    }

    public static class Application
    {
        public static string identifier;
        /// <summary>
        /// Prints the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("open URL " + url);
    }

    /// <summary>
    /// The host's part of the engine: frames of a fixed time. Each frame runs Start (once) and Update on
    /// every enabled behaviour of an active object, then the Invokes and coroutines due in scaled time,
    /// then a scene load asked for with SceneManager.LoadScene.
    /// </summary>
    public static class PlayerLoop
    {
        public const double frameTime = 0.02;
        public static readonly List<GameObject> objects = new();
        static readonly List<(double due, Action run)> tasks = new();
        static double clock;
        static bool building;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
        }
        public static void Frame()
        {
            Time.frameCount++;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in live) b.Call("Update");
            clock += frameTime * Time.timeScale;
            foreach (var task in tasks.Where(t => t.due <= clock + 1e-9).ToList())
            {
                tasks.Remove(task);
                task.run();
            }
            if (SceneManager.pending >= 0) Load(SceneManager.pending);
        }
        static void Load(int index)
        {
            SceneManager.pending = -1;
            var (name, build) = SceneManager.scenes[index];
            objects.Clear();
            tasks.Clear();
            SceneManager.active = new Scene { name = name, buildIndex = index };
            Debug.Log("scene " + index + " loaded: " + name);
            building = true;
            build();
            building = false;
            Refresh();
        }
        // Awake (the first time) and OnEnable for each object that has become active in the hierarchy.
        internal static void Refresh()
        {
            if (building) return;
            foreach (var o in objects.ToList())
            {
                bool was = o.live;
                o.live = o.activeInHierarchy;
                if (!o.live || was) continue;
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awake)
                    {
                        b.awake = true;
                        b.Call("Awake");
                    }
                    b.Call("OnEnable");
                }
            }
        }
        internal static void After(double seconds, Action run) => tasks.Add((clock + seconds, run));
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext()) After(routine.Current is WaitForSeconds w ? w.seconds : 0, () => Step(routine));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The build list, registered by the host: a name and a builder for each index.
        public static readonly List<(string name, Action build)> scenes = new();
        internal static Scene active;
        internal static int pending = -1;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
