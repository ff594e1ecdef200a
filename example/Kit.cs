using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code, as the example host has no scene files. Art is a blank
/// placeholder: sprites and materials carry only a name, clips a name and a length.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        if (parent != null)
            gameObject.transform.SetParent(parent, false);
        if (!active)
            gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>A user interface object: its transform is a RectTransform.</summary>
    public static GameObject Panel(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            gameObject.transform.SetParent(parent, false);
        if (!active)
            gameObject.SetActive(false);
        return gameObject;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        var component = Panel(name, parent, active).AddComponent<Text>();
        component.text = text;
        return component;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        return Panel(name, parent, active).AddComponent<Image>();
    }

    /// <summary>A button named after the method it calls, as the player's click command finds it.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var gameObject = Panel(name, parent, active);
        gameObject.AddComponent<Image>();
        var button = gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    public static Animation Animation(string name, Transform parent, bool active = true)
    {
        return Panel(name, parent, active).AddComponent<Animation>();
    }

    public static AudioClip Clip(string name, float length)
    {
        return AudioClip.Create(name, length);
    }

    public static AnimationClip AnimClip(string name, float length)
    {
        return AnimationClip.Create(name, length);
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }
}
