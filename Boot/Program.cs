// Boot: plays the Unity player's part for the game on the stand-in engine (no Unity code). It
// registers the game's content, loads the scene "Boot", calls the [RuntimeInitializeOnLoadMethod]
// methods, runs the frame loop and takes typed commands from standard input as the input device.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GalriTec.GameApplications;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Boot
{
    internal static class Program
    {
        private const string Usage =
            "Commands: click NAME [N] | begin|move|end NAME left|right X Y | enter|exit NAME | key KEY | "
            + "wait SECONDS | show NAME [N] | button TYPE METHOD [ARGS] | quit";

        private static readonly string[] TransformShown = { "position", "localPosition", "eulerAngles", "localScale", "childCount" };

        private static int Main(string[] args)
        {
            Application.isMobilePlatform = args.Contains("--mobile");
            int dataIndex = Array.IndexOf(args, "--data");
            if (dataIndex >= 0 && dataIndex + 1 < args.Length)
            {
                Application.dataPath = args[dataIndex + 1];
            }

            Content.Register();
            Host.Start("Boot", typeof(GameApplication).Assembly);
            EngineLoop.RunSeconds(1f);

            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Run(line.Trim());
            }

            Application.Quit();
            return 0;
        }

        private static void Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }

            try
            {
                switch (words[0])
                {
                    case "click":
                        PointerInput.Click(Target(words, true));
                        break;
                    case "begin":
                    case "move":
                    case "end":
                        Drag(words);
                        break;
                    case "enter":
                        PointerInput.Enter(Target(words, false));
                        break;
                    case "exit":
                        PointerInput.Exit(Target(words, false));
                        break;
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        break;
                    case "wait":
                        EngineLoop.RunSeconds(Number(words[1]));
                        return;
                    case "show":
                        Show(Target(words, true));
                        return;
                    case "button":
                        InvokeButton(words);
                        break;
                    case "quit":
                        Application.Quit();
                        return;
                    default:
                        Console.WriteLine(Usage);
                        return;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMemberException)
            {
                Console.WriteLine("Bad command '" + line + "': " + e.Message + "\n" + Usage);
                return;
            }

            EngineLoop.Step();
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The object a command names: the rest of the line, which may hold spaces; where counted,
        /// a last whole number after the first word of the name is N.
        /// </summary>
        private static GameObject Target(string[] words, bool counted)
        {
            var indexed = counted && words.Length > 2 && int.TryParse(words[^1], out _);
            var name = string.Join(" ", words, 1, words.Length - (indexed ? 2 : 1));
            return Find(name, indexed ? int.Parse(words[^1]) : 1);
        }

        private static void Drag(string[] words)
        {
            var target = Find(words[1], 1);
            var button = words[2] == "right" ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
            var position = new Vector2(Number(words[3]), Number(words[4]));
            switch (words[0])
            {
                case "begin":
                    PointerInput.BeginDrag(target, button, position);
                    break;
                case "move":
                    PointerInput.Drag(target, button, position);
                    break;
                default:
                    PointerInput.EndDrag(target, button, position);
                    break;
            }
        }

        /// <summary>
        /// The n-th active object of that name in the loaded scenes.
        /// </summary>
        private static GameObject Find(string name, int n)
        {
            var found = Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Skip(n - 1).FirstOrDefault();
            if (found == null)
            {
                throw new ArgumentException("no active object named " + name);
            }

            return found.gameObject;
        }

        /// <summary>
        /// Prints the object's active state and position and each component's public fields and
        /// properties, as an inspector shows them.
        /// </summary>
        private static void Show(GameObject go)
        {
            Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position);
            foreach (var component in go.GetComponents<Component>())
            {
                var values = component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => !IsBase(m.DeclaringType) && (m.DeclaringType != typeof(Transform) || TransformShown.Contains(m.Name)))
                    .Select(m => Describe(component, m)).Where(v => v != null);
                Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", values));
            }
        }

        private static bool IsBase(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour);
        }

        private static string Describe(Component component, MemberInfo member)
        {
            try
            {
                switch (member)
                {
                    case FieldInfo field:
                        return field.Name + "=" + Format(field.GetValue(component));
                    case PropertyInfo property when property.GetIndexParameters().Length == 0 && property.CanRead:
                        return property.Name + "=" + Format(property.GetValue(component));
                }
            }
            catch (TargetInvocationException)
            {
            }

            return null;
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case Object obj when obj == null:
                    return "null";
                case GameObject _:
                case Component _:
                    return ((Object)value).name;
                case string text:
                    return text;
                case IEnumerable list:
                    return "[" + string.Join(" ", list.Cast<object>().Select(Format)) + "]";
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Calls a method of a live component, or of one of the game's assets, by its type's name,
        /// as an inspector button does; the arguments are numbers (a Vector2 takes two) or names of
        /// objects for component parameters.
        /// </summary>
        private static void InvokeButton(string[] words)
        {
            object target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == words[1])
                ?? (object)Content.Assets.FirstOrDefault(a => a.GetType().Name == words[1]);
            var method = target?.GetType().GetMethod(words[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                throw new MissingMemberException(words[1], words[2]);
            }

            var arguments = new object[method.GetParameters().Length];
            int next = 3;
            for (int i = 0; i < arguments.Length; i++)
            {
                var type = method.GetParameters()[i].ParameterType;
                if (type == typeof(Vector2))
                {
                    arguments[i] = new Vector2(Number(words[next]), Number(words[next + 1]));
                    next += 2;
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    arguments[i] = Find(words[next++], 1).GetComponent(type);
                }
                else
                {
                    arguments[i] = Convert.ChangeType(Number(words[next++]), type, CultureInfo.InvariantCulture);
                }
            }

            var result = method.Invoke(target, arguments);
            if (result != null)
            {
                Console.WriteLine(Format(result));
            }
        }
    }
}
