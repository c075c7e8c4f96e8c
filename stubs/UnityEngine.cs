// Stand-in for the Unity engine (UnityEngine), which no registry here serves: not the engine, only the
// members that the mod calls, and the engine's part that runs behaviours (Engine, at the bottom): each
// new behaviour's Start once, then its Update each frame, and each coroutine resumed when its wait is
// over, on a clock that the loop advances. Game time and real time run together (no time scale here).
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

        // Nothing is destroyed here, so a reference is alive while it is not null
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, which copies a component's whole GameObject, a component's copy here
            // keeps the same GameObject and is added to no list.
            return (T)original.Clone();
        }

        // No scene is ever unloaded here: every object already persists
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only registered MonoBehaviours are searched here; Unity also finds other components,
            // such as a Transform.
            return Engine.behaviours.OfType<T>().FirstOrDefault();
        }

        internal virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Attach(Activator.CreateInstance<T>());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        // A copy with a copy of each of its components (its own Transform is new)
        internal override Object Clone()
        {
            GameObject copy = new GameObject(name);
            foreach (Component component in components.Skip(1))
            {
                copy.Attach((Component)component.Clone());
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        // The first T on its own GameObject, then on its parents
        public T GetComponentInParent<T>()
        {
            for (Transform level = transform; level != null; level = level.parent)
            {
                foreach (T found in level.gameObject.components.OfType<T>())
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            // This removes the routine whichever behaviour started it; Unity stops it only on this
            // behaviour.
            Engine.routines.RemoveAll(running => running.body == routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// In Unity this is not a WaitForSeconds; here it derives from one, so the loop waits on it the
    /// same way.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public static Color black => new Color(0f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);

        public static bool operator ==(Color left, Color right)
        {
            // Channels must match exactly here, whereas Unity's Color equality allows a tiny
            // difference.
            return left.r == right.r && left.g == right.g && left.b == right.b && left.a == right.a;
        }

        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        public override bool Equals(object other)
        {
            return other is Color color && this == color;
        }

        public override int GetHashCode()
        {
            return (r, g, b, a).GetHashCode();
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static float value => (float)generator.NextDouble();

        // The upper bound is left out, as in Unity
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + value * (maxInclusive - minInclusive);
        }
    }

    public static class Time
    {
        public static float time => Engine.now / 1000f;
    }

    public static class Application
    {
        // The game's data folder: ULTRAKILL_Data under the current directory, as in a game install
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "ULTRAKILL_Data");
    }

    // The engine's loop, as the host runs it (not a Unity API)
    public static class Engine
    {
        private const int FrameMilliseconds = 50;

        // The clock, in milliseconds since the start
        internal static long now;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();

        internal class Routine
        {
            public IEnumerator body;
            public long resumeAt;
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            toStart.Add(behaviour);
        }

        // One frame: Start for each new behaviour, Update for each, then each coroutine whose wait is over
        public static void RunFrame()
        {
            for (int i = 0; i < toStart.Count; i++)
            {
                Call(toStart[i], "Start");
            }
            toStart.Clear();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                Call(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.resumeAt <= now && routines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }

        // Advances the clock by the given seconds, a frame at each step
        public static void Run(float seconds)
        {
            long end = now + (long)Math.Round(seconds * 1000);
            while (now < end)
            {
                now = Math.Min(now + FrameMilliseconds, end);
                RunFrame();
            }
        }

        // Drops every behaviour and coroutine and sets the clock back, as a new start of the game
        public static void Reset()
        {
            now = 0;
            behaviours.Clear();
            routines.Clear();
            toStart.Clear();
        }

        internal static void StartRoutine(IEnumerator body)
        {
            Routine routine = new Routine { body = body };
            routines.Add(routine);
            Step(routine);
        }

        // Runs a coroutine to its next yield; a wait puts off its next step, anything else waits a frame
        private static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            float seconds = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f;
            routine.resumeAt = now + Math.Max(1, (long)Math.Round(seconds * 1000));
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, null);
        }
    }
}

namespace UnityEngine.Events
{
    // Only imported by the mod
    internal static class EventsNamespace
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // Only imported by the mod
    internal static class SceneManagementNamespace
    {
    }
}
