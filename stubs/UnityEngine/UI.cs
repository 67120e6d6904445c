// A stand-in for the Unity engine (not part of the game): the UI, TextMeshPro and scene parts that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Action onClick;
    }

    public class Dropdown : Component
    {
        int selected;
        public List<string> options = new List<string>();
        public Action<int> onValueChanged;

        public int value
        {
            get => selected;
            set
            {
                if (selected == value) return;
                selected = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is built at the end of the frame by the builder registered with Engine.AddScene.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }
}
