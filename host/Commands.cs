using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands of the start, one a line: send, tap, set, gui, wait, show and # comments.
/// Every command runs at least one frame.
/// </summary>
public static class Commands
{
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null) Execute(line, output);
    }

    public static void Execute(string line, TextWriter output)
    {
        string text = line.Trim();
        if (text.Length == 0 || text.StartsWith("#")) return;
        string[] words = text.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "send":
                GameObject target = Find(words[1], output);
                if (target is not null) target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
                Engine.Step();
                break;
            case "tap":
                GameObject tapped = words.Length > 1 ? Find(words[1], output) : null;
                if (words.Length == 1 || tapped is not null)
                {
                    Engine.Tap(tapped);
                    Engine.Step();
                }
                Engine.Step();
                break;
            case "set":
                GameObject widget = Find(words[1], output);
                if (widget is not null) Set(widget, string.Join(" ", words.Skip(2)));
                Engine.Step();
                break;
            case "gui":
                Engine.ClickGUI(text.Substring(4).Trim());
                Engine.Step();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Engine.Step();
                GameObject under = words.Length > 1 ? Find(words[1], output) : null;
                if (words.Length == 1 || under is not null) Show(under, output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>"@path" is that object; anything else goes as text (SendMessage converts it to the method's type).</summary>
    static object Argument(string word)
    {
        return word.StartsWith("@") ? GameObject.Find(word.Substring(1)) : (object)word;
    }

    /// <summary>What a touch does: a Toggle turns on or off, a Slider takes a number, an InputField a text.</summary>
    static void Set(GameObject widget, string value)
    {
        foreach (var toggle in widget.GetComponents<Toggle>()) toggle.isOn = value == "on" || value == "true";
        foreach (var slider in widget.GetComponents<Slider>()) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        foreach (var field in widget.GetComponents<InputField>()) field.text = value;
    }

    /// <summary>As Unity's GameObject.Find: an active object at each part of the path (parts made by the scripts' own lookups count), or null; nothing is made on the way.</summary>
    static GameObject Find(string path, TextWriter output)
    {
        string[] parts = path.Split('/');
        GameObject obj = GameObject.Find(parts[0]);
        foreach (string part in parts.Skip(1))
            obj = obj?.transform.Cast<Transform>().Select(c => c.gameObject).Where(c => c.name == part && c.activeSelf).OrderBy(c => c == null).FirstOrDefault();
        if (obj is null) output.WriteLine("no active object at " + path);
        return obj;
    }

    /// <summary>The screen: the texts of active objects (panels moved off-screen left out), then the IMGUI labels.</summary>
    public static void Show(GameObject under, TextWriter output)
    {
        var lines = new List<string>();
        if (under is not null) Collect(under, under.name, lines);
        else foreach (var root in Engine.Roots.ToArray()) Collect(root, root.name, lines);
        foreach (var label in Engine.GuiLabels) lines.Add("[gui] " + label);
        foreach (var l in lines) output.WriteLine(l);
    }

    static void Collect(GameObject obj, string path, List<string> lines)
    {
        if (!obj.activeSelf || obj.GetComponent<RectTransform>().anchoredPosition.x >= 480) return;
        foreach (var t in obj.GetComponents<Text>())
            if (t.enabled && t.text.Length > 0) lines.Add(path + ": " + t.text.Replace("\n", " / "));
        foreach (Transform child in obj.transform) Collect(child.gameObject, path + "/" + child.name, lines);
    }
}
