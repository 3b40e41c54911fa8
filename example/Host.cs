/*
 * Runs the example scene from typed commands. The constructor clears the static Engine state,
 * builds the scene and runs a first frame. Execute then turns each line into input, a contact
 * between objects or a direct method call, and runs a frame after it. Engine's static collections
 * are the state shared with the scripts and the GUI stub. After each frame, the texts that OnGUI
 * drew are joined and printed only when they differ from the last print.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Does the engine's part for the scene: runs frames, turns typed lines into input and
    /// prints what the GUI draws whenever that changes.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Starts empty, so a first frame that draws nothing prints no screen.
        /// </summary>
        private string _screen = "";

        public Host()
        {
            // Engine's state is static, so without this the objects, keys and timers of an earlier
            // Host would stay in the scene; it must run before Build, whose objects add themselves
            // to Engine.Objects.
            Engine.Reset();
            Scene.Build();
            // This frame runs each script's Start and first OnGUI, so the opening screen prints
            // before any line is read.
            Frame();
        }

        public static GameObject Find(string name)
        {
            // The first object with that exact name wins; an unknown name throws
            // ArgumentException, which Execute reports.
            return Engine.Objects.Find(o => o.name == name) ?? throw new ArgumentException("No object named " + name);
        }

        /// <summary>
        /// Runs one typed line, then one frame, except after show and wait.
        /// </summary>
        public void Execute(string line)
        {
            // Repeated spaces are dropped, and a blank line runs no frame.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            try
            {
                switch (words[0])
                {
                    case "click":
                        // Takes the whole rest of the line, so 'click How to Play' sets Click to
                        // 'How to Play'.
                        Engine.Click = line.Trim().Substring("click".Length).Trim();
                        break;
                    case "key":
                        // Frame clears KeysDown at its end, so the key counts as pressed for one
                        // frame only.
                        Engine.KeysDown.Add(words[1]);
                        break;
                    case "hold":
                        // Adding to KeysDown too makes the key pressed in the next frame, and it
                        // stays held until release.
                        Engine.KeysDown.Add(words[1]);
                        Engine.KeysHeld.Add(words[1]);
                        break;
                    case "release":
                        Engine.KeysHeld.Remove(words[1]);
                        break;
                    case "axis":
                        Engine.Axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                        break;
                    case "enter":
                    case "exit":
                        Engine.Touch(Find(words[1]), Find(words[2]), words[0] == "enter");
                        break;
                    case "call":
                        Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                        break;
                    case "show":
                        Show(Find(words[1]));
                        return;
                    case "wait":
                        // Seconds become fixed 0.02 s frames, rounded: wait 0.5 runs 25 frames and
                        // wait 0.02 runs one, and no further frame follows.
                        var frames = Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
                        for (var i = 0; i < frames && !Engine.QuitRequested; i++)
                        {
                            Frame();
                        }
                        return;
                    default:
                        Console.WriteLine("Unknown command: " + words[0]);
                        return;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(e.Message);
                return;
            }
            Frame();
        }

        private void Frame()
        {
            Engine.Frame();
            var screen = string.Join(Environment.NewLine, Engine.Drawn);
            if (screen != _screen)
            {
                _screen = screen;
                Console.WriteLine("--- screen ---" + Environment.NewLine + screen);
            }
        }

        private static void Call(GameObject target, string name, string[] numbers)
        {
            // Only the first script that has a public method of that name is called.
            foreach (var script in target.Components.OfType<MonoBehaviour>())
            {
                var method = script.GetType().GetMethod(name);
                if (method == null)
                {
                    continue;
                }
                // Words fill parameters in order, converted to each parameter's type, so
                // 'DecrementHealth 10' passes 10; a parameter with no word gets its default value.
                var arguments = method.GetParameters().Select((p, i) => i < numbers.Length
                    ? Convert.ChangeType(numbers[i], p.ParameterType, CultureInfo.InvariantCulture)
                    : p.DefaultValue).ToArray();
                var result = method.Invoke(script, arguments);
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine(name + " returned " + Format(result));
                }
                return;
            }
            throw new ArgumentException(target.name + " has no script with a public " + name);
        }

        private static void Show(GameObject target)
        {
            Console.WriteLine(target.name + " (" + target.tag + ")");
            foreach (var component in target.Components)
            {
                var type = component.GetType();
                // Properties declared on Component or Object, such as gameObject, transform and
                // name, are left out; Behaviour's enabled still shows.
                var fields = type.GetFields().Select(f => f.Name + "=" + Format(f.GetValue(component)));
                var properties = type.GetProperties()
                    .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Object))
                    .Select(p => p.Name + "=" + Format(p.GetValue(component)));
                Console.WriteLine("  " + type.Name + ": " + string.Join(", ", fields.Concat(properties)));
            }
        }

        private static string Format(object value)
        {
            // String is matched before IEnumerable because a string is enumerable; engine objects
            // print their name, not their members; numbers use the invariant culture, so 0.5
            // prints with a dot.
            switch (value)
            {
                case null:
                    return "null";
                case Object named:
                    return named.name;
                case string text:
                    return text;
                case IEnumerable items:
                    return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
