// Stand-in for the Unity engine's object model and player loop: game objects with components, and
// frames on simulated time that call the scripts' Awake, Start and Update and resume their coroutines.
// The host (the example, the tests) builds the scene, then drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        // There is one scene and it is never unloaded, so every object is kept already.
        public static void DontDestroyOnLoad(Object target) { }

        public static void DestroyImmediate(Object target)
        {
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                foreach (Component component in gameObject.components) component.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 eulerAngles;

        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal readonly MonoBehaviour owner;
        internal bool done;
        internal int resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal object waitingFor => routine.Current;

        internal void Step()
        {
            if (done || !routine.MoveNext())
            {
                done = true;
                return;
            }
            // Resumed in a later frame: the next one, or the first that is wait.seconds away.
            resumeAt = Engine.frame + Math.Max(1, routine.Current is WaitForSeconds wait ? (int)Math.Round(wait.seconds * Engine.FramesPerSecond) : 1);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>The host's side of the engine: launching the scene, frames, time and the player's input.</summary>
    public static class Engine
    {
        public const int FramesPerSecond = 60;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static double time => (double)frame / FramesPerSecond;

        public static bool quit { get; private set; }

        /// <summary>
        /// Starts the game anew: the last scene's objects are destroyed, time starts at zero and
        /// PlayerPrefs are read from prefsFile (a fresh install where it is null or missing).
        /// </summary>
        public static void Launch(string prefsFile)
        {
            foreach (MonoBehaviour behaviour in behaviours) Object.DestroyImmediate(behaviour.gameObject);
            behaviours.Clear();
            coroutines.Clear();
            frame = 0;
            quit = false;
            PlayerPrefs.Load(prefsFile);
        }

        /// <summary>One frame: Awake and Start where not yet called, Update, then the coroutines that are due.</summary>
        public static void Frame()
        {
            if (quit) return;
            frame++;
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started).ToList()) Call(behaviour, "Update");
            Resume(c => !(c.waitingFor is WaitForEndOfFrame) && c.resumeAt <= frame);
            Resume(c => c.waitingFor is WaitForEndOfFrame);
            Input.Clear();
        }

        /// <summary>Lets simulated time pass, frame by frame, until the game quits.</summary>
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * FramesPerSecond); i++) Frame();
        }

        /// <summary>The phone's back key, pressed for one frame.</summary>
        public static void Back()
        {
            Input.backKey = true;
            Frame();
        }

        /// <summary>The pointer at position for one frame, going down or coming up.</summary>
        public static void Touch(Vector3 position, bool down)
        {
            Input.mousePosition = position;
            Input.mouseDown = down;
            Input.mouseUp = !down;
            Frame();
        }

        /// <summary>The game closes: the loop ends and PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            quit = true;
            PlayerPrefs.Save();
        }

        static IEnumerable<MonoBehaviour> Live() => behaviours.Where(b => !b.destroyed);

        static object Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);

        static void Resume(Func<Coroutine, bool> due)
        {
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (Coroutine coroutine in coroutines.Where(due).ToList()) coroutine.Step();
        }
    }
}
