// Stand-in for the Unity engine's core (UnityEngine): objects, components, the messages the engine
// sends by reflection, and one entry that runs a frame. Unity can't run here; this runs the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        // As Unity's, the object goes at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) GameObject.Activate(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent ? original.name : original.name + "(Clone)") { active = original.active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // This is a shallow copy: a field that points at an object inside the original
                // still points there in the clone, whereas Unity's Instantiate redirects such
                // references to the matching copies.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Behaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.loading && activeInHierarchy && component is Behaviour behaviour) behaviour.Activate(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Active objects only, self first, as Unity's.
        public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0] :
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!Engine.loading && was != activeInHierarchy) Activate(this, value);
        }

        internal static void Activate(GameObject obj, bool on)
        {
            foreach (Behaviour behaviour in obj.components.OfType<Behaviour>().ToList()) behaviour.Activate(on);
            foreach (Transform child in obj.transform.children.ToList())
                if (child.gameObject.active) Activate(child.gameObject, on);
        }

        /// <summary>
        /// Only an exact name matches here, while Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            // A component without the method is passed over in silence here, while Unity's
            // SendMessage by default logs an error when no component receives it.
            foreach (Component component in gameObject.components.ToList()) Engine.Send(component, methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Activate(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (isEnabled) Engine.Send(this, on ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // In game time; it fires even if the object is switched off meanwhile, as Unity's does.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        // No coroutines run in this stand-in, so there are none to stop.
        public void StopAllCoroutines() { }
    }

    /// <summary>
    /// The engine's player loop, which Unity keeps to itself: the program that plays the engine's
    /// part calls Frame, and sends contacts from <see cref="contacts"/>, after each physics step.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string sceneToLoad;
        internal static bool loading;
        public static Action contacts;

        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Behaviour[] running = Object.FindObjectsOfType<Behaviour>();
            foreach (Behaviour behaviour in running.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate and the physics step run once per frame here, with the frame's own delta
            // time, where Unity runs them on a fixed step, zero or more times a frame.
            Call(running, "FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Step(deltaTime);
            contacts?.Invoke();
            Call(running, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.target) Send(due.target, due.method);
            }
            foreach (GameObject obj in destroyed.ToList())
            {
                if (obj.activeInHierarchy) GameObject.Activate(obj, false);
                obj.transform.parent?.children.Remove(obj.transform);
                // No OnDestroy is sent here, unlike Unity, which sends it to the scripts of a
                // destroyed object.
                Drop(obj);
            }
            destroyed.Clear();
            if (sceneToLoad != null) Load();
        }

        static void Call(Behaviour[] running, string message)
        {
            foreach (Behaviour behaviour in running)
                if (behaviour.started && Live(behaviour)) Send(behaviour, message);
        }

        // Still there, enabled and active when its turn comes: an earlier message may have changed that.
        static bool Live(Behaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Drop(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            objects.Remove(obj);
            obj.transform.children.ForEach(c => Drop(c.gameObject));
        }

        // The scene is built with no messages sent, then woken as a loaded scene is.
        static void Load()
        {
            // The old scene's objects go without any OnDisable or OnDestroy, which Unity sends
            // when a scene unloads.
            objects.ToList().ForEach(Drop);
            invokes.Clear();
            string scene = sceneToLoad;
            sceneToLoad = null;
            loading = true;
            // A name that was never registered throws KeyNotFoundException here, where Unity logs
            // an error and loads nothing.
            SceneManagement.SceneManager.scenes[scene]();
            loading = false;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.active).ToList()) GameObject.Activate(root, true);
        }

        internal static void Send(Component target, string message, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        // The upper bound is excluded; equal bounds give min.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    // Opens and quits nothing here: it records what was asked.
    public static class Application
    {
        public static string openedURL;
        public static bool quitRequested;
        public static void OpenURL(string url) => openedURL = url;
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The engine's build settings: the scenes that the program registers, by name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // After the frame, the scene is cleared and the named one built.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
