// Plays the host's part for the stand-in engine: builds the scenes in code, feeds the input that a
// player types, and tells what the screen and the speakers show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Game
{
    public const string Usage = "usage: SECONDS [KEY ...] [AXIS=VALUE ...]  e.g. 0.1 Space, 0.5 aTod=1 uTodown=-0.3, 1";
    const float FrameSeconds = 0.02f;

    /// <summary>The loaded scene's manager script, and its objects by the name of the field that holds them.</summary>
    public static MonoBehaviour Manager { get; private set; }
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    static Game()
    {
        Engine.Scenes["gameE"] = () => Build(new GameObject("managerE").AddComponent<managerE>());
        Engine.Scenes["gameH"] = () => Build(new GameObject("manager").AddComponent<manager>());
    }

    /// <summary>Loads a scene of this game; the first call puts both scenes in the engine's list.</summary>
    public static void Load(string scene) => Engine.Load(scene);

    /// <summary>Gives each public field of the manager an object of its own, named after the field.</summary>
    static void Build(MonoBehaviour script)
    {
        Manager = script;
        Objects.Clear();
        foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(script, new Sprite { name = field.Name });
                continue;
            }
            var obj = Objects[field.Name] = new GameObject(field.Name);
            if (field.FieldType == typeof(GameObject))
            {
                obj.AddComponent<SpriteRenderer>();
                field.SetValue(script, obj);
            }
            else if (field.FieldType == typeof(AudioSource))
            {
                field.SetValue(script, obj.AddComponent<AudioSource>());
            }
            else
            {
                if (field.Name == "adS") obj.AddComponent<adobj>(); else obj.AddComponent<udobj>();
                field.SetValue(script, obj.transform);
            }
        }
    }

    /// <summary>Holds a line's keys and axis values for its seconds, in frames of 0.02 s; false for a
    /// line it cannot read, which changes nothing.</summary>
    public static bool Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = new HashSet<KeyCode>();
        var axes = new Dictionary<string, float>();
        if (words.Length == 0 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
        {
            return false;
        }
        foreach (var word in words[1..])
        {
            var pair = word.Split('=');
            if (pair.Length == 2 && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                axes[pair[0]] = value;
            }
            else if (Enum.TryParse<KeyCode>(word, out var key) && Enum.IsDefined(key))
            {
                keys.Add(key);
            }
            else
            {
                return false;
            }
        }
        Engine.Keys.Clear();
        Engine.Keys.UnionWith(keys);
        Engine.Axes.Clear();
        foreach (var axis in axes) Engine.Axes[axis.Key] = axis.Value;
        for (var frames = (int)Math.Round(seconds / FrameSeconds); frames > 0 && !Engine.QuitRequested; frames--)
        {
            Engine.Frame(FrameSeconds);
        }
        return true;
    }

    /// <summary>What the screen and the speakers show, on one line.</summary>
    public static string Status()
    {
        string Sprite(string name) => Objects[name].GetComponent<SpriteRenderer>().sprite?.name ?? "-";
        string Number(float value, string format = null) => value.ToString(format, CultureInfo.InvariantCulture);
        return $"scene={Engine.Scene} time={Number(Time.timeScale)} title={(Objects["titleObj"].GetComponent<Renderer>().enabled ? "on" : "off")}"
            + $" ani={Sprite("aniObj")} noise={Sprite("noisObj")} noiseVol={Number(Objects["noisSouce"].GetComponent<AudioSource>().volume)}"
            + $" aniVol={Number(Objects["aniSouce"].GetComponent<AudioSource>().volume)}"
            + $" A={Number(Objects["adS"].transform.rotation.z, "F3")} U={Number(Objects["udS"].transform.rotation.z, "F3")}";
    }
}
