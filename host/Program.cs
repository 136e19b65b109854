/*
 * Turns typed console commands into touches and frames for the scenes, and prints a text view of
 * what is on screen. Start must run first: it resets the engine and the Play Games platform,
 * registers the scene builders and loads the main menu. Each command then becomes one or more
 * touch phases, and every phase is set with Input.SetTouch and followed by exactly one
 * Engine.Frame. After a finished gesture, Run clears the touch and runs one more frame. "press"
 * skips that clearing, so its Stationary touch stays set for the commands after it, up to a
 * "release".
 */
using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scenes on the engine stand-in, opens the main menu and plays typed
/// commands, one a line. Screen points are pixels of a 1920x1080 screen, origin bottom left.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Console.WriteLine("commands: tap X Y | hold X Y SECONDS | press X Y | release X Y | drag X1 Y1 X2 Y2 | wait SECONDS | screen | quit");
        string line;
        // The loop stops at the end of input or when Run returns false for "quit".
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    public static void Start()
    {
        // Resets happen before registering, and registering before loading, because LoadScene
        // looks up the builder by name.
        Engine.Reset();
        PlayGamesPlatform.Reset();
        Scenes.Register();
        Engine.LoadScene("MainMenu");
    }

    /// <summary>Plays one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Removing empty entries lets repeated spaces pass, and a blank line is skipped without a
        // frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Every word after the first is parsed as an invariant-culture float, so a non-numeric
        // argument throws here, before the echo. A command with too few numbers throws when n is
        // indexed below.
        float[] n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "tap":
                Touch(TouchPhase.Began, n[0], n[1]);
                Touch(TouchPhase.Ended, n[0], n[1]);
                break;
            case "hold":
                Touch(TouchPhase.Began, n[0], n[1]);
                // One Stationary frame runs per Time.deltaTime step until the steps reach SECONDS,
                // so a hold spans about SECONDS divided by deltaTime frames.
                for (float t = 0; t < n[2]; t += Time.deltaTime) Touch(TouchPhase.Stationary, n[0], n[1]);
                Touch(TouchPhase.Ended, n[0], n[1]);
                break;
            case "press":
                Touch(TouchPhase.Began, n[0], n[1]);
                // The touch is left as Stationary without a frame, and the early return skips
                // ClearTouch, so the finger stays down until a later "release".
                Input.SetTouch(TouchPhase.Stationary, new Vector2(n[0], n[1]));
                return true;
            case "release":
                Touch(TouchPhase.Ended, n[0], n[1]);
                break;
            case "drag":
                Touch(TouchPhase.Began, n[0], n[1]);
                // Eased like a finger, so the drag starts just past the threshold, still on what was touched.
                for (float i = 1, t; i <= 20; i++)
                {
                    // t grows with the square of the step: i=1 gives 0.0025, i=10 gives 0.25 and
                    // i=20 gives exactly 1. A drag from 100 to 500 on x first moves only to 101
                    // and ends on 500.
                    t = i * i / 400;
                    Touch(TouchPhase.Moved, n[0] + (n[2] - n[0]) * t, n[1] + (n[3] - n[1]) * t);
                }
                Touch(TouchPhase.Ended, n[2], n[3]);
                break;
            case "wait":
                Wait(n[0]);
                // Returning here skips ClearTouch, so a touch left by "press" is still set during
                // the wait.
                return true;
            case "screen":
                PrintScreen();
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return true;
        }
        // Every finished gesture ends with a cleared touch and one extra frame that has no touch
        // in it.
        Input.ClearTouch();
        Engine.Frame();
        return true;
    }

    public static void Wait(float seconds)
    {
        // Each frame advances the counter by Time.deltaTime, giving about SECONDS divided by
        // deltaTime frames.
        for (float t = 0; t < seconds; t += Time.deltaTime) Engine.Frame();
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        Input.SetTouch(phase, new Vector2(x, y));
        Engine.Frame();
    }

    /// <summary>
    /// The "0" format rounds each coordinate to a whole pixel.
    /// </summary>
    static string At(Vector3 p) => $"at {p.x:0} {p.y:0}";

    /// <summary>The renderer's stand-in: what a player would see and where to tap it.</summary>
    static void PrintScreen()
    {
        // The checks below form one else-if chain, so each object prints at most one line, and the
        // first match wins: button, toggle, text, item, skill, then world object.
        Console.WriteLine("-- screen: " + Engine.ActiveScene + " --");
        var camera = Camera.main;
        // The active objects are copied into a list before any line is printed.
        foreach (var g in Engine.DrawOrder().Where(g => g.activeInHierarchy).ToList())
        {
            var ui = g.transform.position;
            // A button's or toggle's label is the first Text found on it or below it, such as the
            // "Text" child that Btn creates.
            var label = g.GetComponentInChildren<Text>()?.text;
            var toggle = g.GetComponent<Toggle>();
            var image = g.GetComponent<Image>();
            var text = g.GetComponent<Text>();
            if (g.GetComponent<Button>() is Button b && b.enabled)
                Console.WriteLine($"button \"{label}\" {At(ui)}" + (b.interactable ? "" : " (disabled)"));
            else if (toggle != null && toggle.enabled)
                Console.WriteLine($"toggle \"{label}\" {(toggle.isOn ? "on" : "off")} {At(ui)}");
            else if (text != null && text.enabled && text.text != "" && g.transform.parent?.GetComponent<Selectable>() == null && g.transform.parent?.GetComponent<ItemSlot>() == null)
                Console.WriteLine($"text \"{text.text.TrimEnd('\n').Replace("\n", " / ")}\"");
            else if (image != null && image.enabled && g.name == "Item" && g.transform.parent.GetComponent<ItemSlot>() is ItemSlot slot && slot.ItemData != null)
                Console.WriteLine($"item \"{slot.ItemData.Item.Name}\" x{slot.ItemData.Amount} in {slot.name} {At(ui)}");
            else if (image != null && image.enabled && g.name == "Skill" && g.transform.parent.GetComponent<SkillSlot>() is SkillSlot skill && skill.Skill != null)
                Console.WriteLine($"skill \"{skill.Skill.Name}\"{SkillState(skill)} {At(ui)}");
            else if (camera != null && WorldKind(g) is string kind)
                Console.WriteLine($"{kind} \"{g.name}\" {At(camera.WorldToScreenPoint(g.transform.position))}");
        }
        // Labels kept by the engine are printed after every object.
        foreach (var l in Engine.Labels) Console.WriteLine($"label \"{l}\"");
    }

    static string SkillState(SkillSlot slot)
    {
        // A list slot shows only whether it is locked; every other slot is read as a skill bar
        // slot.
        if (slot is SkillListSlot listSlot) return listSlot.Unlocked ? "" : " (locked)";
        var bar = (SkillBarSlot)slot;
        // Both marks can appear together, as " (active) (cooling)".
        return (GameData.Instance.SkillBarManager.ActiveSkill == bar ? " (active)" : "") + (bar.SkillCooldown.Ready ? "" : " (cooling)");
    }

    static string WorldKind(GameObject g)
    {
        // The hero prints current health over the Health stat, for example "hero 80/100".
        if (g.GetComponent<Player>() is Player p) return $"hero {p.CurrHealth}/{p.GetStat(EStatType.Health)}";
        // An enemy whose controller is disabled is not printed as an enemy and goes on to the tag
        // checks.
        if (g.GetComponent<EnemyController>() is EnemyController e && e.enabled) return e.Enemy == null ? "enemy" : $"enemy {e.Enemy.Name} {e.Enemy.Health}/{e.Enemy.MaxHealth}";
        switch (g.tag)
        {
            case "NPC": return "npc";
            case "Building": return "building";
            // The group's text is read from the EnemyCanvas/GroupInfos/Text path that Scenes.Enemy
            // builds, with its lines joined by commas.
            case "EnemyGroup": return $"enemy group [{g.transform.Find("EnemyCanvas/GroupInfos/Text").GetComponent<Text>().text.TrimEnd('\n').Replace("\n", ", ")}]";
            default: return null;
        }
    }
}
