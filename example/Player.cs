// The host's part: turns the player's actions, one a line, into the stand-in's input over frames,
// and tells what a player would see after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Drag moves the finger over this many frames for each Scene.CellSize of distance, so a
    /// stretch two cells long takes 16 Moved frames.
    /// </summary>
    const int FramesPerCell = 8;
    /// <summary>
    /// How many entries of AudioSource.Heard and Application.OpenedURLs Show has already printed,
    /// so each call lists only what came after the previous one.
    /// </summary>
    static int heard, opened;

    /// <summary> Carries out one action and returns what the player sees after it. </summary>
    public static string Do(string line)
    {
        line = line.Trim();
        // The first word is the verb and the trimmed remainder its argument: "drag Red Start,
        // White Dot 1" gives "drag" and "Red Start, White Dot 1", while "show" with no space
        // leaves rest empty.
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb)
        {
            case "tap": return Tap(rest) + Show();
            case "drag": return Drag(rest.Split(',').Select(s => s.Trim()).ToArray()) + Show();
            case "key":
                // The key name is matched case-insensitively; an unknown name returns at once,
                // with no frames run and no Show.
                if (!Enum.TryParse(rest, true, out KeyCode key)) return "no such key: " + rest + "\n";
                Input.PressKey(key);
                Host.RunSeconds(0.5f);
                return Show();
            case "type":
                // Sets the text directly without running any frames, so nothing reacts to it until
                // a later action runs frames.
                Scene.Find("Level Box").GetComponent<Text>().text = rest;
                return Show();
            case "wait":
                // The invariant culture reads "0.5" with a dot whatever the machine's locale; text
                // that is not a number throws.
                Host.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                return Show();
            case "show": return Show();
            // A blank or all-space line has been trimmed to empty and prints nothing.
            case "": return "";
            default: return "unknown action: " + verb + " (tap NAME, drag NAME, NAME, ..., key K, type TEXT, wait SECONDS, show)\n";
        }
    }

    static string Tap(string name)
    {
        GameObject target = Scene.Find(name);
        if (target == null) return "nothing called '" + name + "' here\n";
        // The one-second run happens whether or not the tap was answered, so a failed tap still
        // lets the game advance.
        string said = UICamera1.instance.Tap(target) ? "" : "'" + name + "' does not answer\n";
        Host.RunSeconds(1);
        return said;
    }

    /// <summary> A finger put down on the first object and moved through the others, cell by cell. </summary>
    static string Drag(string[] names)
    {
        var targets = names.Select(Scene.Find).ToList();
        // The first name that Scene.Find cannot resolve is reported and no touch is sent at all.
        int missing = targets.IndexOf(null);
        if (missing >= 0) return "nothing called '" + names[missing] + "' here\n";
        Vector3 finger = targets[0].transform.position;
        // Two frames at the start position, Began then Moved, come before the finger leaves the
        // first object.
        Touch(TouchPhase.Began, finger);
        Touch(TouchPhase.Moved, finger);
        foreach (GameObject target in targets.Skip(1))
        {
            Vector3 from = finger, to = target.transform.position;
            // Distance in cells times FramesPerCell, rounded up and at least 1: a stretch of 1.5
            // cells gives 12 steps, and a zero-length stretch to the same object gives 1.
            int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(from, to) / Scene.CellSize * FramesPerCell));
            for (int i = 1; i <= steps; i++)
            {
                // Since i runs up to steps, the last frame puts the finger exactly on the target.
                finger = Vector3.Lerp(from, to, (float)i / steps);
                Touch(TouchPhase.Moved, finger);
            }
            // Two more frames with the finger resting on the target before the next stretch starts
            // from there.
            Touch(TouchPhase.Moved, finger);
            Touch(TouchPhase.Moved, finger);
        }
        Touch(TouchPhase.Ended, finger);
        Host.RunSeconds(0.5f);
        return "";
    }

    static void Touch(TouchPhase phase, Vector3 world)
    {
        // One frame is run per call, so each Touch is exactly one frame of input, given in screen
        // coordinates through the main camera.
        Input.SetTouch(phase, Camera.main.WorldToScreenPoint(world));
        Host.Frame();
    }

    /// <summary> What a player sees: open screens, the level, each colour's path, hints, sounds and addresses. </summary>
    public static string Show()
    {
        var s = new StringBuilder();
        // Screens are listed in this fixed order, and only those Scene.Visible reports.
        var screens = new[] { "Menu", "Setting Panel", "Game UI", "Get More Hint", "Pass", "Reward", "Unlock", "Tips", "Coming Soon", "Tips Unlock Challenge" }
            .Where(Scene.Visible).ToList();
        s.AppendLine("screens: " + string.Join(", ", screens));
        if (Scene.Visible("Game UI"))
        {
            s.AppendLine("level: " + Scene.Find("Level Label").GetComponent<UILabel>().text);
            // "none" when the count label is hidden, with a note added when the hint button itself
            // is hidden.
            s.AppendLine("hints: " + (Scene.Visible("Hint Count") ? Scene.Find("Hint Count Label").GetComponent<UILabel>().text : "none") + (Scene.Visible("Hint") ? "" : " (hint button hidden)"));
        }
        if (Scene.Visible("Pass")) s.AppendLine("pass: " + Scene.Find("Pass Label").GetComponent<UILabel>().text);
        if (Scene.Visible("Tips")) s.AppendLine("tip: " + Scene.Find("Tips Label").GetComponent<UILabel>().text);
        if (Scene.Visible("Setting Panel"))
        {
            s.AppendLine("music:" + Scene.Find("Music Label").GetComponent<UILabel>().text + "  sound:" + Scene.Find("Sound Label").GetComponent<UILabel>().text);
        }
        s.Append(Scene.TutorialShown());
        // Null when there is no MakeLevel instance or it has no Map, and then no paths or cell
        // count are printed.
        GameController map = MakeLevel.instance != null && MakeLevel.instance.Map != null ? MakeLevel.instance.Map.GetComponent<GameController>() : null;
        if (map != null && map.gameObject.activeInHierarchy)
        {
            foreach (DotController dot in map.GetComponentsInChildren<DotController>().Where(d => d.gameObject.activeInHierarchy))
            {
                // Each active dot's path, as the names of the cells in its DotComplete list in
                // order.
                s.AppendLine("  " + dot.name + ": " + string.Join(" > ", dot.DotComplete.Select(c => c.name)));
            }
            s.AppendLine("  cells left: " + map.DotCount);
            var hints = map.GetComponentsInChildren<SetPosHint>().Where(h => h.gameObject.activeInHierarchy).Select(h => h.name).ToList();
            if (hints.Count > 0) s.AppendLine("  hint lines: " + string.Join(", ", hints));
        }
        // Prints only the sounds added since the previous Show, then moves the mark to the end of
        // the list.
        var sounds = AudioSource.Heard.Skip(heard).ToList();
        heard = AudioSource.Heard.Count;
        if (sounds.Count > 0) s.AppendLine("heard: " + string.Join(", ", sounds));
        foreach (string url in Application.OpenedURLs.Skip(opened)) s.AppendLine("opened: " + url);
        opened = Application.OpenedURLs.Count;
        if (GUI.labels.Count > 0) s.AppendLine("fps: " + string.Join(" ", GUI.labels));
        // Keys that were never saved read as 0.
        s.AppendLine("saved: level " + PlayerPrefs.GetInt("Level") + ", challenge " + PlayerPrefs.GetInt("LevelChallenger") + ", hints " + PlayerPrefs.GetInt("countHint"));
        return s.ToString();
    }
}
