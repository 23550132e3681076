// Stand-in for the Unity player's frame loop, input and event system (Unity engine), driven by typed
// commands, one a line (empty lines and lines starting with '#' are skipped). PATH is GameObject names
// joined by '/' from a root object (of several objects on one path, the first active one); a name
// "Name[n]" is the n-th object of that name among its siblings (1 for the first). A finger is
// pointer 0 at the screen's centre; pointer events go, like Unity's event system, to the first object
// from PATH up its parents that has an active handler of that kind (every such handler on it). A
// lifted finger is also Input's mouse button 0 released.
//   wait S          S seconds of frames
//   click PATH      pointer down, a frame, pointer up and click, a frame (a Button runs onClick, a
//                   Toggle flips, or stays on in its group; both run their persistent calls)
//   tap             a touch anywhere on the screen: a frame with the finger down, a frame lifting it
//   down PATH       pointer down, the finger stays on the screen (Input.touches) until `up`; a frame
//   up PATH         pointer up (and click when `down` pressed the same object), a frame
//   drag PATH DX DY pointer down, a frame; begin drag, then the finger moves by DX, DY pixels in 5
//                   steps (drag, a frame each); pointer up and end drag, a frame
//   pinch D         two fingers on the screen's centre (Input.touches), a frame; they spread apart by D
//                   pixels (close for a negative D) in 5 steps, a frame each; both lift, a frame
//   key NAME        Input.GetKeyUp(KeyCode.NAME) for a frame (Escape is Android's back button)
//   pause / resume  OnApplicationPause(true) / (false), and a frame after resume
//   show [PATH]     the active objects under PATH (or every root object) with their components' states
//   quit            the app quits (OnApplicationQuit, then the scene is destroyed) and the loop ends
// Run ends at `quit`, when the game quits, or at the end of its input (the app is left as it is).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        private const int DragSteps = 5;
        private const float PinchApart = 200f;

        private static GameObject pressed;
        private static bool fingerDown;

        /// <summary>Runs the commands read from input; the output is the console, as for Debug.Log.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!Engine.IsQuitting && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        /// <summary>Runs one command; false once the app has quit.</summary>
        public static bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#") || Engine.IsQuitting)
            {
                return !Engine.IsQuitting;
            }
            Console.WriteLine("> " + line);
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "wait":
                    float seconds;
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f)
                    {
                        Engine.Run(seconds);
                    }
                    else
                    {
                        Console.WriteLine("[Player] wait: seconds expected");
                    }
                    break;
                case "click":
                    Click(rest);
                    break;
                case "tap":
                    Touch(Center());
                    Frame();
                    Input.mouseButtonsUp.Add(0);
                    Frame();
                    Lift();
                    break;
                case "down":
                    Down(rest);
                    break;
                case "up":
                    Up(rest);
                    break;
                case "drag":
                    Drag(rest);
                    break;
                case "pinch":
                    Pinch(rest);
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse(rest, out key))
                    {
                        Input.keysUp.Add(key);
                        Frame();
                        Input.keysUp.Clear();
                    }
                    else
                    {
                        Console.WriteLine("[Player] key: no key " + rest);
                    }
                    break;
                case "pause":
                    Engine.Pause(true);
                    break;
                case "resume":
                    Engine.Pause(false);
                    Frame();
                    break;
                case "show":
                    Console.Write(Show(rest));
                    break;
                case "quit":
                    Engine.Quit();
                    break;
                default:
                    Console.WriteLine("[Player] unknown command: " + command);
                    break;
            }
            return !Engine.IsQuitting;
        }

        // No finger on the screen, no key.
        internal static void Reset()
        {
            pressed = null;
            fingerDown = false;
            Input.touches.Clear();
            Input.mouseButtonsUp.Clear();
            Input.keysUp.Clear();
        }

        #region pointer

        private static PointerEventData Data(Vector2 position)
        {
            return new PointerEventData { pointerId = 0, position = position, clickTime = Time.unscaledTime };
        }

        private static Vector2 Center()
        {
            return new Vector2(Screen.width / 2f, Screen.height / 2f);
        }

        private static void Click(string path)
        {
            GameObject target = Target(path, "click");
            if (target == null)
            {
                return;
            }
            PointerEventData data = Data(Center());
            Touch(data.position);
            bool handled = Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Frame();
            data.clickTime = Time.unscaledTime;
            Input.mouseButtonsUp.Add(0);
            handled |= Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            handled |= Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            Frame();
            Lift();
            Handled(handled, "click", path);
        }

        private static void Down(string path)
        {
            GameObject target = Target(path, "down");
            if (target == null)
            {
                return;
            }
            pressed = target;
            fingerDown = true;
            PointerEventData data = Data(Center());
            Touch(data.position);
            Handled(Send<IPointerDownHandler>(target, h => h.OnPointerDown(data)), "down", path);
            Frame();
        }

        private static void Up(string path)
        {
            GameObject target = Target(path, "up");
            if (target == null)
            {
                return;
            }
            PointerEventData data = Data(Center());
            Touch(data.position);
            Input.mouseButtonsUp.Add(0);
            bool handled = Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            if (target == pressed)
            {
                handled |= Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            }
            Handled(handled, "up", path);
            pressed = null;
            fingerDown = false;
            Frame();
            Lift();
        }

        private static void Drag(string arguments)
        {
            string[] parts = arguments.Split(' ');
            float dx, dy;
            if (parts.Length < 3
                || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                Console.WriteLine("[Player] drag: PATH DX DY expected");
                return;
            }
            string path = string.Join(" ", parts.Take(parts.Length - 2));
            GameObject target = Target(path, "drag");
            if (target == null)
            {
                return;
            }
            PointerEventData data = Data(Center());
            Touch(data.position);
            bool handled = Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Frame();
            var step = new Vector2(dx / DragSteps, dy / DragSteps);
            data.dragging = true;
            data.delta = Vector2.zero;
            handled |= Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            for (int i = 0; i < DragSteps; i++)
            {
                data.position = data.position + step;
                data.delta = step;
                Input.touches.Clear();
                Input.touches.Add(new Touch { position = data.position, deltaPosition = step });
                handled |= Send<IDragHandler>(target, h => h.OnDrag(data));
                Frame();
            }
            data.delta = Vector2.zero;
            Input.mouseButtonsUp.Add(0);
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            handled |= Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
            data.dragging = false;
            Frame();
            Lift();
            Handled(handled, "drag", path);
        }

        // Two fingers PinchApart pixels apart (more when they close), then moved apart by distance.
        private static void Pinch(string argument)
        {
            float distance;
            if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out distance))
            {
                Console.WriteLine("[Player] pinch: D expected");
                return;
            }
            Vector2 center = Center();
            var half = new Vector2((PinchApart + Math.Max(0f, -distance)) / 2f, 0f);
            Fingers(center, half, Vector2.zero);
            Frame();
            var step = new Vector2(distance / DragSteps / 2f, 0f);
            for (int i = 0; i < DragSteps; i++)
            {
                half = half + step;
                Fingers(center, half, step);
                Frame();
            }
            Fingers(center, half, Vector2.zero);
            Input.mouseButtonsUp.Add(0);
            Frame();
            Lift();
        }

        // Input's two touches on either side of center, each moved outwards by step this frame.
        private static void Fingers(Vector2 center, Vector2 half, Vector2 step)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { position = center - half, deltaPosition = Vector2.zero - step });
            Input.touches.Add(new Touch { position = center + half, deltaPosition = step });
        }

        private static GameObject Target(string path, string command)
        {
            GameObject target = path.Length > 0 ? Engine.FindByPath(path) : null;
            if (target == null || !target.activeInHierarchy)
            {
                Console.WriteLine("[Player] " + command + ": no active object at " + path);
                return null;
            }
            return target;
        }

        private static void Handled(bool handled, string command, string path)
        {
            if (!handled)
            {
                Console.WriteLine("[Player] " + command + ": nothing at " + path + " takes it");
            }
        }

        // Unity's event system: the first object from the target up its parents with an active handler.
        private static bool Send<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = t.gameObject.components
                    .Where(c => c is T && Object.IsAlive(c) && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    .Cast<T>().ToList();
                if (handlers.Count == 0)
                {
                    continue;
                }
                foreach (T handler in handlers)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        Engine.LogException(e);
                    }
                }
                return true;
            }
            return false;
        }

        private static void Touch(Vector2 position)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { position = position });
        }

        // The lifted finger leaves the screen (a finger held by `down` stays).
        private static void Lift()
        {
            Input.mouseButtonsUp.Clear();
            Input.touches.Clear();
            if (fingerDown)
            {
                Input.touches.Add(new Touch { position = Center() });
            }
        }

        private static void Frame()
        {
            Engine.Frame();
            Input.mouseButtonsUp.Clear();
        }

        #endregion

        #region show

        /// <summary>The active objects under path (every root object when empty), one a line, indented by depth:
        /// "name: Component, Component state, ...".</summary>
        public static string Show(string path)
        {
            var text = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in Engine.SceneObjects().Where(go => go.transform.parent == null && go.activeSelf))
                {
                    Show(root, 0, text);
                }
                return text.ToString();
            }
            GameObject target = Engine.FindByPath(path);
            if (target == null)
            {
                return "[Player] show: no object at " + path + "\n";
            }
            if (!target.activeInHierarchy)
            {
                text.Append("(inactive) ");
            }
            Show(target, 0, text);
            return text.ToString();
        }

        private static void Show(GameObject go, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(go.name);
            string[] states = go.components.Where(c => !(c is Transform) && Object.IsAlive(c)).Select(Describe).ToArray();
            if (states.Length > 0)
            {
                text.Append(": ").Append(string.Join(", ", states));
            }
            text.Append('\n');
            foreach (Transform child in go.transform.children.Where(child => child.gameObject.activeSelf))
            {
                Show(child.gameObject, depth + 1, text);
            }
        }

        private static string Describe(Component component)
        {
            string name = component.GetType().Name;
            int tick = name.IndexOf('`');
            string state = tick < 0 ? name : name.Substring(0, tick);
            switch (component)
            {
                case TMP_Text tmp:
                    state += " " + Quote(tmp.text);
                    break;
                case Text label:
                    state += " " + Quote(label.text);
                    break;
                case Image image:
                    state += " " + SpriteState(image.sprite) + (image.fillAmount != 1f ? " fill=" + Number(image.fillAmount) : string.Empty);
                    break;
                case SpriteRenderer renderer:
                    state += " " + SpriteState(renderer.sprite);
                    break;
                case Toggle toggle:
                    state += toggle.isOn ? " on" : " off";
                    break;
                case Camera camera:
                    Vector3 p = camera.transform.position;
                    state += " pos=(" + Number(p.x) + ", " + Number(p.y) + ", " + Number(p.z) + ") size=" + Number(camera.orthographicSize);
                    break;
                case CanvasGroup group:
                    state += " alpha=" + Number(group.alpha) + (group.interactable ? string.Empty : " (not interactable)");
                    break;
                case Animator animator:
                    state += animator.StateName != null ? " state=" + animator.StateName : string.Empty;
                    break;
            }
            if (component is Selectable selectable && !selectable.interactable)
            {
                state += " (not interactable)";
            }
            if (component is Behaviour behaviour && !behaviour.enabled)
            {
                state += " (disabled)";
            }
            return state;
        }

        private static string SpriteState(Sprite sprite)
        {
            return Object.IsAlive(sprite) ? "sprite=" + sprite.name : "blank";
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
        }

        private static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
