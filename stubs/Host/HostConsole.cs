// Stands in for the device's screen and touch: one command a line (from a terminal or a file), run on the main
// thread between frames.
//   send <object> <message> [arg]   what a touched button does: the message goes to the object's components
//                                    (NGUI's SendMessage); arg is converted to the receiving method's parameter type
//                                    (a Vector2 as "x,y": send Lever OnDrag 0,300)
//   type <object> <text>             fills the object's (or its child's) UIInput / UIInputEx text
//   show                             the active objects with their label texts, sprite names, switches (on)/(off) and lists {items} (the screen)
//   wait <s>                         runs frames for s seconds before the next command (while paused: s real
//                                    seconds, with no frame)
//   swipe x0,y0 x1,y1                a finger drawn over the screen (pixels, 0,0 bottom left) in 0.6 s: Input's
//                                    button 0 held while its mousePosition moves (the touch stand-in of B00's slicing)
//   pause / resume                   the app sent to the background and back: OnApplicationPause(true / false) to
//                                    the active components, as the player sends it; no frame runs between them
//   quit                             ends the program
// <object> is a name or a path ("TorbetiaLogin/email"): an active object first, else any live one. "name#n" is the
// n-th active object of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public class HostConsole
    {
        public Action<string> Write = Console.WriteLine;
        public bool QuitRequested { get; private set; }
        float waitUntil = -1;
        DateTime pausedWaitUntil;

        /// <summary>True between `pause` and `resume`: the app is in the background and the player runs no frame.</summary>
        public bool Paused { get; private set; }

        /// <summary>True while a `wait` still runs: no command is taken then. While paused it counts real seconds.</summary>
        public bool Waiting => Paused ? DateTime.UtcNow < pausedWaitUntil : Time.time < waitUntil;

        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] w = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "send" when w.Length >= 3:
                    string[] ma = w[2].Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    Send(w[1], ma[0], ma.Length > 1 ? ma[1] : null);
                    break;
                case "type" when w.Length >= 2:
                    Type(w[1], w.Length > 2 ? w[2] : "");
                    break;
                case "show": Show(); break;
                case "wait" when w.Length >= 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s):
                    if (Paused) pausedWaitUntil = DateTime.UtcNow.AddSeconds(s);
                    else waitUntil = Time.time + s;
                    break;
                case "swipe" when w.Length >= 3:
                    new GameObject("[swipe]").AddComponent<Swipe>().Path = (Swipe.Point(w[1]), Swipe.Point(w[2]));
                    waitUntil = Time.time + Swipe.Duration + 0.1f;
                    break;
                case "pause": EngineLoop.SendApplicationPause(true); Paused = true; break;
                case "resume": Paused = false; EngineLoop.SendApplicationPause(false); break;
                case "quit": QuitRequested = true; break;
                default: Write("[host] commands: send <object> <message> [arg] | type <object> <text> | swipe x0,y0 x1,y1 | show | wait <s> | pause | resume | quit"); break;
            }
        }

        public static GameObject Find(string name)
        {
            // "name#n": the n-th active object of that name (1-based), e.g. the slot lobby's n-th machine.
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
                return EngineLoop.AllObjects.Where(o => o.activeInHierarchy && o.name == name.Substring(0, hash)).ElementAtOrDefault(n - 1);
            GameObject g = GameObject.Find(name);
            if (g) return g;
            List<GameObject> all = EngineLoop.AllObjects.Where(o => Path(o) == name || Path(o).EndsWith("/" + name)).ToList();
            return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
        }

        static string Path(GameObject g)
        {
            string p = g.name;
            for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }

        void Send(string objectName, string message, string arg)
        {
            GameObject g = Find(objectName);
            if (!g) { Write("[host] no object " + objectName); return; }
            Input.Touch();
            object value = null;
            if (arg != null)
            {
                value = arg;
                foreach (Component c in g.GetComponents<Component>())
                {
                    MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == 1);
                    if (m == null) continue;
                    value = Convert(arg, m.GetParameters()[0].ParameterType);
                    break;
                }
            }
            g.SendMessage(message, value);
        }

        static object Convert(string arg, System.Type t)
        {
            if (t == typeof(GameObject)) return Find(arg);
            if (t.IsEnum) return Enum.Parse(t, arg, true);
            if (t == typeof(Vector2) && arg.Split(',') is string[] xy && xy.Length == 2)   // a drag's delta: "x,y"
                return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
            if (t == typeof(string) || t == typeof(object)) return arg;
            try { return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture); }
            catch (Exception) { return arg; }
        }

        void Type(string objectName, string text)
        {
            GameObject g = Find(objectName);
            if (!g) { Write("[host] no object " + objectName); return; }
            foreach (Component c in g.GetComponentsInChildren<Component>(true))
                for (System.Type t = c.GetType(); t != null; t = t.BaseType)
                    if (t.Name == "UIInput" || t.Name == "UIInputEx")
                    {
                        c.GetType().GetProperty("text").SetValue(c, text);
                        return;
                    }
            Write("[host] no input on " + objectName);
        }

        void Show()
        {
            var sb = new StringBuilder();
            sb.Append("--- screen: scene ").Append(SceneManager.GetActiveScene().name).Append(", ")
              .Append(Time.time.ToString("0.0", CultureInfo.InvariantCulture)).Append(" s ---\n");
            foreach (GameObject g in EngineLoop.AllObjects)
                if (g.transform.parent == null && g.activeInHierarchy) Show(g, 0, sb);
            Write(sb.ToString().TrimEnd());
        }

        static void Show(GameObject g, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            IEnumerable<string> types = g.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            if (types.Any()) sb.Append(" [").Append(string.Join(", ", types)).Append(']');
            UILabel label = g.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text).Append('"');
            UISprite sprite = g.GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" <").Append(sprite.spriteName).Append('>');
            UICheckbox box = g.GetComponent<UICheckbox>();
            if (box != null) sb.Append(box.isChecked ? " (on)" : " (off)");
            UIPopupList list = g.GetComponent<UIPopupList>();
            if (list != null) sb.Append(" {").Append(string.Join(" | ", list.items)).Append("} ").Append(list.selection);
            sb.Append('\n');
            for (int i = 0; i < g.transform.childCount; i++)
            {
                GameObject ch = g.transform.GetChild(i).gameObject;
                if (ch.activeSelf) Show(ch, depth + 1, sb);
            }
        }
    }

    /// <summary>The console's swipe: holds Input's button 0 and moves it from the first point to the second, holds it there a moment
    /// (0.1 s), then lets go.</summary>
    public class Swipe : MonoBehaviour
    {
        public const float Duration = 0.6f;
        public (Vector3 from, Vector3 to) Path;
        float t;

        public static Vector3 Point(string xy)
        {
            string[] p = xy.Split(',');
            return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0f);
        }

        void Update()
        {
            Input.mouseHeld = t < Duration + 0.1f;
            Input.mousePosition = Vector3.Lerp(Path.from, Path.to, t / Duration);
            if (!Input.mouseHeld) Destroy(gameObject);
            t += Time.deltaTime;
        }

        void OnDestroy() => Input.mouseHeld = false;
    }
}
