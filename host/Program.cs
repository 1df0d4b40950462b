// The host: does the engine's part for the game's scripts. It registers the scenes (built in code, see
// MenuScene.cs and MissionScenes.cs), loads scene 0 and runs frames as typed commands come in on
// standard input, one a line, printing what happens.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static int Main(string[] args)
    {
        // An optional "--prefs <path>" points PlayerPrefs at another file; a trailing "--prefs"
        // with no path after it is ignored.
        int i = Array.IndexOf(args, "--prefs");
        if (i >= 0 && i + 1 < args.Length) PlayerPrefs.Path = args[i + 1];
        Application.companyName = "ExampleStudio";
        Application.bundleIdentifier = "com.example.militaryshooter";
        Screen.width = 1280;
        Screen.height = 720;
        // Scene 0 is the menu and scenes 1 to 9 are missions; each is built in code when it is
        // loaded.
        Engine.RegisterScene(0, "MainMenu", MenuScene.Build);
        for (int n = 1; n <= 9; n++)
        {
            // The for variable n is one variable shared by every pass, so lambdas that captured it
            // would all build mission 10.
            int scene = n;
            Engine.RegisterScene(n, "scene" + n, () => MissionScenes.Build(scene));
        }
        Engine.Load(0);
        Frames(1);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines, and lines whose first word starts with #, are skipped without running a
            // frame.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            if (w[0] == "quit") break;
            // A bad command, such as an unknown object, prints its message and the loop goes on.
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    /// <summary>
    /// Runs up to n frames and stops early on quit. Only the last frame's result decides whether
    /// one more frame is run, and that frame can chain again.
    /// </summary>
    static void Frames(int n)
    {
        bool loaded = false;
        for (int i = 0; i < n && !Engine.QuitRequested; i++) loaded = Engine.Frame();
        // A user meets a newly loaded scene only once a frame has drawn it, with its scripts started.
        if (loaded) Frames(1);
    }

    /// <summary>
    /// Throws instead of returning null, so each command that names a missing object reports it
    /// through Main's error line.
    /// </summary>
    static GameObject Named(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null) throw new Exception("no active object " + name);
        return g;
    }

    static void Run(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "frames": Frames(int.Parse(arg)); break;
            case "click":
                // The frame after the click runs even when the button can't be pressed, so the
                // listener's effects show before the next command.
                Button b = Named(arg).GetComponent<Button>();
                if (!b.interactable) Console.WriteLine(arg + " can't be pressed");
                else b.onClick.Invoke();
                Frames(1);
                break;
            case "down":
            case "up":
                // The optional third word is the pointer id, 0 by default. Every handler on the
                // object gets the same event, and no frame is run.
                var data = new PointerEventData { pointerId = w.Length > 2 ? int.Parse(w[2]) : 0 };
                foreach (MonoBehaviour m in Named(arg).GetComponents<MonoBehaviour>())
                {
                    if (w[0] == "down" && m is IPointerDownHandler d) d.OnPointerDown(data);
                    if (w[0] == "up" && m is IPointerUpHandler u) u.OnPointerUp(data);
                }
                break;
            case "slide": Named(arg).GetComponent<Slider>().value = float.Parse(w[2], Inv); break;
            // The key name matches case-insensitively, so "key space" presses KeyCode.Space, and a
            // frame follows so scripts can read it.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Frames(1); break;
            case "button":
                CrossPlatformInputManager.PressButton(arg);
                Frames(1);
                break;
            case "axis": CrossPlatformInputManager.SetAxis(arg, float.Parse(w[2], Inv)); break;
            // "touch id x y" puts finger id at screen point (x, y) and runs a frame; "lift id"
            // removes that finger.
            case "touch": Input.Touch(int.Parse(arg), new Vector2(float.Parse(w[2], Inv), float.Parse(w[3], Inv))); Frames(1); break;
            case "lift": Input.Lift(int.Parse(arg)); Frames(1); break;
            case "show": Show(); break;
            case "inspect": Inspect(Named(arg)); break;
            case "prefs":
                foreach (var kv in PlayerPrefs.Entries) Console.WriteLine(kv.Key + "=" + kv.Value);
                break;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
    }

    /// <summary>What the screen shows: each active UI element with its text, fill, value or sprite.</summary>
    static void Show()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // A RectTransform marks a UI element, so scene objects with a plain Transform are left
        // out.
        foreach (GameObject g in Engine.Live().Where(g => g.activeInHierarchy && g.transform is RectTransform))
        {
            string s = "";
            Text t = g.GetComponent<Text>();
            if (t != null && t.enabled) s += " text=\"" + t.text + "\"";
            Image im = g.GetComponent<Image>();
            if (im != null && im.enabled)
            {
                if (im.sprite != null) s += " sprite=" + im.sprite.name;
                // Fill is printed only below 1: a third prints as fill=0.33 with the 0.## format.
                if (im.fillAmount < 1f) s += " fill=" + im.fillAmount.ToString("0.##", Inv);
            }
            Slider sl = g.GetComponent<Slider>();
            if (sl != null) s += " value=" + sl.value.ToString("0.##", Inv) + " (" + sl.minValue.ToString(Inv) + " to " + sl.maxValue.ToString(Inv) + ")";
            Button b = g.GetComponent<Button>();
            if (b != null && !b.interactable) s += " (can't be pressed)";
            Console.WriteLine("  " + g.name + s);
        }
    }

    /// <summary>The object's position and its scripts' public fields.</summary>
    static void Inspect(GameObject g)
    {
        Console.WriteLine(g.name + " position=" + g.transform.position + " tag=" + g.tag + " active=" + g.activeInHierarchy + " rotation=" + g.transform.eulerAngles);
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Transform) continue;
            string s = "  " + c.GetType().Name + (c is Behaviour bh && !bh.enabled ? " (disabled)" : "") + ":";
            // Static public fields are included, so a shared flag shows on every instance of its
            // class.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                s += " " + f.Name + "=" + Format(f.GetValue(c));
            // DeclaredOnly leaves out inherited properties, and indexers are skipped because
            // GetValue without index arguments would throw.
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (p.GetIndexParameters().Length == 0 && p.CanRead) s += " " + p.Name + "=" + Format(p.GetValue(c));
            Console.WriteLine(s);
        }
    }

    static string Format(object v)
    {
        // A destroyed Unity object converts to false, so it prints null instead of its name.
        if (v is UnityEngine.Object o) return o ? o.name : "null";
        // Strings are matched before IEnumerable, which they also implement and which would print
        // them as a list of characters.
        if (v is string str) return "\"" + str + "\"";
        if (v is float f) return f.ToString("0.###", Inv);
        // Elements are formatted recursively, so a GameObject array prints as [name1,name2].
        if (v is IEnumerable e) return "[" + string.Join(",", e.Cast<object>().Select(Format)) + "]";
        return v == null ? "null" : Convert.ToString(v, Inv);
    }
}
