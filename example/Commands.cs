// The example's commands: held keys for some frames, clicks, slider drags, messages and a look at the scene.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(string line)
    {
        // Blank lines and lines whose first word starts with # do nothing, so a command script can
        // hold comment lines.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string Word(int i) => i < words.Length ? words[i] : "";
        // The lookup runs for every command and uses the second word, or "" when there is none;
        // for key commands that word is the frame count and the result goes unused.
        var target = GameObject.Find(Word(1));
        if (words[0] == "show") Show();
        else if (words[0] is "click" or "slide" or "send" && target == null) Console.WriteLine("no active object named " + Word(1));
        else if (words[0] == "click") Click(target, target.GetComponentInChildren<Button>());
        else if (words[0] == "slide" && float.TryParse(Word(2), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) Slide(target.GetComponentInChildren<Slider>(), value);
        else if (words[0] == "send") target.SendMessage(Word(2));
        else if (!Keys(words[0], Word(1))) Console.WriteLine("unknown command: " + line.Trim());
    }

    /// <summary>
    /// Reads keys as KeyCode names joined by +, or - for no key, and count as a number of frames, 1
    /// when absent, so "- 30" just advances thirty frames. It returns false if any name is not a
    /// KeyCode member or the count is not an integer, and Run then reports an unknown command. A
    /// zero or negative count parses and runs no frames.
    /// </summary>
    static bool Keys(string keys, string count)
    {
        var names = keys == "-" ? new string[0] : keys.Split('+');
        int frames = 1;
        // && binds tighter than ||, so an empty count never reaches TryParse and frames keeps its
        // 1.
        if (!names.All(name => Enum.IsDefined(typeof(KeyCode), name)) || count != "" && !int.TryParse(count, out frames)) return false;
        var held = names.Select(Enum.Parse<KeyCode>).ToArray();
        for (int i = 0; i < frames; i++) Engine.Frame(held);
        return true;
    }

    static void Click(GameObject target, Button button)
    {
        if (button == null) Console.WriteLine(target.name + " has no button");
        else if (button.interactable) button.onClick.Invoke();
        else Console.WriteLine(target.name + " is not interactable");
    }

    static void Slide(Slider slider, float value)
    {
        // The slider's object becomes the current selection before the value changes, so it is
        // already selected when the onValueChanged listeners run; the mixer is read after they
        // have run.
        EventSystem.current.SetSelectedGameObject(slider.gameObject);
        slider.value = value;
        Scenes.Mixer.GetFloat("Music", out float music);
        Scenes.Mixer.GetFloat("SFX", out float sfx);
        Console.WriteLine($"mixer: Music {music:0.##} dB, SFX {sfx:0.##} dB");
    }

    static void Show()
    {
        Console.WriteLine(SceneManager.GetActiveScene().path);
        // The roots are copied first, and each root's subtree is printed by the overload below,
        // two spaces deeper per level.
        foreach (var root in Engine.Roots.ToArray()) Show(root.transform, "  ");
    }

    static void Show(Transform transform, string indent)
    {
        var o = transform.gameObject;
        // An inactive object hides its whole subtree, including children that are active
        // themselves.
        if (!o.activeSelf) return;
        var p = transform.position;
        var line = indent + o.name;
        // Positions at the origin are left out; the Portal at 12, 1 prints as Portal (12, 1), with
        // at most two decimals.
        if (p.x != 0 || p.y != 0) line += $" ({p.x:0.##}, {p.y:0.##})";
        if (o.GetComponent<TMP_Text>() is TMP_Text text) line += $" \"{text.text}\"";
        if (o.GetComponent<Slider>() is Slider slider) line += $" = {slider.value:0.##}";
        if (o.GetComponent<Button>() is Button button && !button.interactable) line += " not interactable";
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && !sprite.enabled) line += " hidden";
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++) Show(transform.GetChild(i), indent + "  ");
    }
}
