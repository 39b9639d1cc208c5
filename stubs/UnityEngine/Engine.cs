// Stand-in for the Unity engine (not Unity's code): the frame loop, scene loading, time, input and cursor.
// Engine is the host's side of it, which Unity does not have: the host names the scenes, builds the one
// asked for, and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;

        // The scenes in build order, as Application.LoadLevel counts them, and the host's builder.
        public static string[] Scenes = { };
        public static Action<string> SceneBuilder = _ => { };
        // One line for each sound played or stopped, object instantiated, animator state entered and scene loaded.
        public static Action<string> Log = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int frame;
        internal static string pending;

        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; }

        // A new run: everything is emptied, even what DontDestroyOnLoad kept, and the scene is built.
        public static void Begin(string scene)
        {
            frame = 0;
            Input.Set(0, 0);
            Input.EndFrame();
            Cursor.visible = true;
            Load(scene, true);
        }

        public static void Frame()
        {
            frame++;
            foreach (var b in All<MonoBehaviour>().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in All<MonoBehaviour>()) Call(b, "FixedUpdate");
            Physics.Simulate();
            foreach (var b in All<MonoBehaviour>()) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (Time.time + 1e-4f >= r.wake) { routines.Remove(r); Resume(r); }
            foreach (var a in All<Animator>()) a.Tick();
            Input.EndFrame();
            objects.RemoveAll(g => !g);
            if (pending != null) Load(pending, false);
        }

        static void Load(string scene, bool fresh)
        {
            pending = null;
            foreach (var g in objects.Where(g => fresh || !g.persistent).ToArray()) Object.Destroy(g);
            objects.RemoveAll(g => !g);
            routines.RemoveAll(r => !r.owner);
            Application.loadedLevelName = scene;
            Application.loadedLevel = Array.IndexOf(Scenes, scene);
            Log($"load scene {scene}");
            SceneBuilder(scene);
        }

        internal static T[] All<T>() => objects.Where(g => g).SelectMany(g => g.components).OfType<T>().ToArray();

        // Messages are found by name, public or private, as Unity does; a missing one is skipped.
        internal static object Call(Component c, string method, object arg = null)
        {
            var m = c is MonoBehaviour && c ? c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static void Resume(Routine r)
        {
            if (!r.owner || !r.body.MoveNext()) return;
            r.wake = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 1e-3f);
            routines.Add(r);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float time => Engine.frame * Engine.Step;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        // The scene is emptied and built anew at the end of the frame.
        public static void LoadLevel(string name) => Engine.pending = name;
        public static void LoadLevel(int index) => Engine.pending = Engine.Scenes[index];
    }

    public static class Input
    {
        static float horizontal, vertical;
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();

        // The host: the axes and the buttons held for the frames to come.
        public static void Set(float horizontal, float vertical, params string[] buttons)
        {
            Input.horizontal = horizontal;
            Input.vertical = vertical;
            held = new HashSet<string>(buttons);
        }

        internal static void EndFrame() => before = new HashSet<string>(held);

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && before.Contains(buttonName);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
