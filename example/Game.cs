using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part of the game: builds the scene in code, runs its frames, passes typed commands on as
/// the player's button taps, back key and swipes, and tells what changed on screen.
/// </summary>
public class Game
{
    // Popups that the scene holds hidden until a script shows them.
    static readonly string[] hiddenAtLaunch =
    {
        "offlineEarnerController.offlineEarnerPanel", "offlineEarnerController.coinAnimationPanel",
        "settingsManager.gameExitPanel", "settingsManager.onScreenRewardBtn", "gameStats.updateAvailablePanel",
    };

    // The upgrade buttons: a disabled one calls nothing when tapped.
    static readonly Dictionary<string, string> buttons = new Dictionary<string, string>
    {
        ["speederController.speedUpgradeBtn"] = "speederController.UpgradeBtnState",
        ["greaseController.greaseUpgradeBtn"] = "greaseController.UpgradeBtnState",
        ["offlineEarnerController.OfflinePanelUpgradeBtn"] = "offlineEarnerController.UpgradeBtnState",
    };

    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    Dictionary<string, string> shown;

    /// <summary>Builds the scene of a game launched with its PlayerPrefs in prefsFile (none: a fresh install).</summary>
    public Game(string prefsFile)
    {
        Engine.Launch(prefsFile);
        foreach (Type type in typeof(spin).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
        {
            Component script = Add(type.Name).AddComponent(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                string name = type.Name + "." + field.Name;
                if (field.FieldType == typeof(GameObject)) field.SetValue(script, Add(name, typeof(Animator), typeof(Image), typeof(Button), typeof(AudioSource), typeof(TextMeshProUGUI)));
                if (field.FieldType == typeof(TextMeshProUGUI)) field.SetValue(script, Add(name).AddComponent<TextMeshProUGUI>());
                if (field.FieldType == typeof(Sprite)) field.SetValue(script, new Sprite { name = name });
                if (field.FieldType == typeof(string)) field.SetValue(script, "test-" + field.Name);
            }
        }
        foreach (string name in hiddenAtLaunch) objects[name].SetActive(false);
        Script<background_color_change>().color2 = new Color32(241, 196, 15, 255);
        Script<gameStats>().updateInfoUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "update.json")).AbsoluteUri;
        shown = Look();
    }

    public T Script<T>() where T : Component => objects[typeof(T).Name].GetComponent<T>();

    public GameObject Find(string name) => objects[name];

    /// <summary>
    /// Carries out one command: "Script.method [number]" taps the button that calls it, "back" presses
    /// the back key, "wait SECONDS" lets time pass, "swipe DX DY" swipes from mid-screen. Returns what
    /// changed on screen.
    /// </summary>
    public string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        if (words[0] == "back") Engine.Back();
        else if (words[0] == "wait" && words.Length == 2) Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "swipe" && words.Length == 3) Swipe(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        else if (buttons.TryGetValue(words[0], out string button) && !objects[button].GetComponent<Button>().interactable) return "the button is disabled\n";
        else if (!Tap(words[0].Split('.'), words.Skip(1).Select(int.Parse).Cast<object>().ToArray())) return "no such command: " + command + "\n";
        return Changes();
    }

    /// <summary>Each thing on screen that changed since the last call, a line each.</summary>
    public string Changes()
    {
        Dictionary<string, string> now = Look();
        string changes = string.Concat(now.Where(pair => shown.GetValueOrDefault(pair.Key) != pair.Value).Select(pair => pair.Key + ": " + pair.Value + "\n"));
        shown = now;
        return changes;
    }

    /// <summary>The pointer goes down mid-screen in one frame and comes up DX, DY pixels away in the next.</summary>
    static void Swipe(float dx, float dy)
    {
        Vector3 middle = new Vector3(540, 960, 0);
        Engine.Touch(middle, true);
        Engine.Touch(middle + new Vector3(dx, dy, 0), false);
    }

    bool Tap(string[] button, object[] arguments)
    {
        MonoBehaviour script = button.Length == 2 && objects.TryGetValue(button[0], out GameObject o) ? o.GetComponent<MonoBehaviour>() : null;
        MethodInfo method = script?.GetType().GetMethod(button[1], BindingFlags.Public | BindingFlags.Instance);
        if (method == null || method.GetParameters().Length != arguments.Length) return false;
        method.Invoke(script, arguments);
        Engine.Frame();
        return true;
    }

    GameObject Add(string name, params Type[] components)
    {
        GameObject gameObject = new GameObject(name);
        foreach (Type component in components) gameObject.AddComponent(component);
        return objects[name] = gameObject;
    }

    Dictionary<string, string> Look()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach ((string name, GameObject o) in objects)
        {
            screen[name] = o.activeSelf ? "shown" : "hidden";
            if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) screen[name + " text"] = text.text.Replace("\n", " | ");
            if (o.GetComponent<Button>() is Button button) screen[name + " button"] = button.interactable ? "enabled" : "disabled";
            if (o.GetComponent<Image>() is Image image)
            {
                screen[name + " image"] = image.enabled ? "shown" : "hidden";
                screen[name + " sprite"] = image.sprite?.name;
                screen[name + " colour"] = image.color.ToString();
            }
            if (o.GetComponent<Animator>() is Animator animator)
            {
                screen[name + " animUpward"] = animator.GetBool("animUpward").ToString();
                screen[name + " animDownward"] = animator.GetBool("animDownward").ToString();
            }
        }
        return screen;
    }
}
