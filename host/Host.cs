/*
 * Runs the game without a window. Setup clears player state and every ManagerSingleton instance,
 * sets the server addresses, prefs file and screen size, then registers scenes and prefabs; Start
 * loads the first scene. Run handles one typed line. show prints the tree of active objects, wait
 * runs frames in real time, quit asks the application to stop, and key or gui press input. Any
 * other verb acts on the object found at a slash-separated path, and one frame follows. Find and
 * Show use the same "name#N" numbering of active siblings, so a path copied from show's output
 * finds that same object. All frame timing shares one stopwatch and the time of the last frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: settings, scenes and prefabs, the frame loop and the typed commands
/// read from standard input. Program and the tests both drive the game through it.
/// </summary>
public static class Host
{
    /// <summary>
    /// Target length of a frame: 1/30 s, about 0.0333 s. Frame sleeps out whatever part of it the
    /// tick did not use.
    /// </summary>
    public const float FrameTime = 1f / 30;

    static readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Time of the previous frame on the clock. Frame uses it to compute dt, and Setup resets it.
    /// </summary>
    static double lastFrame;

    /// <summary>Clears the engine and registers the settings, scenes and prefabs.</summary>
    public static void Setup(string apiAddress, string serverAddress, string prefsFile, int width = 960, int height = 640)
    {
        // Runs before the reflection loop and before any settings are written, so the setup that
        // follows starts from an empty engine.
        Player.Reset();
        // A new start of the program: the plain-class singletons are made again (their statics outlive Player.Reset).
        foreach (var t in typeof(GameManager).Assembly.GetTypes())
            for (var b = t.BaseType; b != null && !t.ContainsGenericParameters; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(ManagerSingleton<>))
                    b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The "host:port" strings are split by Address; IPSetting.Instance is read here, after the
        // singleton fields above were set to null.
        IPSetting.Instance.api = Address(apiAddress);
        IPSetting.Instance.server = Address(serverAddress);
        // PlayerPrefs reads and writes this file, so each run or test can keep its own saved
        // values.
        PlayerPrefs.FilePath = prefsFile;
        Screen.width = width;
        Screen.height = height;
        Scenes.Register();
        Prefabs.Register();
        // Starts the frame clock now. Without this, the first Frame after Setup would measure from
        // when the stopwatch started, though the cap in Frame would still limit it to 0.25 s.
        lastFrame = clock.Elapsed.TotalSeconds;
    }

    /// <summary>"host:port" as the game's server address.</summary>
    public static ApiServerModel Address(string hostPort)
    {
        int colon = hostPort.LastIndexOf(':');
        return new ApiServerModel { host = hostPort.Substring(0, colon), port = hostPort.Substring(colon + 1) };
    }

    /// <summary>Loads the first scene ("Login", where the game starts) and runs two frames, so its objects have started.</summary>
    public static void Start(string scene = "Login")
    {
        SceneManager.LoadScene(scene);
        Frame();
        Frame();
    }

    /// <summary>One frame with the real time since the last one, then a sleep to keep about 30 frames a second.</summary>
    public static void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        // dt is capped at 0.25 s, so a long pause between frames (a slow command, a breakpoint)
        // reaches the game as one quarter-second step; a 2 s gap still gives dt = 0.25.
        float dt = (float)Math.Min(now - lastFrame, 0.25);
        lastFrame = now;
        Player.Tick(dt);
        // Subtracts the time the tick took from the frame budget. A 0.010 s tick leaves about
        // 0.023 s of sleep. A tick longer than FrameTime makes left negative, so the next frame
        // starts at once.
        double left = FrameTime - (clock.Elapsed.TotalSeconds - now);
        if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
    }

    /// <summary>Runs frames in real time for the given seconds (at least one frame), or until the game quits.</summary>
    public static void Frames(double seconds)
    {
        double end = clock.Elapsed.TotalSeconds + seconds;
        // do-while runs one frame even when seconds is 0 or negative. The loop ends early once the
        // game has asked to quit.
        do Frame(); while (clock.Elapsed.TotalSeconds < end && !Application.QuitRequested);
    }

    /// <summary>
    /// Executes one typed command and returns what it prints (show's tree, or an error line).
    /// Input commands are followed by one frame, in which the game handles them.
    /// </summary>
    public static string Run(string command)
    {
        // Splits into at most two parts, so the argument keeps its inner spaces: "type a/b hello
        // world" gives "type" and "a/b hello world". Leading spaces inside the rest are trimmed on
        // the next line.
        var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line prints nothing and runs no frame.
        if (words.Length == 0) return "";
        string verb = words[0].ToLowerInvariant(), rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (verb)
            {
                // show, wait and quit return here, so no extra frame follows them; wait has
                // already run its own frames.
                case "show": return Show(rest);
                case "wait": Frames(Num(rest)); return "";
                case "quit": Application.Quit(); return "";
                case "key":
                    // The key name is parsed into KeyCode ignoring case. An unknown name throws,
                    // and catch reports it.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "gui":
                    GUILayout.Press(rest);
                    break;
                // The path ends at the first space and the argument is everything after it: "type
                // ui_mail/input_subject Hi there" gives the path "ui_mail/input_subject" and the
                // argument "Hi there". Because of this, an object whose name contains a space
                // cannot be reached.
                default:
                    string path = rest, arg = "";
                    int space = rest.IndexOf(' ');
                    if (space > 0) { path = rest.Substring(0, space); arg = rest.Substring(space + 1); }
                    var go = Find(path);
                    // A missing object prints one line, and no frame runs.
                    if (go == null) return "no active object " + path + "\n";
                    string error = Act(verb, go, arg);
                    if (error != null) return error + "\n";
                    break;
            }
        }
        catch (Exception e)
        {
            // Any exception (a bad number, an unknown key, a missing scroll coordinate, an error
            // thrown by the game's own handler) becomes one error line holding the full exception
            // text. The frame is skipped.
            return "error: " + e + "\n";
        }
        // Runs only after input that succeeded, so the game reacts to it before the next command.
        Frame();
        return "";
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any system locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Returns null on success, or a message that Run prints as one line.
    /// </summary>
    static string Act(string verb, GameObject go, string arg)
    {
        switch (verb)
        {
            case "type":
                var input = go.GetComponent<InputField>();
                if (input == null) return go.name + " has no InputField";
                input.text = arg;
                return null;
            case "click":
                var button = go.GetComponent<Button>();
                if (button == null) return go.name + " has no Button";
                // A click on a button that is not interactable is refused, and its listeners are
                // not called.
                if (!button.interactable) return go.name + " is not interactable";
                // Calls the listeners directly, with no pointer events and no EventSystem.
                button.onClick.Invoke();
                return null;
            case "toggle":
                var toggle = go.GetComponent<Toggle>();
                if (toggle == null) return go.name + " has no Toggle";
                toggle.isOn = !toggle.isOn;
                return null;
            case "select":
                var dropdown = go.GetComponent<Dropdown>();
                if (dropdown == null) return go.name + " has no Dropdown";
                // The argument is the option index from 0, the number show prints after
                // "dropdown".
                dropdown.value = int.Parse(arg);
                return null;
            case "slide":
                var slider = go.GetComponent<Slider>();
                if (slider == null) return go.name + " has no Slider";
                slider.value = Num(arg);
                return null;
            case "scroll":
                var scroll = go.GetComponent<ScrollRect>();
                if (scroll == null) return go.name + " has no ScrollRect";
                // Expects two numbers, x then y. With fewer, xy[1] throws, and Run reports the
                // exception.
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                scroll.normalizedPosition = new Vector2(Num(xy[0]), Num(xy[1]));
                return null;
            case "drop":
                var handler = go.GetComponent<IDropHandler>();
                if (handler == null) return go.name + " has no drop handler";
                // The drop handler gets a bare PointerEventData with no EventSystem, so any drag
                // data it reads keeps its default value.
                handler.OnDrop(new PointerEventData(null));
                return null;
            default:
                return "unknown command " + verb;
        }
    }

    /// <summary>
    /// The active object at PATH: names from a root down joined by "/". Among active siblings of the
    /// same name, "name#N" is the N-th (from 0; `show` prints it so for the second and later ones).
    /// </summary>
    public static GameObject Find(string path)
    {
        // The search starts at the active roots. The null test (Unity's overloaded ==) also skips
        // objects that have been destroyed.
        IEnumerable<GameObject> level = Player.Roots.Where(g => g != null && g.activeSelf);
        GameObject found = null;
        // Slashes at either end are ignored, so "/ui_mail/" finds the same object as "ui_mail".
        foreach (var part in path.Trim('/').Split('/'))
        {
            string name = part;
            int index = 0, hash = part.LastIndexOf('#');
            // hash > 0, so a name that starts with '#' is not split. A suffix that is not a number
            // leaves the whole part as the name with index 0: "Item#2" gives the third active
            // "Item", while "a#b" looks for "a#b".
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index)) name = part.Substring(0, hash);
            else index = 0;
            // Skip counts only active siblings with the same name, the same way Tree numbers them.
            found = level.Where(g => g.name == name).Skip(index).FirstOrDefault();
            if (found == null) return null;
            level = Children(found);
        }
        return found;
    }

    /// <summary>
    /// Yields active children in transform order. An inactive child and everything below it stay
    /// out of both Find and Show.
    /// </summary>
    static IEnumerable<GameObject> Children(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var c = go.transform.GetChild(i).gameObject;
            if (c.activeSelf) yield return c;
        }
    }

    /// <summary>The active objects under PATH (all roots when empty) as an indented tree.</summary>
    public static string Show(string path = "")
    {
        var sb = new StringBuilder();
        if (string.IsNullOrEmpty(path))
        {
            // With no path, the tree lists all active roots. The lines that GUILayout recorded as
            // drawn follow under an "OnGUI" heading.
            Tree(sb, Player.Roots.Where(g => g != null && g.activeSelf), 0);
            if (GUILayout.Drawn.Count > 0) sb.Append("OnGUI\n");
            foreach (var drawn in GUILayout.Drawn) sb.Append("  ").Append(drawn).Append('\n');
        }
        else
        {
            var go = Find(path);
            if (go == null) return "no active object " + path + "\n";
            // The chosen object is printed with its plain name, without "#N", and its children are
            // printed one level deeper.
            Line(sb, go, go.name, 0);
            Tree(sb, Children(go), 1);
        }
        return sb.ToString();
    }

    static void Tree(StringBuilder sb, IEnumerable<GameObject> objects, int depth)
    {
        // Counts names per level: the first "Item" prints as "Item", the second as "Item#1".
        var seen = new Dictionary<string, int>();
        foreach (var go in objects.ToList())
        {
            seen.TryGetValue(go.name, out int n);
            // The count goes up before the Folded check, so a folded label still takes its number.
            // This keeps "#N" in step with Find, which counts all active siblings.
            seen[go.name] = n + 1;
            if (Folded(go)) continue;
            Line(sb, go, n == 0 ? go.name : go.name + "#" + n, depth);
            // An object with zero scale gets its own line but none for its children.
            if (!Hidden(go)) Tree(sb, Children(go), depth + 1);
        }
    }

    /// <summary>A Button's, InputField's, Toggle's or Dropdown's own label child is shown on its parent's line.</summary>
    static bool Folded(GameObject go)
    {
        var p = go.transform.parent;
        // A child is folded only if it is a leaf named "Text" or "Label" and is the exact Text
        // that Label(parent) returns. Any other child with the same name still gets its own line.
        return p != null && go.transform.childCount == 0 && (go.name == "Text" || go.name == "Label") &&
               go.GetComponent<Text>() != null && Label(p.gameObject) == go.GetComponent<Text>();
    }

    static Text Label(GameObject go)
    {
        // Only these four control types have a label child.
        if (go.GetComponent<Button>() == null && go.GetComponent<InputField>() == null &&
            go.GetComponent<Toggle>() == null && go.GetComponent<Dropdown>() == null) return null;
        // "Text" is looked up before "Label". An inactive label counts as none, so it is neither
        // folded nor printed on the parent's line.
        var t = go.transform.Find("Text") ?? go.transform.Find("Label");
        return t != null && t.gameObject.activeSelf ? t.GetComponent<Text>() : null;
    }

    static void Line(StringBuilder sb, GameObject go, string name, int depth)
    {
        // Indents two spaces per level of depth.
        sb.Append(' ', depth * 2).Append(name);
        var text = go.GetComponent<Text>();
        if (text != null) sb.Append(' ').Append(Quote(text.text));
        var input = go.GetComponent<InputField>();
        if (input != null) sb.Append(" [input ").Append(Quote(input.text)).Append(']');
        var button = go.GetComponent<Button>();
        if (button != null) sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
        var slider = go.GetComponent<Slider>();
        if (slider != null) sb.Append(" [slider ").Append(F(slider.value)).Append(" of ").Append(F(slider.minValue)).Append("..").Append(F(slider.maxValue)).Append(']');
        var dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null)
            sb.Append(" [dropdown ").Append(dropdown.value).Append(" of ")
              .Append(string.Join(", ", dropdown.options.Select(o => Quote(o.text)))).Append(']');
        var label = Label(go);
        // An empty label is skipped. So is a label whose text equals the InputField's text, which
        // would otherwise print twice.
        if (label != null && label.text != null && label.text != "" && (input == null || label.text != input.text))
            sb.Append(' ').Append(Quote(label.text));
        var image = go.GetComponent<Image>();
        // Sprite names come from Build.Sprite, which names each sprite after its field, so the
        // output shows which field's sprite the Image holds.
        if (image != null && image.sprite != null) sb.Append(" [sprite ").Append(image.sprite.name).Append(']');
        if (image != null && !image.enabled) sb.Append(" [image off]");
        var raw = go.GetComponent<RawImage>();
        if (raw != null && raw.texture != null)
            sb.Append(" [texture ").Append(string.IsNullOrEmpty(raw.texture.name) ? raw.texture.width + "x" + raw.texture.height : raw.texture.name).Append(']');
        var grid = go.GetComponent<GridLayoutGroup>();
        if (grid != null)
            sb.Append(" [grid cell ").Append(F(grid.cellSize.x)).Append('x').Append(F(grid.cellSize.y))
              .Append(" spacing ").Append(F(grid.spacing.x)).Append(',').Append(F(grid.spacing.y)).Append(']');
        var fitter = go.GetComponent<ContentSizeFitter>();
        if (fitter != null) sb.Append(" [fit ").Append(fitter.horizontalFit).Append(']');
        if (Hidden(go)) sb.Append(" [scale 0: hidden]");
        sb.Append('\n');
    }

    /// <summary>A zero scale hides an object and its children, as some windows hide themselves.</summary>
    static bool Hidden(GameObject go) => go.transform.localScale.x == 0 || go.transform.localScale.y == 0;

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: 3 gives "3", 0.5 gives "0.5", 1.234 gives
    /// "1.23".
    /// </summary>
    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// null prints as "" and newlines as \n, so each object stays on one output line.
    /// </summary>
    static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
}
