// Stand-in for the Unity engine, not Unity itself: only the members that the ad scripts and the
// example call, with Unity's lifecycle for them, and Engine.Frame for the host to run a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public string name { get; set; }

        // As in Unity, a destroyed object is false and equals null.
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
        internal virtual void Kill() => dead = true;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        bool awoken, live, started;
        readonly List<(IEnumerator routine, int since)> routines = new();

        public static void print(object message) => Debug.Log(message);

        // Runs the routine up to its first yield; Engine.Frame resumes it after Update.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((routine, Engine.frame));
        }

        void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        // Awake once the object is first active in the hierarchy, OnDisable when it stops being so.
        internal void Refresh()
        {
            bool on = !dead && gameObject.activeInHierarchy;
            if (on && !awoken) { awoken = true; Send("Awake"); }
            if (live && !on) { routines.Clear(); Send("OnDisable"); }
            live = on;
        }

        internal void Tick()
        {
            if (!live) return;
            if (!started) { started = true; Send("Start"); }
            Send("Update");
        }

        // A null yield waits a frame, WaitForSeconds and WaitUntil until they are done.
        internal void Resume()
        {
            foreach (var (routine, since) in routines.ToList())
                if (since < Engine.frame && (!(routine.Current is IWait wait) || wait.Done()) && !routine.MoveNext())
                    routines.Remove((routine, since));
        }

        internal override void Kill()
        {
            dead = true;
            Refresh();
            if (awoken) Send("OnDestroy");
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        // A RectTransform takes the place of the Transform, as in Unity.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t) { components.Remove(transform); transform = t; }
            components.Add(component);
            (component as MonoBehaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().OfType<T>().FirstOrDefault();
        IEnumerable<Component> Tree() => components.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        internal void Refresh()
        {
            foreach (var behaviour in Tree().OfType<MonoBehaviour>().ToList()) behaviour.Refresh();
        }

        internal override void Kill()
        {
            foreach (var child in transform.children.ToList()) child.gameObject.Kill();
            foreach (var component in components) component.Kill();
            dead = true;
            Engine.objects.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            gameObject.Refresh();
        }
    }

    public class RectTransform : Transform { }
    public class CanvasRenderer : Component { }
    public class BoxCollider : Component { }
    public class Camera : Component { }

    // A blank placeholder, known by its name.
    public class Texture2D : Object { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Set by the host.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    interface IWait { bool Done(); }

    public class WaitForSeconds : IWait
    {
        float left;
        public WaitForSeconds(float seconds) { left = seconds; }
        bool IWait.Done() => (left -= Time.deltaTime) <= 0;
    }

    public class WaitUntil : IWait
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        bool IWait.Done() => predicate();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type type) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    // The host's side of the engine: it runs frames, and the ad stand-ins hand results to a later one.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> doomed = new();
        static readonly List<(float due, Action action)> later = new();
        internal static int frame;
        static float time;

        // Runs the action in a frame after this one, once delay seconds have passed.
        internal static void Later(Action action, float delay = 0) => later.Add((time + delay, action));

        public static void Frame(float deltaTime)
        {
            Flush();
            frame++;
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (var item in later.ToList())
                if (item.due <= time && later.Remove(item)) item.action();
            foreach (var behaviour in Behaviours()) behaviour.Tick();
            foreach (var behaviour in Behaviours()) behaviour.Resume();
            Flush();
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void Flush()
        {
            foreach (var obj in doomed.ToList()) if (obj) obj.Kill();
            doomed.Clear();
        }

        // Destroys the root objects, all of them or those not kept by DontDestroyOnLoad.
        internal static void Unload(bool all)
        {
            foreach (var o in objects.ToList()) if (o && o.transform.parent == null && (all || !o.kept)) o.Kill();
        }

        // A clean scene for the next run: no objects, no pending results, scene 0, online.
        public static void Reset()
        {
            Unload(true);
            later.Clear();
            doomed.Clear();
            frame = 0;
            time = 0;
            SceneManagement.SceneManager.index = 0;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class RawImage : Component { public Texture2D texture; }
    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        internal static int index;
        public static Scene GetActiveScene() => new Scene { buildIndex = index };

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload(false);
            index = sceneBuildIndex;
        }
    }
}
