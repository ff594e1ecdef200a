/*
 * Turns one typed command line into engine actions through EngineHost: taps on UI buttons, key
 * presses, trigger and collision events, damage, reflective method calls, activation, scene loads
 * and pausing. Run dispatches on the first word. Commands that change the game fall through to a
 * single EngineHost.Frame call, while quit, key, wait, show, inspect and unknown words return
 * early. Object names are resolved by Find, which the other helpers share, and show and inspect
 * only print state through EngineHost.Write.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's commands, one a line, as README.md lists them. Each command that acts runs one
/// frame after it, as a tap or a key is taken in a frame.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line; returns false once the player quits.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line does nothing and advances no frame.
        if (words.Length == 0)
            return true;
        // The rest of the line after the verb keeps its inner spaces, so names with spaces still
        // resolve: "click BuyInApp 10" gives rest "BuyInApp 10".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "quit":
                EngineHost.Quit();
                return false;
            case "click":
                Click(rest);
                break;
            case "key":
                // The optional third word is a number passed as the second argument, and it
                // defaults to 0 when absent; this case returns without the shared frame step
                // below.
                EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]), words.Length > 2 ? Number(words[2]) : 0f);
                return true;
            case "wait":
                EngineHost.RunSeconds(Number(words[1]));
                return true;
            case "enter":
            case "exit":
                // Both verbs share one call, and the bool picks entry (true) or exit (false).
                EngineHost.Trigger(Find(words[1]), Find(words[2]), words[0] == "enter");
                break;
            case "hit":
                EngineHost.Collide(Find(words[1]), Find(words[2]));
                break;
            case "damage":
                Damage(Find(words[1]), Number(words[2]));
                break;
            case "call":
                Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "on":
            case "off":
                Find(rest).SetActive(words[0] == "on");
                break;
            case "load":
                // The argument is a scene build index, parsed as an integer.
                SceneManager.LoadScene(int.Parse(words[1]));
                break;
            case "pause":
            case "resume":
                EngineHost.Pause(words[0] == "pause");
                break;
            case "show":
                // Show and inspect only print, so they return before the frame step.
                Show();
                return true;
            case "inspect":
                Inspect(Find(rest));
                return true;
            default:
                EngineHost.Write("Unknown command: " + words[0]);
                return true;
        }
        // This is reached only by the verbs that break out of the switch, so each of them advances
        // exactly one frame.
        EngineHost.Frame();
        return true;
    }

    /// <summary>The object of that name, the active one first.</summary>
    public static GameObject Find(string name)
    {
        var named = EngineHost.Objects.Where(o => o.name == name).ToList();
        // With several objects of one name, the first active one wins; when none are active, the
        // first inactive one is returned, so "on" can wake a hidden object.
        var found = named.FirstOrDefault(o => o.activeInHierarchy) ?? named.FirstOrDefault();
        // The exception is not caught here and leaves Run, so a misspelt name ends the command
        // before any frame runs.
        if (found == null)
            throw new ArgumentException("No object named " + name);
        return found;
    }

    static float Number(string word)
    {
        // Invariant culture makes "0.5" parse the same on any machine locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Click(string name)
    {
        // Only active objects count, so a button whose dialog is hidden is reported as missing;
        // the first active object with that name and a Button wins.
        var button = EngineHost.Objects.Where(o => o.name == name && o.activeInHierarchy)
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
            EngineHost.Write("No active button " + name);
        else if (!button.interactable)
            EngineHost.Write("Button " + name + " is not interactable");
        else
            button.onClick.Invoke();
    }

    static void Damage(GameObject enemy, float amount)
    {
        Transform player = GameObject.FindObjectOfType<FPSPlayer>().transform;
        // The hit direction runs from the player to the enemy, and the enemy must carry
        // CharacterDamage.
        enemy.GetComponent<CharacterDamage>().ApplyDamage(amount, enemy.transform.position - player.position, player.position, player, true, false, null, 0f);
    }

    /// <summary>Calls Type.Method on the object's component, as the engine or framework would.</summary>
    static void Call(GameObject target, string typeAndMethod, string[] args)
    {
        // "LevelTriggers.PlayerTriggered" splits into the component's short type name and the
        // method name.
        string[] parts = typeAndMethod.Split('.');
        // First throws when no component on the target has that type name.
        Component component = target.GetComponents<Component>().First(c => c.GetType().Name == parts[0]);
        // Non-public instance methods are included. The first method that takes at least as many
        // parameters as words given, with all the extra ones optional, is used: one word matches
        // Fire(a, b = 1), but three words do not.
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == parts[1] && m.GetParameters().Length >= args.Length
                && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
            values[i] = i < args.Length ? Argument(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
        method.Invoke(component, values);
    }

    static object Argument(string word, Type type)
    {
        // Object and component arguments are given by object name, enums by member name, and
        // everything else is converted with invariant culture, so "10" becomes the int 10.
        if (type == typeof(GameObject))
            return Find(word);
        if (typeof(Component).IsAssignableFrom(type))
            return Find(word).GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, word);
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints what the screen shows: the scene, each active text, the GUI labels, the music.</summary>
    static void Show()
    {
        EngineHost.Write("Scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (var gameObject in EngineHost.Objects.Where(o => o.activeInHierarchy))
        {
            var text = gameObject.GetComponent<Text>();
            if (text != null && text.enabled)
                EngineHost.Write(gameObject.name + ": " + text.text.Replace("\n", " / "));
        }
        foreach (var label in EngineHost.GuiLines)
            EngineHost.Write("GUI: " + label);
        if (SoundManager.instance != null)
        {
            // The music source is the AudioSource on the sound manager's first child.
            var music = SoundManager.instance.transform.GetChild(0).GetComponent<AudioSource>();
            EngineHost.Write("Music: " + (music.clip != null ? music.clip.name : "none")
                + (music.isPlaying ? " playing" : " stopped") + (music.mute ? ", muted" : string.Empty));
        }
    }

    /// <summary>Prints the object's active state and its components' public fields.</summary>
    static void Inspect(GameObject target)
    {
        EngineHost.Write(target.name + (target.activeInHierarchy ? " active" : " inactive") + " at " + target.transform.position
            + " turned " + target.transform.eulerAngles);
        foreach (var component in target.GetComponents<Component>())
        {
            var line = new StringBuilder("  " + component.GetType().Name + ":");
            // Only public instance fields are listed, read through reflection.
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                line.Append(" " + field.Name + "=" + Format(field.GetValue(component)));
            if (component is Animator animator)
                line.Append(" Speed=" + Format(animator.GetFloat("Speed")));
            EngineHost.Write(line.ToString());
        }
    }

    static string Format(object value)
    {
        if (value is UnityEngine.Object unityObject)
            return unityObject ? unityObject.name : "null";
        if (value is Array array)
            return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
