// Stand-in for the game engine's script API (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the scripts call, plus a scene (Engine.objects) and a frame loop (Engine.RunFrame) so that example/
// can play the engine's part. It draws, plays and loads nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();

        /// <summary>One frame: Awake and Start on a behaviour's first frame, bodies moved by their velocity, Update,
        /// due coroutines, LateUpdate.</summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            var waiting = routines.ToArray();
            var live = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            var fresh = live.Where(b => !b.started).ToArray();
            foreach (var b in fresh) b.Send("Awake");
            foreach (var b in fresh) { b.started = true; b.Send("Start"); }
            // Bodies move by their velocity alone, with no gravity, drag or collisions. Unity's
            // Rigidbody falls under gravity by default.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
            foreach (var b in live) b.Send("Update");
            foreach (var r in waiting)
                if ((r.wait -= Time.deltaTime) <= 0 && routines.Remove(r)) r.Step();
            foreach (var b in live) b.Send("LateUpdate");
        }
    }

    internal class Routine
    {
        public IEnumerator steps;
        public float wait;

        public void Step()
        {
            if (!steps.MoveNext()) return;
            wait = (steps.Current as WaitForSeconds)?.seconds ?? 0;
            Engine.routines.Add(this);
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            return copy;
        }

        /// <summary>The engine promises no order: this stand-in gives the newest object first.</summary>
        public static T[] FindObjectsOfType<T>() => Engine.objects.AsEnumerable().Reverse().SelectMany(o => o.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Removal is immediate, and only a GameObject argument has any effect. Unity destroys at
        /// the end of the frame and also removes a component passed alone.
        /// </summary>
        public static void Destroy(Object obj) { Engine.objects.Remove(obj as GameObject); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes. Unity also calls OnEnable or OnDisable on the object's
        /// behaviours, which this stub never sends.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { new Routine { steps = routine }.Step(); }

        public static void print(object message) { Debug.Log(message); }

        internal void Send(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform parent;

        public Vector3 forward
        {
            get
            {
                double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles += new Vector3(xAngle, yAngle, zAngle); }

        public void SetParent(Transform parent) { this.parent = parent; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error, where RaceTests reads them, rather than to Unity's
        /// console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static int loadedLevel;
        public static string openedURL;

        /// <summary>Ends the current scene's objects; the caller builds the next scene.</summary>
        public static void LoadLevel(int index)
        {
            Engine.objects.Clear();
            Engine.routines.Clear();
            loadedLevel = index;
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Debug.Log("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, float> values = new Dictionary<string, float>();

        public static float GetFloat(string key) => values.GetValueOrDefault(key);

        public static void SetFloat(string key, float value) { values[key] = value; }
    }

    public class Camera : Component
    {
        public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();

        public void CrossFade(string animation) { playing = animation; }

        public bool IsPlaying(string name) => playing == name;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class CharacterController : Component { }

    public class Collider : Component { }

    public class Material : Object { }

    public class Sprite : Object { }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
