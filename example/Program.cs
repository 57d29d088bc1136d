// Stands in for the engine's scenes (the scene builders) and the headset's input and screen: commands in on stdin, the object tree out.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Builds both scenes and loads scene 1. Stdin is read on a background thread. Each pass of the
    /// main loop runs at most one command and then one 0.01 s frame, so every command is followed
    /// by at least one frame.
    /// </summary>
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.BuildScenes();
        SceneManager.LoadScene(1);
        // Lines cross from the reader thread to the main thread here; only the main thread touches
        // the engine.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string l;
            while ((l = Console.In.ReadLine()) != null) lines.Add(l);
            // Marks end of input, so IsCompleted turns true once every queued line has been taken.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Engine.QuitRequested)
        {
            // TryTake does not block, so frames keep running while no input has arrived. Quit is
            // requested only after the queue is drained.
            if (lines.TryTake(out var line)) Host.Execute(line, Console.Out);
            else if (lines.IsCompleted) Application.Quit();   // end of input
            // Checked again so that no frame runs after a quit command or the end-of-input quit.
            if (!Engine.QuitRequested) Engine.Run(0.01f);    // one frame, on the real clock
        }
        Console.WriteLine("application quit");
        Console.Out.Flush();
        // Exits explicitly; the background reader may still be blocked in ReadLine.
        Environment.Exit(0);
    }
}

public static class Host
{
    // ---- the scenes (engine data: the objects the scenes hold) ----
    public static void BuildScenes()
    {
        Engine.RegisterScene(1, () =>
        {
            Rig();
            new GameObject("OpenMenuView").AddComponent<OpenMenuView>();
        });
        Engine.RegisterScene(2, () =>
        {
            var rig = Rig();
            var vrui = new GameObject("VRUI");
            var tool = vrui.transform.Find("Tool").gameObject;
            // Eight gift slots, Gift0 to Gift7, each with a Button, an Image, and a Text on its
            // Text and MoneyText children.
            for (int i = 0; i < 8; i++)
            {
                var slot = tool.transform.Find("GiftPanel/Panel/Gift" + i).gameObject;
                slot.AddComponent<Button>();
                slot.AddComponent<Image>();
                slot.transform.Find("Text").gameObject.AddComponent<Text>();
                slot.transform.Find("MoneyText").gameObject.AddComponent<Text>();
            }
            tool.AddComponent<ToolMouse>();
            // GiftList finds "VRUI/Tool" itself, so it lives on its own always-active object (its picture coroutines
            // start after VRUI is hidden); made before Pico_psensor so its Start runs before VRUI moves under the rig.
            new GameObject("GiftList").AddComponent<GiftList>();
            var psensor = new GameObject("Pico_psensor").AddComponent<Pico_psensor>();
            // Drop runs before the field is set, so the engine-made VRUI child is removed and only
            // the scene's VRUI remains wired.
            Drop(psensor, "VRUI");
            psensor.VRUI = vrui;
            new GameObject("TestU2A").AddComponent<TestU2A>();
            var turn = new GameObject("CubeRotation").AddComponent<CubeRotation>();
            // Same for both of CubeRotation's fields; they are then pointed at the rig's own Head
            // and Cube.
            Drop(turn, "Head");
            Drop(turn, "Cube");
            turn.Head = rig.transform.Find("Head").gameObject;
            turn.Cube = rig.transform.Find("Cube").gameObject;
            new GameObject("VRCamera").AddComponent<VRCamera>();
            var grey = new GameObject("Controller_Grey");
            var image = grey.AddComponent<Image>();
            // The material comes from Controller_Grey's HS field, so show lists it as
            // material=name on that Image.
            image.material = grey.AddComponent<Controller_Grey>().HS;   // greyed until the pointer is over it
            new GameObject("MyMouse").AddComponent<MyMouse>();
        });
    }

    // The camera rig: head camera with the hidden OutUI / OutVideo overlays, and the Cube the menu hangs under.
    static GameObject Rig()
    {
        var rig = new GameObject("PvrCameraView");
        rig.transform.Find("Head").gameObject.AddComponent<Camera>();
        rig.transform.Find("Head/OutUI").gameObject.SetActive(false);
        rig.transform.Find("Head/OutVideo").gameObject.SetActive(false);
        // The returned transform is not kept; Cube is looked up again when CubeRotation is wired.
        rig.transform.Find("Cube");
        rig.AddComponent<PvrCameraView>();
        return rig;
    }

    // Removes the blank placeholder the engine made for a field the scene wires itself.
    static void Drop(Component c, string field)
    {
        // Child is used so the lookup itself creates nothing. DestroyImmediate removes the object
        // at once rather than at the end of the frame.
        var blank = Child(c.transform, field);
        if (blank != null) Object.DestroyImmediate(blank.gameObject);
    }

    // ---- finding objects without making placeholders ----
    static Transform Child(Transform t, string name)
    {
        // Direct children only, first exact name match; null when none matches.
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name == name) return t.GetChild(i);
        return null;
    }

    /// <summary>
    /// "VRUI/Tool/GiftPanel" matches a root named VRUI, then its child Tool, then GiftPanel. Empty
    /// segments are dropped, so "/VRUI//Tool" is the same as "VRUI/Tool". With two roots of one
    /// name, the last in Roots() order wins. A missing segment stops the walk and gives null.
    /// </summary>
    public static GameObject Lookup(string path)
    {
        var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return null;
        var t = Engine.Roots().LastOrDefault(g => g.name == parts[0])?.transform;
        for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
        return t?.gameObject;
    }

    /// <summary>
    /// Every object of every root tree, parent before children.
    /// </summary>
    static IEnumerable<GameObject> All() => Engine.Roots().SelectMany(g => Tree(g.transform)).Select(t => t.gameObject);
    /// <summary>
    /// Each level's children are read into a list before their subtrees are walked.
    /// </summary>
    static IEnumerable<Transform> Tree(Transform t) =>
        new[] { t }.Concat(Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList().SelectMany(Tree));

    // ---- the screen ----
    public static string Show(string path = null)
    {
        var sb = new StringBuilder();
        // A null or empty path prints every root.
        if (string.IsNullOrEmpty(path)) foreach (var g in Engine.Roots()) Print(sb, g.transform, 0);
        else
        {
            var go = Lookup(path);
            // Ends with a newline like the lines Print writes.
            if (go == null) return "error: no object " + path + "\n";
            Print(sb, go.transform, 0);
        }
        return sb.ToString();
    }

    static void Print(StringBuilder sb, Transform t, int depth)
    {
        var go = t.gameObject;
        // Two spaces per level; an object at depth 2 starts with four spaces. "(inactive)" comes
        // from activeSelf, so an active child under an inactive parent is not marked.
        sb.Append(' ', depth * 2).Append(go.name);
        if (!go.activeSelf) sb.Append(" (inactive)");
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            sb.Append(' ').Append(Describe(c));
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Print(sb, t.GetChild(i), depth + 1);
    }

    static string Describe(Component c)
    {
        string kind = c.GetType().Name;
        switch (c)
        {
            case Text text:
                // Carriage returns are removed and newlines are written as \n, so each object
                // stays on one output line.
                return kind + " \"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"";
            case Image image:
                return kind + " sprite=" + SpriteName(image.sprite) + (image.material != null ? " material=" + image.material.name : "");
            case RawImage raw:
                return kind + " texture=" + (raw.texture != null ? raw.texture.width + "x" + raw.texture.height : "none");
            case Button button:
                return kind + " listeners=" + button.onClick.GetListenerCount();
            default:
                // Other component types print only their type name, for example [Camera].
                return "[" + kind + "]";
        }
    }

    /// <summary>
    /// An unnamed sprite on a 256 by 128 texture shows as 256x128; with no name and no texture it
    /// shows as ?.
    /// </summary>
    static string SpriteName(Sprite s) =>
        s == null ? "none" : !string.IsNullOrEmpty(s.name) ? s.name : s.texture != null ? s.texture.width + "x" + s.texture.height : "?";

    // ---- a person's input ----
    public static void Execute(string line, TextWriter output)
    {
        // Blank lines print nothing. Any other line is echoed as "> line" before it runs,
        // including # comment lines, which then do nothing.
        line = line.Trim();
        if (line.Length == 0) return;
        output.WriteLine("> " + line);
        if (line.StartsWith("#")) return;
        // A null separator splits on any whitespace, and runs of it give no empty words.
        var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a[0])
            {
                // Parsed with the invariant culture, so "0.5" means half a second whatever the
                // locale.
                case "wait": Engine.Run(float.Parse(Arg(a, 1), CultureInfo.InvariantCulture)); break;
                case "show": output.Write(Show(a.Length > 1 ? a[1] : null)); break;
                case "click":
                    {
                        var go = Lookup(Arg(a, 1));
                        var button = go == null ? null : go.GetComponents<Button>().FirstOrDefault();
                        // a[1] exists here because Arg already checked it.
                        if (go == null) output.WriteLine("error: no object " + a[1]);
                        else if (button == null) output.WriteLine("error: no Button on " + a[1]);
                        else button.onClick.Invoke();
                        break;
                    }
                case "call": Call(Arg(a, 1), Arg(a, 2), a.Skip(3).ToArray(), output); break;
                // Key names match without regard to case; an unknown name throws and is reported
                // below.
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(Arg(a, 1), true)); break;
                // Takes a controller number, then a key name.
                case "pvrkey": Pvr_UnitySDKAPI.Controller.Press(int.Parse(Arg(a, 1)), Enum.Parse<Pvr_UnitySDKAPI.Pvr_KeyCode>(Arg(a, 2), true)); break;
                case "psensor": Pvr_UnitySDKAPI.Sensor.State = int.Parse(Arg(a, 1)); break;
                case "enter":
                case "exit":
                    {
                        var go = Lookup(Arg(a, 1));
                        if (go == null) output.WriteLine("error: no object " + a[1]);
                        else if (!(a[0] == "enter" ? ExecuteEvents.PointerEnter(go) : ExecuteEvents.PointerExit(go)))
                            output.WriteLine("error: no pointer handler on " + a[1]);
                        break;
                    }
                case "quit": Application.Quit(); break;
                default: output.WriteLine("error: unknown command " + a[0] + " (wait, show, click, call, key, pvrkey, psensor, enter, exit, quit)"); break;
            }
        }
        catch (Exception e)
        {
            // Exceptions from a reflected call arrive wrapped, so the inner one is shown with its
            // own type and message.
            var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            output.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
        }
    }

    /// <summary>
    /// A missing word throws; Execute turns it into a line such as "error: ArgumentException:
    /// missing argument 1 of click".
    /// </summary>
    static string Arg(string[] a, int i) => i < a.Length ? a[i] : throw new ArgumentException("missing argument " + i + " of " + a[0]);

    // What a button wired in a prefab does: a method on the live component of that type
    // (or, where none is alive, on one added to an inactive blank object).
    static void Call(string typeName, string methodName, string[] args, TextWriter output)
    {
        // Searches only these two assemblies and takes the first type whose simple or full name
        // matches and that is a Component.
        var type = new[] { typeof(OpenMenuView).Assembly, typeof(Engine).Assembly }.SelectMany(x => x.GetTypes())
            .FirstOrDefault(t => (t.Name == typeName || t.FullName == typeName) && typeof(Component).IsAssignableFrom(t));
        if (type == null) { output.WriteLine("error: no component type " + typeName); return; }
        // Public instance and static methods with exactly as many parameters as words given.
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && m.GetParameters().Length == args.Length).ToList();
        if (methods.Count == 0) { output.WriteLine("error: no method " + typeName + "." + methodName + " with " + args.Length + " argument(s)"); return; }
        object[] values = null;
        // values is set inside the lambda, and FirstOrDefault stops at the first overload whose
        // arguments all convert. values therefore holds that overload's converted arguments, and
        // it is null when no overload fits.
        var method = methods.FirstOrDefault(m => (values = Convert(m.GetParameters(), args)) != null);
        if (method == null) { output.WriteLine("error: arguments do not fit " + typeName + "." + methodName); return; }
        var live = All().SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
        // Prefers a component on an object active in the hierarchy, then any live one.
        var target = live.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? live.FirstOrDefault();
        if (target == null)
        {
            var blank = new GameObject(type.Name);
            // The blank object is made inactive before the component is added.
            blank.SetActive(false);
            target = blank.AddComponent(type);
        }
        // A static method gets no target, although one is still found or made above.
        var result = method.Invoke(method.IsStatic ? null : target, values);
        // A returned IEnumerator is run as a coroutine on the target. A non-void result otherwise
        // prints as "= value", or "= null".
        if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        else if (method.ReturnType != typeof(void)) output.WriteLine("= " + (result ?? "null"));
    }

    /// <summary>
    /// Strings pass through unchanged. Enums parse by name without regard to case. Other types use
    /// ChangeType with the invariant culture, so "1.5" gives 1.5 for a float parameter. Any failure
    /// returns null, and Call then tries the next overload.
    /// </summary>
    static object[] Convert(ParameterInfo[] ps, string[] args)
    {
        var values = new object[ps.Length];
        try
        {
            for (int i = 0; i < ps.Length; i++)
            {
                var t = ps[i].ParameterType;
                values[i] = t == typeof(string) ? args[i]
                    : t.IsEnum ? Enum.Parse(t, args[i], true)
                    : System.Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
            }
            return values;
        }
        catch (Exception) { return null; }
    }
}
