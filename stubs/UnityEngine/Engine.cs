// Stand-in for the Unity engine's own frame loop, for the host that plays the engine's part; this
// class is not Unity API. It holds the scene list, the input held this frame, the loaded scene's
// scripts and their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene name → code that creates that scene's objects and wires their fields.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static string Scene { get; private set; }
        public static bool QuitRequested { get; set; }
        internal static string PendingScene;

        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static double clock;
        static long frame;

        class Routine
        {
            public IEnumerator body;
            public double dueClock;
            public long dueFrame;
        }

        /// <summary>Drops the current scene, builds the named one, then calls Awake on its scripts.</summary>
        public static void Load(string name)
        {
            scripts.Clear();
            routines.Clear();
            PendingScene = null;
            Scene = name;
            Scenes[name]();
            foreach (var script in scripts.ToArray())
            {
                Call(script, "Awake");
            }
        }

        /// <summary>One frame of the given seconds: Update on each script, then the coroutines that
        /// are due, then a scene load asked for during the frame.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            frame++;
            foreach (var script in scripts.ToArray())
            {
                Call(script, "Update");
            }
            foreach (var routine in routines.ToArray())
            {
                // A small allowance keeps float frame lengths from missing a wait by a rounding error.
                if (frame >= routine.dueFrame && clock + 1e-5 >= routine.dueClock)
                {
                    Resume(routine);
                }
            }
            if (PendingScene != null)
            {
                Load(PendingScene);
            }
        }

        internal static void Add(MonoBehaviour script) => scripts.Add(script);

        internal static void Start(IEnumerator body)
        {
            var routine = new Routine { body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
            }
            else if (routine.body.Current is WaitForSeconds wait)
            {
                routine.dueFrame = frame;
                routine.dueClock = clock + wait.seconds;
            }
            else
            {
                routine.dueFrame = frame + 1;
                routine.dueClock = clock;
            }
        }

        /// <summary>Calls the script's own method of that name, private too, if it has one.</summary>
        internal static object Call(MonoBehaviour script, string methodName)
        {
            return script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }
}
