// The host example: plays the Unity engine's part for the map editor. It makes the objects of the
// preload and main scenes that the scripts look up, runs frames on the engine stand-in's clock,
// prints Debug.Log to standard output and turns typed commands (see README) into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps one shared table, mMade, of every object it creates, keyed by its slash path. Main
/// registers the scene builders before it loads "preload" and then reads one command per line. Run
/// turns each command into button calls or input state. Main then runs three frames, so the scene
/// scripts see that input in their updates.
/// </summary>
public static class Host
{
    // Each top menu with the items that TopMenuScript.on_miClick handles
    static readonly string[][] MENUS =
    {
        new[] { "file", "open", "reload", "save", "exit" },
        new[] { "view", "axes", "ground", "info", "toolbarnav", "toolbarwiring", "toolbarobstacles" },
        new[] { "project", "homebase" },
        new[] { "wiring", "editfile", "edit", "config" },
        new[] { "obstacles", "editfile", "add", "edit", "delete" },
        new[] { "presets", "editfile", "add", "edit", "delete" },
    };

    /// <summary>
    /// Make looks parents up here, so a parent's path must be made before its children's paths. A
    /// path made again replaces the entry.
    /// </summary>
    static Dictionary<string, GameObject> mMade = new Dictionary<string, GameObject>();

    public static int Main()
    {
        // The builders are registered before the first LoadScene, so loading "preload" already
        // finds its builder. That scene holds the single root object "App".
        SceneManager.mSceneBuilders["preload"] = () => Make("App", typeof(App));
        // mMade is never cleared, so if "main" is built again, each path points at the newest
        // object.
        SceneManager.mSceneBuilders["main"] = BuildMain;
        Application.quitting += () => Console.WriteLine("host: application quit");
        SceneManager.LoadScene("preload");
        // Five frames run before any command is read, so the first command meets a scene that has
        // already run its first frames.
        Frames(5);
        string line;
        // The loop ends when the engine quits, when input ends or on the line "quit".
        while (!Engine.mQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit") break;
            // Blank lines and lines starting with # are skipped, which lets a command script carry
            // comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A failing command only prints its message, so one bad line doesn't stop the script
            // that follows it.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("host: " + line + ": " + e.Message);
            }
            // Three frames run after every command, including a failed one, before the next line
            // is read.
            Frames(3);
        }
        return 0;
    }

    static void Frames(int aCount)
    {
        // Stops early once the engine has quit, so no frame runs after quitting.
        for (int i = 0; i < aCount && !Engine.mQuit; i++) Engine.Step();
    }

    static GameObject Make(string aPath, params Type[] aComponents)
    {
        // For example, "Canvas/TopMenu" gets the name "TopMenu" and the parent mMade["Canvas"]. A
        // path with no slash gives -1, and the object stays a root.
        int slash = aPath.LastIndexOf('/');
        GameObject g = new GameObject(aPath.Substring(slash + 1));
        // A parent path that was never made throws KeyNotFoundException. Passing false keeps the
        // child's local position and scale.
        if (slash > 0) g.transform.SetParent(mMade[aPath.Substring(0, slash)].transform, false);
        foreach (Type t in aComponents) g.AddComponent(t);
        mMade[aPath] = g;
        return g;
    }

    /// <summary>
    /// The Image gives the button its image, whose colour Show prints.
    /// </summary>
    static void MakeButton(string aPath) { Make(aPath, typeof(Image), typeof(Button)); }

    static void BuildMain()
    {
        GameObject canvas = Make("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(MainCanvasScript));
        // The canvas is sized to the screen and centred on it.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        canvas.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        Make("Canvas/TopMenu", typeof(RectTransform), typeof(TopMenuScript));
        foreach (string[] menu in MENUS)
        {
            string panel = "Canvas/TopMenu/Panel_mm_" + menu[0];
            MakeButton("Canvas/TopMenu/Button_mm_" + menu[0]);
            // Menu panels start inactive. Pick only finds active objects, so an item can be
            // clicked only after its menu button has shown the panel.
            Make(panel, typeof(Image)).SetActive(false);
            foreach (string item in menu.Skip(1))
            {
                string path = panel + "/Button_mi_" + menu[0] + "_" + item;
                MakeButton(path);
                // Only View items get a check mark child, with the text "x". The View tests read
                // whether it is active.
                if (menu[0] == "view") Make(path + "/Text_check", typeof(Text)).GetComponent<Text>().text = "x";
            }
        }

        Make("Canvas/ToolbarNav", typeof(RectTransform), typeof(ToolbarNavScript));
        foreach (string b in new[] { "Plus", "Minus", "Up", "Down", "Left", "Right", "Center" })
            MakeButton("Canvas/ToolbarNav/Button_" + b);

        // Each toolbar gets a ScrollView/Viewport/Content chain. The tests look for list entries
        // under Content.
        MakeToolbar("ToolbarWiring", typeof(ToolbarWiringScript), "edit", "config");
        MakeToolbar("ToolbarObstacles", typeof(ToolbarObstaclesScript), "add", "edit", "delete");
        Make("Canvas/TextInfo", typeof(Text));

        // The mouse command turns object positions into screen points through Camera.main.
        Make("Main Camera", typeof(Camera)).transform.position = new Vector3(0, 1, -10);
        Make("EventSystem", typeof(EventSystem));
    }

    static void MakeToolbar(string aName, Type aScript, params string[] aButtons)
    {
        string path = "Canvas/" + aName;
        Make(path, typeof(RectTransform), aScript);
        Make(path + "/ScrollView", typeof(RectTransform));
        Make(path + "/ScrollView/Viewport", typeof(RectTransform));
        Make(path + "/ScrollView/Viewport/Content", typeof(RectTransform));
        foreach (string b in aButtons) MakeButton(path + "/Button_" + b);
    }

    static void Run(string aLine)
    {
        // Empty words are dropped, so repeated spaces don't shift the arguments. a[0] is the
        // command.
        string[] a = aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "click":
                // The path may hold spaces. A trailing number picks the Nth match. A button that
                // is not interactable is reported and not clicked.
                string path = PathOf(a, 1, out int index);
                Button button = Pick<Button>(path, index);
                if (button.interactable) button.onClick.Invoke();
                else Console.WriteLine("host: " + path + " is not interactable");
                break;
            case "type":
                // The line is split into at most three parts, so the typed text keeps its spaces.
                // A literal \n becomes a newline, and missing text types an empty string.
                string[] parts = aLine.Split(' ', 3);
                InputField field = Pick<InputField>(a[1], 0);
                field.ActivateInputField();
                field.text = parts.Length > 2 ? parts[2].Replace("\\n", "\n") : "";
                break;
            case "choose":
                Pick<Dropdown>(a[1], 0).value = int.Parse(a[2]);
                break;
            case "key":
                // All the named keys go down in one frame and come up together afterwards. "key
                // Escape Return" therefore presses both keys at once.
                foreach (string k in a.Skip(1)) Input.SetKey(Key(k), true);
                Frames(1);
                foreach (string k in a.Skip(1)) Input.SetKey(Key(k), false);
                break;
            case "hold":
            case "release":
                // The key stays down across later commands until "release". For example, "hold
                // LeftControl", then a mouse click, then "release LeftControl".
                Input.SetKey(Key(a[1]), a[0] == "hold");
                break;
            case "mouse":
                int mb = int.Parse(a[1]);
                // With exactly two numbers after the button, they are screen coordinates: "mouse 0
                // 100 200". Any other words form an object path. Its world position is projected
                // to the screen, and the depth is dropped. The button is down for one frame.
                Input.mousePosition = a.Length == 4 && float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(a[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)
                    ? new Vector3(x, y, 0) : Flat(Camera.main.WorldToScreenPoint(Found(string.Join(" ", a.Skip(2))).transform.position));
                Input.SetMouseButton(mb, true);
                Frames(1);
                Input.SetMouseButton(mb, false);
                break;
            case "drag":
                int db = int.Parse(a[1]);
                // Pressed at the start point for one frame, then moved in ten equal steps. For
                // example, "drag 0 0 0 100 0" passes x = 10, 20, ..., 100, and the button is
                // released at the end point.
                Input.mousePosition = new Vector3(F(a[2]), F(a[3]), 0);
                Input.SetMouseButton(db, true);
                Frames(1);
                for (int i = 1; i <= 10; i++)
                {
                    Input.mousePosition = new Vector3(F(a[2]) + (F(a[4]) - F(a[2])) * i / 10, F(a[3]) + (F(a[5]) - F(a[3])) * i / 10, 0);
                    Frames(1);
                }
                Input.SetMouseButton(db, false);
                break;
            case "scroll":
                // Only the vertical wheel delta is set, from the one number given.
                Input.mouseScrollDelta = new Vector2(0, F(a[1]));
                break;
            case "touch":
                Touches(a.Skip(1).Select(F).ToArray());
                break;
            case "wait":
                // Seconds become frames, rounded. For example, 0.5 s at a frame time of 0.02 s
                // gives 25 frames.
                Frames((int)Math.Round(F(a[1]) / Engine.mDeltaTime));
                break;
            case "show":
                Show(PathOf(a, 1, out int n), n);
                break;
            default:
                Console.WriteLine("host: unknown command " + a[0]);
                break;
        }
    }

    /// <summary>
    /// The invariant culture keeps "0.5" parsing the same under any locale, including comma-decimal
    /// ones.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// The path from word aFrom on (it may hold spaces), less a last word that is a number N.
    /// </summary>
    static string PathOf(string[] a, int aFrom, out int aIndex)
    {
        aIndex = 0;
        // A last number counts as an index only if at least one path word comes before it. "show
        // Foo 2" gives path "Foo" and index 2, while "show 2" gives path "2" and index 0. A failed
        // TryParse also leaves the index at 0.
        bool nth = a.Length > aFrom + 1 && int.TryParse(a[a.Length - 1], out aIndex);
        return string.Join(" ", a.Skip(aFrom).Take(a.Length - aFrom - (nth ? 1 : 0)));
    }

    static Vector3 Flat(Vector3 v) { return new Vector3(v.x, v.y, 0); }

    /// <summary>
    /// Key names are matched without regard to case. An unknown name throws, and Main prints the
    /// error.
    /// </summary>
    static KeyCode Key(string aName) { return (KeyCode)Enum.Parse(typeof(KeyCode), aName, true); }

    /// <summary>
    /// The Nth object that GameObject.Find's rules match for aPath, active ones first.
    /// </summary>
    static GameObject Found(string aPath, int aIndex = 0)
    {
        // The second search keeps only objects that are not active in the hierarchy, so no object
        // is counted twice. The index runs through the active ones first. No match at that index
        // throws.
        GameObject g = GameObject.FindAll(aPath, false).Concat(GameObject.FindAll(aPath, true).Where(o => !o.activeInHierarchy)).ElementAtOrDefault(aIndex);
        if (g == null) throw new ArgumentException("no object " + aPath);
        return g;
    }

    /// <summary>
    /// The Nth active object that GameObject.Find's rules match for aPath and that has a T.
    /// </summary>
    static T Pick<T>(string aPath, int aIndex) where T : Component
    {
        // Objects without a T are dropped before counting, so the index counts only matches that
        // have one.
        T found = GameObject.FindAll(aPath, false).Select(g => g.GetComponent<T>()).Where(c => c != null).ElementAtOrDefault(aIndex);
        if (found == null) throw new ArgumentException("no active " + typeof(T).Name + " " + aPath + " [" + aIndex + "]");
        return found;
    }

    /// <summary>
    /// One finger (4 numbers) or two fingers (8 numbers) go down, move in ten frames and lift.
    /// </summary>
    static void Touches(float[] v)
    {
        // Every four numbers are one finger's start x, start y, end x and end y. Numbers left over
        // past a multiple of four are ignored.
        int n = v.Length / 4;
        Touch[] t = new Touch[n];
        // Twelve frames: step 0 is Began at the start, steps 1 to 10 are Moved, and step 11 is
        // Ended. The fraction is capped at 1, so step 11 repeats the end point with a zero delta.
        for (int step = 0; step <= 11; step++)
        {
            for (int f = 0; f < n; f++)
            {
                float k = Math.Min(step, 10) / 10f;
                Vector2 p = new Vector2(v[4 * f] + (v[4 * f + 2] - v[4 * f]) * k, v[4 * f + 1] + (v[4 * f + 3] - v[4 * f + 1]) * k);
                // The delta is measured from the previous frame's position. It is zero on the
                // first frame.
                t[f].deltaPosition = step == 0 ? new Vector2(0, 0) : p - t[f].position;
                t[f].position = p;
                t[f].phase = step == 0 ? TouchPhase.Began : (step == 11 ? TouchPhase.Ended : TouchPhase.Moved);
            }
            // A copy is handed over, so later steps that write into t don't change the touches a
            // frame has already seen.
            Input.touches = (Touch[])t.Clone();
            Frames(1);
        }
        // The touch list is emptied once the gesture ends.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// For example, -0.0004 rounds to -0, and adding 0.0 makes it print as "0.000".
    /// </summary>
    static string V(Vector3 v)
    {
        // Adding 0 turns -0 into 0, so a zero prints without a sign
        return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", Math.Round(v.x, 3) + 0.0, Math.Round(v.y, 3) + 0.0, Math.Round(v.z, 3) + 0.0);
    }

    static void Show(string aPath, int aIndex)
    {
        GameObject g = Found(aPath, aIndex);
        Transform t = g.transform;
        // active shows activeSelf, so a child of a hidden parent can still print True.
        Console.WriteLine("show " + aPath + " active=" + g.activeSelf + " position=" + V(t.position) + " euler=" + V(t.eulerAngles) + " scale=" + V(t.localScale));
        Text text = g.GetComponent<Text>();
        // Newlines are printed as \n, so each field stays on one line. MenuDialogTests.Field reads
        // these lines with a regular expression.
        if (text != null) Console.WriteLine("  text=" + text.text.Replace("\n", "\\n"));
        InputField field = g.GetComponent<InputField>();
        if (field != null) Console.WriteLine("  input=" + field.text.Replace("\n", "\\n"));
        Dropdown dropdown = g.GetComponent<Dropdown>();
        if (dropdown != null) Console.WriteLine("  dropdown value=" + dropdown.value + " options=" + string.Join("|", dropdown.options.Select(o => o.text)));
        Button button = g.GetComponent<Button>();
        if (button != null) Console.WriteLine("  button interactable=" + button.interactable + " color=" + button.image.color);
        Renderer renderer = g.GetComponent<Renderer>();
        if (renderer != null) Console.WriteLine("  material=" + (renderer.sharedMaterial == null ? "none" : renderer.sharedMaterial.name));
    }
}
