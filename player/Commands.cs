// Typed commands turned into frames and input, and `look`: what the screen shows, in words.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Plugins.Alg;
using GameGUI;
using Mechanic.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        /// <summary>
        /// Each frame advances game time by a fixed 1/30 s, so `wait` turns seconds into a frame
        /// count: `wait 0.5` gives 0.5 / 0.0333 = 15 frames, `wait 1` gives 30.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>
        /// Shared by `press`, `drag` and `release`: `press` sets both, `drag` moves `pointer` from
        /// where the last press or drag left it, and `release` clears `pressed` but leaves
        /// `pointer` as it is.
        /// </summary>
        static GameObject pressed;
        static Vector3 pointer;

        // Runs one command line; returns what it prints (empty for none).
        public static string Run(string line)
        {
            // Null separators split on any whitespace, and RemoveEmptyEntries drops the empty
            // words that runs of spaces would leave, so `  tap ` still reads as one word.
            var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            switch (w[0])
            {
                case "wait":
                    Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameTime));
                    return "";
                case "tap":
                    // A tap always lands at the centre of the screen.
                    Input.MovePointer(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
                    Input.PressMouseButton(0);
                    // A screen other than the HUD on top of the SimpleGUI takes the tap, as its panel would in Unity.
                    var top = Gui()?.PeekScreen();
                    UnityEngine.EventSystems.EventSystem.PointerOverUI = top != null && top.GetName() != "Screen.HUD";
                    Frames(1);
                    // The flag is held for that single frame only, so later frames see no pointer
                    // over the UI.
                    UnityEngine.EventSystems.EventSystem.PointerOverUI = false;
                    return "";
                case "key":
                    // The key name is matched to KeyCode ignoring case, so `space` and `Space`
                    // both press KeyCode.Space.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    Frames(1);
                    return "";
                case "click":
                    // The third word is optional and becomes the method's single argument.
                    return Click(w[1], w[2], w.Length > 3 ? w[3] : null);
                case "press":
                    pressed = Find(w[1]);
                    if (pressed == null) return "no active object " + w[1];
                    var cam = Camera.main;
                    // The object's world position projected by the main camera, or the screen
                    // centre when there is no main camera.
                    pointer = cam != null ? cam.WorldToScreenPoint(pressed.transform.position) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                    // WorldToScreenPoint puts depth into z; clearing it keeps the pointer a plain
                    // screen position.
                    pointer.z = 0f;
                    Input.MovePointer(pointer);
                    Input.HoldMouseButton(0);
                    // OnMouseDown is sent straight to the object; DontRequireReceiver keeps an
                    // object without that method from logging an error.
                    pressed.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                    Frames(1);
                    return "";
                case "drag":
                    var d = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0f);
                    // The move is split into five one-frame steps: from (100, 200), `drag 10 0`
                    // goes to 102, 104, 106, 108 and 110 on x.
                    for (int i = 1; i <= 5; i++)
                    {
                        Input.MovePointer(pointer + d * (i / 5f));
                        Frames(1);
                    }
                    // Keeps the end point, so a second `drag` continues from there instead of from
                    // the pressed object.
                    pointer += d;
                    return "";
                case "release":
                    Input.ReleaseMouseButton(0);
                    // OnMouseUp is sent only when a `press` found an object.
                    if (pressed != null) pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                    pressed = null;
                    Frames(1);
                    return "";
                case "look":
                    return Look();
            }
            return "unknown command: " + w[0];
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Player.Frame(FrameTime);
        }

        // The first active object of that name, or with `name#N` the Nth (from 1).
        public static GameObject Find(string name)
        {
            // `Door#3` gives name `Door` and n = 3. A `#` at position 0, or a suffix that is not a
            // number, leaves the whole text as the name with n = 1.
            int hash = name.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
            else n = 1;
            // Order follows Player.Objects, and inactive objects are skipped. An n of 0 or below
            // skips nothing and gives the first match.
            return Player.Objects.Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        }

        // The scene's SimpleGUI, or null.
        static SimpleGUI Gui()
        {
            return Player.Objects.Select(g => g.GetComponent<SimpleGUI>()).FirstOrDefault(x => x != null);
        }

        // What a UI button's OnClick does: a public method of a component of the named active object.
        static string Click(string objectName, string method, string argument)
        {
            var go = Find(objectName);
            if (go == null) return "no active object " + objectName;
            int count = argument == null ? 0 : 1;
            // Components are tried in GetComponents order, and the first that has a fitting public
            // method is the only one called.
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // Parameters past the argument must be optional; they take their defaults, as in a button's OnClick.
                var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= count
                        && x.GetParameters().Skip(count).All(p => p.IsOptional));
                if (m == null) continue;
                var ps = m.GetParameters();
                try
                {
                    // Only the first parameter is filled from the typed word; the remaining
                    // optional ones get their declared defaults.
                    m.Invoke(c, ps.Select((p, i) => i < count ? Argument(argument, p.ParameterType) : p.DefaultValue).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the called method is logged, not rethrown, so the
                    // frame still runs and the command prints nothing.
                    Debug.LogException(e.InnerException);
                }
                Frames(1);
                return "";
            }
            return "no method " + method + " on " + objectName;
        }

        // A number, a word, or the name of an object whose component of the parameter's type is passed.
        static object Argument(string a, Type type)
        {
            if (type == typeof(string)) return a;
            if (type.IsEnum) return Enum.Parse(type, a, true);
            if (type == typeof(bool)) return bool.Parse(a);
            // Numbers are parsed as double with a dot as the decimal sign and then converted, so
            // `2.7` for an int parameter becomes 3.
            if (type.IsPrimitive) return Convert.ChangeType(double.Parse(a, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            var go = Find(a);
            // Any other type reads the word as an object name: a GameObject parameter gets the
            // object itself, any other type gets its component of that type, and an unknown name
            // gives null.
            return go == null ? null : type == typeof(GameObject) ? go : (object)go.GetComponent(type);
        }

        public static string Look()
        {
            var s = new StringBuilder();
            var manager = AppStateManager.Instance;
            // The current state is read from the manager's first non-public field that holds an
            // IAppState.
            var state = manager == null ? null : Field<AppStateManager.IAppState>(manager);
            s.AppendLine("state: " + (state == null ? "none" : state.GetType().Name));
            var gui = Gui();
            var stack = gui == null ? null : Field<IEnumerable<GUIScreenBase>>(gui);
            // Screens are joined in the order their field enumerates them.
            s.AppendLine("screens: " + (stack == null ? "" : string.Join(" > ", stack.Select(x => x.GetName()))));
            foreach (var g in Player.Objects.Where(g => g.activeInHierarchy))
            {
                foreach (var t in g.GetComponents<Text>())
                    s.AppendLine("text " + g.name + ": \"" + t.text + "\"" + (t.color.a <= 0f ? " (transparent)" : ""));
                foreach (var i in g.GetComponents<Image>())
                    s.AppendLine("image " + g.name + ": fill " + F(i.fillAmount) + " alpha " + F(i.color.a));
                foreach (var c in g.GetComponents<CubeRotationController>())
                    s.AppendLine("cube: angle " + F(c.transform.localEulerAngles.y) + " index " + c._currentIndex);
            }
            var game = GameProcessor.Instance;
            if (game != null)
            {
                var hero = game.HeroController;
                if (hero != null && hero.HeroModel != null)
                {
                    var surface = hero.CurrentIntersection == null ? null : hero.CurrentIntersection.Surface;
                    // A HeroControllerStepper reports its current step state; any other controller
                    // shows its type name.
                    s.AppendLine("hero: at " + V(hero.HeroModel.transform.position) + " state " + ((hero as HeroControllerStepper)?.GetCurrentState().ToString() ?? hero.GetType().Name)
                        + " surface " + (surface == null ? "none" : surface.transform.GetDebugName(true, 2)));
                }
                s.AppendLine("session: " + JsonUtility.ToJson(game.SessionStat));
            }
            var cam = Camera.main;
            if (cam != null) s.AppendLine("camera: at " + V(cam.transform.position) + " angles " + V(cam.transform.eulerAngles));
            s.AppendLine("timeScale: " + F(Time.timeScale));
            s.Append("gui: " + string.Join(" | ", GUI.LastLabels));
            return s.ToString();
        }

        // The first non-public field of that type (a component's own state, for `look`).
        static T Field<T>(object o) where T : class
        {
            // Only fields of the object's runtime type that GetFields returns are searched; null
            // values and values of other types are passed over.
            return o.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(o)).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// At most two decimals with invariant formatting: 1.234 prints as `1.23`, 2 as `2`.
        /// </summary>
        static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
        static string V(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }
    }
}
