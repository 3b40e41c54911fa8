// Stands in for the engine's runtime: time, input, IMGUI, logging, and the player loop that a
// host drives one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        // Every frame is one fixed step of 0.02 s.
        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return Engine.FrameCount * deltaTime; }
        }
    }

    public enum KeyCode
    {
        Return,
        Space
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }

        public static bool GetKeyDown(string name)
        {
            return Engine.KeysDown.Contains(name);
        }

        // A key is held in the frame it goes down, and after that while the host holds it.
        public static bool GetKey(string name)
        {
            return Engine.KeysDown.Contains(name) || Engine.KeysHeld.Contains(name);
        }

        public static float GetAxis(string axisName)
        {
            return Engine.Axes.TryGetValue(axisName, out var value) ? value : 0;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter,
        LowerCenter
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
    }

    /// <summary>
    /// Draws nothing: it keeps the texts drawn in the frame for the host to print.
    /// </summary>
    public static class GUI
    {
        public static void Box(Rect position, string text)
        {
            if (text != "")
            {
                Engine.Drawn.Add(text);
            }
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.Drawn.Add("[" + text + "]");
            if (text != Engine.Click)
            {
                return false;
            }
            // The first button with the clicked text uses the click.
            Engine.Click = null;
            return true;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.Drawn.Add(text);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// The player loop: a host builds objects, sets the input, and calls Frame. Each frame calls
    /// Start once on new scripts, then FixedUpdate, Update, the due InvokeRepeating calls,
    /// LateUpdate and OnGUI (once more first for a click), whether the scripts declare them public or private.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<string> Drawn = new List<string>();
        public static readonly HashSet<string> KeysDown = new HashSet<string>();
        public static readonly HashSet<string> KeysHeld = new HashSet<string>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static string Click;
        public static bool QuitRequested;
        public static int FrameCount;
        private static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
        private static readonly List<Repeating> _repeating = new List<Repeating>();

        private class Repeating
        {
            public MonoBehaviour Script;
            public string Method;
            public float Next;
            public float Rate;
        }

        public static void Reset()
        {
            Objects.Clear();
            Drawn.Clear();
            KeysDown.Clear();
            KeysHeld.Clear();
            Axes.Clear();
            Click = null;
            QuitRequested = false;
            FrameCount = 0;
            _started.Clear();
            _repeating.Clear();
        }

        public static void Frame()
        {
            var scripts = Objects.SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => _started.Add(s)))
            {
                Send(script, "Start");
            }
            scripts.ForEach(s => Send(s, "FixedUpdate"));
            scripts.ForEach(s => Send(s, "Update"));
            foreach (var call in _repeating.Where(r => Time.time >= r.Next).ToList())
            {
                call.Next += call.Rate;
                Send(call.Script, call.Method);
            }
            scripts.ForEach(s => Send(s, "LateUpdate"));
            if (Click != null)
            {
                // As in the engine, a click is an event of its own for OnGUI before the repaint.
                scripts.ForEach(s => Send(s, "OnGUI"));
                Click = null;
            }
            Drawn.Clear();
            scripts.ForEach(s => Send(s, "OnGUI"));
            KeysDown.Clear();
            FrameCount++;
        }

        /// <summary>
        /// The physics stand-in: a and b start or stop touching, and the scripts of each are told
        /// with the other's collider, 2D where both have a Collider2D, else 3D.
        /// </summary>
        public static void Touch(GameObject a, GameObject b, bool enter)
        {
            if (!Tell<Collider2D>(a, b, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D") &&
                !Tell<Collider>(a, b, enter ? "OnTriggerEnter" : "OnTriggerExit"))
            {
                throw new ArgumentException(a.name + " and " + b.name + " have no colliders of one kind");
            }
        }

        private static bool Tell<T>(GameObject a, GameObject b, string message) where T : Component
        {
            var colliderA = a.GetComponent<T>();
            var colliderB = b.GetComponent<T>();
            if (colliderA == null || colliderB == null)
            {
                return false;
            }
            Send(a, message, colliderB);
            Send(b, message, colliderA);
            return true;
        }

        internal static void Repeat(MonoBehaviour script, string method, float first, float rate)
        {
            _repeating.Add(new Repeating { Script = script, Method = method, Next = first, Rate = rate });
        }

        private static void Send(GameObject target, string method, object argument)
        {
            foreach (var script in target.Components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, method, argument);
            }
        }

        private static void Send(MonoBehaviour script, string method, params object[] arguments)
        {
            var found = script.GetType().GetMethod(method,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found == null)
            {
                return;
            }
            try
            {
                found.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a script's exception is logged and the frame goes on.
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
