// A stand-in for the Unity engine, written for this project: only what the scripts in src/ use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Blank placeholder art: a material is only its name, and nothing is drawn.
    /// </summary>
    public class Material : Object
    {
        public void SetColor(string name, Color value)
        {
        }
    }

    public class Renderer : Component
    {
        Material assigned;
        bool own;

        /// <summary>
        /// Reading gives this renderer's own copy of the assigned material, made on the first read.
        /// </summary>
        public Material material
        {
            get
            {
                if (assigned != null && !own)
                {
                    assigned = new Material { name = assigned.name + " (Instance)" };
                    own = true;
                }
                return assigned;
            }
            set
            {
                assigned = value;
                own = false;
            }
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Animator : Component
    {
    }

    /// <summary>
    /// Makes no sound; mute is all there is to hear.
    /// </summary>
    public class AudioSource : Component
    {
        public bool mute;

        public void Play()
        {
        }
    }

    public enum KeyCode
    {
        Q,
        W,
        E,
        R,
        Joystick1Button0,
        Joystick1Button1,
        Joystick1Button2,
        Joystick1Button3
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(Player.keys, key) >= 0;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Application
    {
        public static void Quit()
        {
            Player.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// The host's part, which the start and the tests use and the scripts never call: scenes,
    /// prefabs and the frame loop.
    /// </summary>
    public static class Player
    {
        public const float step = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;

        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour b, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        internal static readonly List<(MonoBehaviour b, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static KeyCode[] keys = new KeyCode[0];
        internal static string next;
        internal static bool loading;
        static int frames;

        public static void Scene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// An object outside the live scene: never found, updated or awoken, only cloned.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            objects.Remove(g);
            return g;
        }

        /// <summary>
        /// Destroys every live object, then builds the scene; all its objects exist before any Awake.
        /// </summary>
        public static void Load(string name)
        {
            next = null;
            foreach (GameObject g in objects.ToArray())
            {
                Remove(g);
            }
            scene = name;
            loading = true;
            scenes[name]();
            loading = false;
            Wake();
        }

        /// <summary>
        /// One frame with the given keys down.
        /// </summary>
        public static void Frame(params KeyCode[] down)
        {
            keys = down;
            frames++;
            Time.time = frames * step;
            Time.deltaTime = step;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started)
                {
                    Call(b, "Update");
                }
            }
            invokes.RemoveAll(i => !i.b);
            foreach (var i in invokes.ToArray())
            {
                if (i.due <= Time.time)
                {
                    invokes.Remove(i);
                    if (i.rate > 0)
                    {
                        invokes.Add((i.b, i.method, i.due + i.rate, i.rate));
                    }
                    Call(i.b, i.method);
                }
            }
            routines.RemoveAll(r => !r.b);
            foreach (var r in routines.ToArray())
            {
                bool more = false;
                Guard(() => more = r.routine.MoveNext());
                if (!more)
                {
                    routines.Remove(r);
                }
            }
            foreach (GameObject g in objects.ToArray())
            {
                if (g.doom <= Time.time)
                {
                    Remove(g);
                }
            }
            if (next != null)
            {
                Load(next);
            }
        }

        internal static void Wake()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.awake)
                {
                    b.awake = true;
                    Call(b, "Awake");
                }
            }
        }

        static void Remove(GameObject g)
        {
            objects.Remove(g);
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour b)
                {
                    behaviours.Remove(b);
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Guard(() => m.Invoke(b, null));
            }
        }

        /// <summary>
        /// As in the engine, a script's exception is written out and the frame goes on.
        /// </summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame; an unknown name is an error.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!Player.scenes.ContainsKey(sceneName))
            {
                throw new ArgumentException("no scene named " + sceneName);
            }
            Player.next = sceneName;
        }
    }
}
