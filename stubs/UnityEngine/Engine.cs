// Stand-in for the Unity engine: the frame loop, level loading, messages, coroutines, time and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's part: it sets BuildLevel, loads a level and steps frames.
    public static class Engine
    {
        public static Action<string> BuildLevel;
        public static bool quitRequested;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static int frame;
        internal static string levelToLoad;
        static List<Routine> routines = new List<Routine>();
        static bool endOfFramePhase;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
            public bool endOfFrame, yieldedAtEndOfFrame;
        }

        // Drops every object, sets the level's name and builds it; Awake follows for every component.
        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            GUI.drawnTexts.Clear();
            levelToLoad = null;
            Application.loadedLevelName = name;
            building = true;
            try { BuildLevel(name); }
            finally { building = false; }
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Wake(o);
        }

        public static void Step()
        {
            frame++;
            Input.NextFrame();
            foreach (MonoBehaviour b in Behaviours()) EnsureStarted(b);
            // FixedUpdate runs once every frame here; Unity runs it by its fixed timestep, zero or
            // more times a frame.
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            RunCoroutines(false);
            GUI.drawnTexts.Clear();
            // OnGUI runs once a frame here, while Unity calls it once per GUI event, often several
            // times a frame.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "OnGUI");
            RunCoroutines(true);
            if (levelToLoad != null) Load(levelToLoad);
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (Component c in o.components.ToList()) Awake(c);
            foreach (Transform child in o.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject o in objects.ToList())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                    if (b.enabled && o.activeInHierarchy) yield return b;
        }

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, "Start");
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                EnsureStarted(b);
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
            }
        }

        // Calls a message by name, public or private, on every behaviour of the object.
        internal static void SendToAll(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        static void Call(MonoBehaviour b, string message, params object[] arguments)
        {
            MethodInfo method = Method(b.GetType(), message, arguments.Length);
            if (method == null) return;
            try { method.Invoke(b, arguments); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static MethodInfo Method(Type type, string message, int count)
        {
            string key = type.FullName + "." + message;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == count);
            return methods[key] = found;
        }

        // Printed as the engine's console would; the frame goes on.
        static void Report(Exception e)
        {
            string[] trace = (e.StackTrace ?? "").Split('\n');
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + trace[0].TrimEnd());
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Advance(new Routine { owner = owner, body = body });
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Report(e);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            r.until = wait == null ? 0 : Time.time + wait.seconds;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.yieldedAtEndOfFrame = endOfFramePhase;
            routines.Add(r);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            endOfFramePhase = endOfFrame;
            List<Routine> ready = routines.Where(r => r.endOfFrame == endOfFrame && (endOfFrame
                ? r.frame < frame || !r.yieldedAtEndOfFrame
                : r.frame < frame && Time.time + 1e-4f >= r.until)).ToList();
            routines.RemoveAll(ready.Contains);
            foreach (Routine r in ready)
                if (r.owner.gameObject.activeInHierarchy) Advance(r);
            endOfFramePhase = false;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 here, unlike Unity, which measures real frame time; so 50
        /// frames make one second of time.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return (float)(Engine.frame * 0.02); } }
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }
        public static void Quit() { Engine.quitRequested = true; }
    }

    public enum KeyCode { Return, Escape, LeftShift, LeftControl, UpArrow, DownArrow, RightArrow, LeftArrow, X, Y }

    // A device stand-in: the host says which keys are held from the next frame on.
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = held, before = held;

        public static void Hold(params KeyCode[] keys) { held = new HashSet<KeyCode>(keys); }

        internal static void NextFrame()
        {
            before = now;
            now = held;
        }

        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Key(name)); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
        public static bool GetKeyUp(string name) { return !now.Contains(Key(name)) && before.Contains(Key(name)); }

        public static float GetAxis(string axis)
        {
            // Returns -1, 0 or 1 at once with no smoothing, and any axis name other than
            // Horizontal reads the up and down keys; Unity smooths keyboard axes and throws for an
            // axis that is not set up.
            return axis == "Horizontal"
                ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0)
                : (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// The float version never returns max here, since NextDouble stays below 1; Unity's float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }
}
