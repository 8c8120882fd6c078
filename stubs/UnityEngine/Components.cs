// Stand-in for the Unity components the scripts look up: Animator, AudioSource, Sprite,
// UnityEngine.UI's Image and Button, and TextMeshPro's TextMeshProUGUI. They hold their state; the
// host reads it to tell what the screen shows, and a played sound is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine("plays " + name);
    }

    /// <summary>A blank image: there is no art here, only the sprite's name.</summary>
    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
