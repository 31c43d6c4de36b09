// The host's commands: they stand in for the touch screen and the UI of the Unity player.
// Execute runs one command line and returns what it printed; a bad line throws (the caller names
// the line). Used by Program and by the tests alike.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    public const string Help = "commands: wait S | tap X Y [button] | hold X Y | release | key K | stick H V | " +
        "call Type.Method [arg] | set Type.field value | screen | quit";

    public static string Execute(string line)
    {
        StringWriter output = new StringWriter();
        Execute(line, output);
        return output.ToString();
    }

    /// <summary>Runs one command, writing what it prints to output as it goes.</summary>
    public static void Execute(string line, TextWriter output)
    {
        string trimmed = line.Trim();
        string[] words = trimmed.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // Everything after the command's second word, spaces kept (object names, typed text).
        string rest = words.Length > 2 ? trimmed.Substring(trimmed.IndexOf(words[1], words[0].Length, StringComparison.Ordinal) + words[1].Length).Trim() : null;

        switch (words[0])
        {
            case "wait":
                Count(words, 2);
                int frames = (int)Math.Round(Number(words[1]) * 60);
                for (int i = 0; i < frames && !StandIn.QuitRequested; i++) Step(output);
                break;
            case "tap":
                Count(words, 3, 4);
                int button = words.Length > 3 ? (int)Number(words[3]) : 0;
                StandIn.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0));
                StandIn.PressMouse(button);
                Step(output);
                StandIn.ReleaseMouse(button);
                Step(output);
                break;
            case "hold":
                Count(words, 3);
                StandIn.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0));
                StandIn.PressMouse(0);
                Step(output);
                break;
            case "release":
                Count(words, 1);
                StandIn.ReleaseMouse(0);
                Step(output);
                break;
            case "key":
                Count(words, 2);
                if (!Enum.TryParse(words[1], true, out KeyCode key)) throw new ArgumentException("unknown key " + words[1]);
                StandIn.PressKey(key);
                Step(output);
                break;
            case "stick":
                Count(words, 3);
                CnInputManager.SetAxis("Horizontal", Number(words[1]));
                CnInputManager.SetAxis("Vertical", Number(words[2]));
                break;
            case "call":
                if (words.Length < 2) throw new ArgumentException("usage: call Type.Method [arg]");
                Call(words[1], rest);
                break;
            case "set":
                if (words.Length < 3) throw new ArgumentException("usage: set Type.field value");
                SetField(words[1], rest);
                break;
            case "screen":
                Count(words, 1);
                output.Write(Screen());
                break;
            case "quit":
                Count(words, 1);
                if (!StandIn.QuitRequested) Application.Quit();
                break;
            default:
                throw new ArgumentException("unknown command \"" + words[0] + "\"; " + Help);
        }
    }

    /// <summary>One frame, then a line for each scene it loaded.</summary>
    static void Step(TextWriter output)
    {
        StandIn.Frame();
        output.Write(SceneLines());
    }

    /// <summary>"scene N loaded (Name): fighters" for every load not yet reported.</summary>
    public static string SceneLines()
    {
        string text = "";
        foreach (int index in Scenes.Loaded)
        {
            string[] fighters = Object.FindObjectsOfType<Character>().Select(c => c.name + (c.isPlayer ? " (player)" : "")).ToArray();
            text += "scene " + index + " loaded (" + (index < Scenes.Names.Length ? Scenes.Names[index] : "?") + ")" +
                (fighters.Length > 0 ? ": " + string.Join(" vs ", fighters) : "") + "\n";
        }
        Scenes.Loaded.Clear();
        return text;
    }

    /// <summary>What a player reads: every active, enabled Text, rich-text tags removed, one a line.</summary>
    public static string Screen()
    {
        string text = "";
        foreach (Text t in Object.FindObjectsOfType<Text>())
        {
            if (!t.enabled || string.IsNullOrEmpty(t.text)) continue;
            text += Regex.Replace(t.text, "</?(size|b|i|color)(=[^>]*)?>", "").Replace("\n", " | ") + "\n";
        }
        return text;
    }

    /// <summary>A button's click: a public method of the active component of that type.</summary>
    static void Call(string target, string arg)
    {
        (Component component, string member) = Find(target);
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null) throw new ArgumentException("no public method " + target + (arg == null ? "()" : "(arg)"));
        object[] args = arg == null ? new object[0] : new[] { Argument(arg, method.GetParameters()[0].ParameterType) };
        try { method.Invoke(component, args); }
        catch (TargetInvocationException e) { throw new Exception(target + " threw " + e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException); }
    }

    /// <summary>What the buttons' methods take: an int, or a GameObject by name.</summary>
    static object Argument(string arg, Type type)
    {
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(GameObject))
        {
            // Scene objects (inactive ones too) before prefabs, active ones first.
            GameObject found = Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == arg)
                .OrderBy(g => g.transform.root == Prefabs.Holder ? 1 : 0).ThenBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (found == null) throw new ArgumentException("no GameObject named \"" + arg + "\"");
            return found;
        }
        throw new ArgumentException("cannot pass \"" + arg + "\" as " + type.Name);
    }

    /// <summary>A Slider, Toggle or InputField of the active component of that type, set through its
    /// property so the wired events fire; an InputField also ends its edit (onEndEdit).</summary>
    static void SetField(string target, string value)
    {
        (Component component, string member) = Find(target);
        FieldInfo field = null;
        for (Type t = component.GetType(); t != null && field == null; t = t.BaseType)
            field = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (field == null) throw new ArgumentException("no field " + target);
        object control = field.GetValue(component);
        if (control is Slider slider) slider.value = Number(value);
        else if (control is Toggle toggle) toggle.isOn = Bool(value);
        else if (control is InputField input)
        {
            input.text = value;
            input.onEndEdit.Invoke(input.text);
        }
        else throw new ArgumentException(target + " is not a Slider, Toggle or InputField");
    }

    /// <summary>"Type.member" to the first active, enabled component of that type (else an inactive one) and the member name.</summary>
    static (Component, string) Find(string target)
    {
        int dot = target.LastIndexOf('.');
        if (dot <= 0 || dot == target.Length - 1) throw new ArgumentException("expected Type.member, got \"" + target + "\"");
        string typeName = target.Substring(0, dot);
        Type type = new[] { typeof(ManagerGameplay).Assembly, typeof(GameObject).Assembly }
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => (t.Name == typeName || t.FullName == typeName) && typeof(Component).IsAssignableFrom(t));
        if (type == null) throw new ArgumentException("no component type " + typeName);
        // Else one on an inactive object in the scenes, as a button's listener reaches its target.
        Component component = Object.FindObjectsOfType(type).OfType<Component>().FirstOrDefault(c => !(c is Behaviour b) || b.enabled)
            ?? Resources.FindObjectsOfTypeAll<Component>().FirstOrDefault(c => type.IsInstanceOfType(c) && !c.gameObject.activeInHierarchy && c.transform.root != Prefabs.Holder);
        if (component == null) throw new ArgumentException("no active " + typeName);
        return (component, target.Substring(dot + 1));
    }

    static void Count(string[] words, int min, int max = -1)
    {
        if (words.Length < min || words.Length > Math.Max(min, max)) throw new ArgumentException("wrong number of arguments; " + Help);
    }

    static float Number(string word)
    {
        if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) throw new ArgumentException("not a number: " + word);
        return value;
    }

    static bool Bool(string word)
    {
        switch (word.ToLowerInvariant())
        {
            case "true": case "1": case "on": return true;
            case "false": case "0": case "off": return false;
        }
        throw new ArgumentException("not true/false: " + word);
    }
}
