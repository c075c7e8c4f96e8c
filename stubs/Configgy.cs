// Stand-in for Configgy (the in-game config menu library), which no registry here serves: a small
// working replacement, written from the mod's calls, that gathers the [Configgable] static fields of an
// assembly into a menu, presses buttons, picks dropdown options and holds the labels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Configgy.UI.Template;
using UnityEngine;
using UnityEngine.UI;

namespace Configgy
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ConfiggableAttribute : Attribute
    {
        public string Path { get; }
        public string DisplayName { get; }

        public ConfiggableAttribute(string path = "", string displayName = null)
        {
            Path = path;
            DisplayName = displayName;
        }
    }

    // An element of a menu: its folder, its name and the label that it shows
    public abstract class ConfigElement
    {
        public string Path { get; internal set; }
        public string Name { get; internal set; }
        public abstract string Label { get; }

        internal virtual void Build()
        {
        }
    }

    public class ConfigButton : ConfigElement
    {
        private readonly Action onPress;
        private string label;
        private Text text;
        private Button button;

        public ConfigButton(Action onPress, string label = null)
        {
            this.onPress = onPress;
            this.label = label;
        }

        public override string Label => text != null ? text.text : label;

        public void SetLabel(string label)
        {
            this.label = label;
            if (text != null)
            {
                text.text = label;
            }
        }

        // The button's Text and Button, once the menu is built
        public Text GetButtonLabel()
        {
            return text;
        }

        public Button GetButton()
        {
            return button;
        }

        public void Press()
        {
            onPress();
        }

        // A frame that holds the button and its text
        internal override void Build()
        {
            GameObject frame = new GameObject(Name);
            frame.AddComponent<Frame>();
            GameObject buttonObject = new GameObject(Name + " Button");
            buttonObject.transform.SetParent(frame.transform);
            button = buttonObject.AddComponent<Button>();
            text = buttonObject.AddComponent<Text>();
            text.text = label ?? Name;
        }
    }

    public class ConfigDropdown<T> : ConfigElement
    {
        private readonly T[] values;
        private int picked;

        public ConfigDropdown(T[] values)
        {
            this.values = values;
        }

        // The option picked: the first until one is picked
        public T Value => values[picked];

        public string[] Options => values.Select(value => value.ToString()).ToArray();

        public override string Label => Value.ToString();

        public bool Pick(string option)
        {
            int index = Array.IndexOf(Options, option);
            if (index < 0)
            {
                return false;
            }
            picked = index;
            return true;
        }
    }

    public class ConfigBuilder
    {
        public string GUID { get; }
        public string DisplayName { get; }
        public List<ConfigElement> Elements { get; } = new List<ConfigElement>();

        public ConfigBuilder(string guid, string displayName)
        {
            GUID = guid;
            DisplayName = displayName;
        }

        // Gathers the [Configgable] static fields, public and private, of the calling assembly into this menu
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildAll()
        {
            foreach (Type type in Assembly.GetCallingAssembly().GetTypes())
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ConfiggableAttribute attribute = field.GetCustomAttribute<ConfiggableAttribute>();
                    if (attribute != null && field.GetValue(null) is ConfigElement element)
                    {
                        element.Path = attribute.Path;
                        element.Name = attribute.DisplayName ?? field.Name;
                        element.Build();
                        Elements.Add(element);
                    }
                }
            }
        }
    }
}

namespace Configgy.UI.Template
{
    // The frame around a menu element
    public class Frame : MonoBehaviour
    {
        public Color BorderColor { get; private set; }

        public void SetBorderColor(Color color)
        {
            BorderColor = color;
        }
    }
}
