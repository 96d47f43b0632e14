// The start: does what Unity does when the game's first scene opens, and no more. It creates the scene's
// objects (the UIRoot, the main Camera carrying Root and its AudioSource, the effects camera), runs the
// frame loop, and reads the player's touch and the screen as lines on standard input:
//   click NAME [FUNCTION] | type NAME TEXT | show | wait SECONDS | quit
// (a NAME may hold spaces, as some of the game's buttons do; the last word is a FUNCTION when a script has it)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    public static int Main(string[] args)
    {
        OpenScene();
        FrameLoop.Step();
        return Run(Console.In, Console.Out);
    }

    /// <summary>The first scene: UI Root (2D) / Camera (Camera, UICamera, AudioSource, Root), and CameraFX.</summary>
    public static Root OpenScene()
    {
        GameObject uiRoot = new GameObject("UI Root (2D)");
        UIRoot root = uiRoot.AddComponent<UIRoot>();
        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.transform.parent = uiRoot.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        AudioSource music = camera.AddComponent<AudioSource>();
        Root game = camera.AddComponent<Root>();
        game.UIRoot = root;
        game.BgMusic = music;
        new GameObject("CameraFX").AddComponent<Camera>();
        return game;
    }

    /// <summary>Carries out the typed lines until quit or the end of input.</summary>
    public static int Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "click":
                    if (words.Length < 2) { output.WriteLine("usage: click NAME [FUNCTION]"); break; }
                    string rest = line.Trim().Substring(5).Trim();
                    int last = rest.LastIndexOf(' ');
                    bool function = last > 0 && GameObject.Find("Camera").GetComponentsInChildren<MonoBehaviour>().Any(b => HasMethod(b.gameObject, rest.Substring(last + 1)));
                    output.WriteLine(function ? Click(rest.Substring(0, last), rest.Substring(last + 1)) : Click(rest, "OnClickFunction"));
                    break;
                case "type":
                    if (words.Length < 2) { output.WriteLine("usage: type NAME TEXT"); break; }
                    output.WriteLine(Type(words[1], words.Length > 2 ? words[2] : string.Empty));
                    break;
                case "show":
                    Show(output);
                    break;
                case "wait":
                    float seconds;
                    if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        output.WriteLine("usage: wait SECONDS");
                        break;
                    }
                    FrameLoop.Run(seconds);
                    break;
                case "quit":
                    return 0;
                default:
                    output.WriteLine("unknown command: " + words[0] + " (click, type, show, wait, quit)");
                    break;
            }
            output.Flush();
        }
        return 0;
    }

    /// <summary>NGUI's OnClick to the active object of that name; a placeholder with no receiver is wired as the prefabs wire their buttons.</summary>
    public static string Click(string name, string function)
    {
        GameObject target = Touched(name, function);
        if (target == null) return "no active object " + name;
        Collider collider = target.GetComponents<Collider>().FirstOrDefault();
        if (collider != null && !collider.enabled) return name + " is disabled";
        // a checkbox only flips itself: its prefab also wires it to its window, as a placeholder is wired here;
        // a message with no function (a placeholder's, kept by the guide beside its own) is filled in as the prefab's
        UIButtonMessage empty = target.GetComponents<UIButtonMessage>().FirstOrDefault(m => string.IsNullOrEmpty(m.functionName));
        if (empty != null || !target.GetComponents<MonoBehaviour>().Any(b => !(b is UICheckbox) && b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == "OnClick")))
        {
            GameObject receiver = Owner(target, function);
            for (Transform t = target.transform; t != null && receiver == null; t = t.parent)
            {
                if (HasMethod(t.gameObject, function)) receiver = t.gameObject;
            }
            if (receiver == null) return "no receiver of " + function + " for " + name;
            UIButtonMessage message = empty ?? target.AddComponent<UIButtonMessage>();
            if (message.target == null) message.target = receiver;
            message.functionName = function;
        }
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return "clicked " + name;
    }

    /// <summary>The object that a touch hits: by path, the front-most match; by name, the one on the front-most screen
    /// whose script has the function, made there when that screen is a placeholder prefab that would hold it.</summary>
    private static GameObject Touched(string name, string function)
    {
        string[] path = name.Split('/');
        Transform camera = GameObject.Find("Camera").transform;
        for (int i = camera.childCount - 1; i >= 0; i--)
        {
            GameObject screen = camera.GetChild(i).gameObject;
            if (!screen.activeSelf || (path.Length == 1 && !screen.GetComponentsInChildren<MonoBehaviour>().Any(b => HasMethod(b.gameObject, function)))) continue;
            foreach (Transform t in screen.GetComponentsInChildren<Transform>())
            {
                Transform at = t;
                int k = path.Length - 1;
                while (k >= 0 && at != null && at.name == path[k]) { at = at.parent; k--; }
                if (k < 0) return t.gameObject;
            }
            if (path.Length == 1)
            {
                Transform made = screen.transform.Find(name);
                return made == null ? null : made.gameObject;
            }
        }
        if (path.Length > 1)
        {
            GameObject parent = GameObject.Find(name.Substring(0, name.LastIndexOf('/')));
            Transform made = parent == null ? null : parent.transform.Find(path[path.Length - 1]);
            if (made != null) return made.gameObject;
        }
        return GameObject.Find(name);
    }

    /// <summary>The script that holds the button in one of its fields, and has the function: a prefab wires a button to its owner.</summary>
    private static GameObject Owner(GameObject button, string function)
    {
        foreach (MonoBehaviour script in GameObject.Find("Camera").GetComponentsInChildren<MonoBehaviour>())
        {
            if (!HasMethod(script.gameObject, function)) continue;
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = field.GetValue(script);
                if ((value is GameObject && (GameObject)value == button) || (value is Component && ((Component)value).gameObject == button)) return script.gameObject;
            }
        }
        return null;
    }

    private static bool HasMethod(GameObject go, string method)
    {
        return go.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == method));
    }

    /// <summary>Sets the text of a UIInput.</summary>
    public static string Type(string name, string text)
    {
        GameObject target = GameObject.Find(name);
        UIInput input = target == null ? null : target.GetComponent<UIInput>();
        if (input == null) return "no input " + name;
        input.text = text;
        return "typed " + name;
    }

    /// <summary>The renderer's stand-in: the active objects under the camera, each label's text and each input's value.</summary>
    public static void Show(TextWriter output)
    {
        GameObject camera = GameObject.Find("Camera");
        foreach (Transform child in camera.transform) Print(child, 0, output);
    }

    private static void Print(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeSelf) return;
        string line = new string(' ', depth * 2) + t.name;
        UIInput input = t.GetComponents<UIInput>().FirstOrDefault();
        UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
        if (input != null) line += " [" + input.text + "]";
        else if (label != null && !string.IsNullOrEmpty(label.text)) line += ": " + label.text.Replace("\n", "\\n");
        output.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1, output);
    }
}
