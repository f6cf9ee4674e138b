// Stand-in for the game's Remix options menu: settings keep their value and info, the connector keeps each mod's
// options by id, and the menu elements keep what they are given. No menu is drawn and nothing is saved.
using System.Collections.Generic;
using UnityEngine;

public class OptionInterface
{
    public ConfigHolder config = new ConfigHolder();
    public Menu.Remix.MixedUI.OpTab[] Tabs;

    public virtual void Initialize() { }

    public class ConfigHolder
    {
        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info) =>
            new Configurable<T> { key = key, Value = defaultValue, info = info };
    }
}

public class Configurable<T>
{
    public string key;
    public T Value;
    public ConfigurableInfo info;
}

public class ConfigurableInfo
{
    public string description;

    public ConfigurableInfo(string description, object acceptable = null, string autoTab = "", params object[] tags) =>
        this.description = description;
}

public static class MachineConnector
{
    static Dictionary<string, OptionInterface> registered = new Dictionary<string, OptionInterface>();

    public static void SetRegisteredOI(string modID, OptionInterface oi) => registered[modID] = oi;

    public static OptionInterface GetRegisteredOI(string modID) => registered.TryGetValue(modID, out var oi) ? oi : null;
}

namespace Menu.Remix.MixedUI
{
    public class UIelement
    {
        public string description;
    }

    // An element bound to a setting.
    public class UIconfig : UIelement
    {
        public object cfg;
    }

    public class OpTab
    {
        public string name;
        public List<UIelement> items = new List<UIelement>();

        public OpTab(OptionInterface owner, string name) => this.name = name;

        public void AddItems(params UIelement[] elements) => items.AddRange(elements);
    }

    public class OpLabel : UIelement
    {
        public string text;

        public OpLabel(float posX, float posY, string text) => this.text = text;
    }

    public class OpKeyBinder : UIconfig
    {
        public OpKeyBinder(Configurable<KeyCode> config, Vector2 pos, Vector2 size, bool collisionCheck) => cfg = config;
    }

    public class OpFloatSlider : UIconfig
    {
        public OpFloatSlider(Configurable<float> config, Vector2 pos, int length, byte decimalNum, bool vertical) =>
            cfg = config;
    }
}
