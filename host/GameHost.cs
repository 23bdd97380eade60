// The host: does Unity's part for the game's scripts. It boots the game at the main menu, runs
// frames and turns commands into taps, key presses and waits.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    public const float FrameSeconds = 1f / 30;

    /// <summary>A fresh install: empty prefs, scenes registered, scene 1 loaded and started.</summary>
    public static void Boot(int? seed = null)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        Scenes.Register();
        Load(1);
    }

    public static void Load(int buildIndex)
    {
        Application.LoadLevel(buildIndex);
        Frame();
    }

    public static void Frame() => SceneManager.Frame(FrameSeconds);

    /// <summary>
    /// A tap on the active object named name, or on the active Button whose label reads name: it
    /// becomes the selected object and an interactable Button's listeners run; then one frame.
    /// </summary>
    public static void Click(string name)
    {
        GameObject target = GameObject.Find(name) ?? UnityEngine.Object.FindObjectsOfType<Button>()
            .Where(b => b.transform.childCount > 0 && b.transform.GetChild(0).GetComponent<Text>()?.text == name)
            .Select(b => b.gameObject).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("nothing to click: " + name);
            return;
        }
        EventSystem.current.SetSelectedGameObject(target);
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable)
            button.onClick.Invoke();
        Frame();
    }

    public static void Key(string key)
    {
        Input.pressed = Enum.Parse<KeyCode>(key);
        Frame();
    }

    public static void Type(string name, string text) => GameObject.Find(name).GetComponent<InputField>().text = text;

    public static void Slide(string name, float value)
    {
        Slider slider = GameObject.Find(name).GetComponent<Slider>();
        slider.value = value;
        slider.onValueChanged.Invoke(value);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++)
            Frame();
    }

    /// <summary>The active subtree of name, a line an object, with what its UI shows.</summary>
    public static string Show(string name)
    {
        GameObject root = GameObject.Find(name);
        if (root == null)
            return "nothing to show: " + name + "\n";
        var lines = new StringBuilder();
        Describe(root.transform, 0, lines);
        return lines.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder lines)
    {
        lines.Append(new string(' ', depth * 2)).Append(t.name);
        if (t.GetComponent<Text>() is Text text)
            lines.Append(" \"").Append(text.text).Append(text.enabled ? "\"" : "\" (hidden)");
        if (t.GetComponent<Image>()?.sprite is Sprite sprite)
            lines.Append(" [").Append(sprite.name).Append(']');
        if (t.GetComponent<Button>() is Button button && !button.interactable)
            lines.Append(" (not interactable)");
        if (t.GetComponent<Slider>() is Slider slider)
            lines.Append(" value ").Append(slider.value.ToString(CultureInfo.InvariantCulture));
        if (t.GetComponent<InputField>() is InputField field)
            lines.Append(" input \"").Append(field.text).Append('"');
        if (t.GetComponent<SkinnedMeshRenderer>() is SkinnedMeshRenderer renderer)
            lines.Append(renderer.enabled ? " renderer on" : " renderer off");
        lines.Append('\n');
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                Describe(t.GetChild(i), depth + 1, lines);
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "quit": return false;
            case "click": Click(rest); break;
            case "key": Key(rest); break;
            case "type": Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "slide": Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "show": Console.Write(Show(rest)); break;
            default: Console.WriteLine("commands: click NAME, key KEYCODE, type NAME TEXT, slide NAME VALUE, wait SECONDS, show NAME, quit"); break;
        }
        return true;
    }
}
