/*
 * Drives the example from typed text. The static constructor registers the five scenes in build
 * order, 0Main first. Start queues scene 0 and runs one frame, which builds it and calls Awake and
 * Start. Command looks up the creature by the Player tag, acts on one verb and then advances one
 * frame, so Update, due invokes and queued level loads follow each action; show, the goto error
 * and the help text return without a frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes in build order, starts on the first one and runs the
/// typed commands, each followed by one frame but show.
/// </summary>
public static class Host
{
    /// <summary>
    /// The order of the calls sets the build index: 0Main 0, 1Levels 1, Level1 to Level3 2 to 4.
    /// </summary>
    static Host()
    {
        Application.AddScene("0Main", Scenes.Menu);
        Application.AddScene("1Levels", Scenes.LevelSelect);
        // Each level scene fixes its area name, spot count and coin count; Level1 is Apocal with 7
        // spots and 9 coins.
        Application.AddScene("Level1", () => Scenes.Level("Apocal", 7, 9));
        Application.AddScene("Level2", () => Scenes.Level("Forest", 6, 13));
        Application.AddScene("Level3", () => Scenes.Level("Cave", 5, 11));
    }

    public static void Start()
    {
        Application.LoadLevel(0);
        Application.Frame();
    }

    public static void Command(string line)
    {
        // Splits only at the first space, so "click Level 3" gives the verb click and the name
        // "Level 3" with its space kept.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        GameObject creature = GameObject.FindWithTag("Player");
        string[] xyz = rest.Split(' ');
        // x, y and z start at 0 because they get values only inside the when clauses; seconds is
        // read only in its own case.
        float seconds, x = 0, y = 0, z = 0;
        switch (words[0])
        {
            case "show":
                Show(creature);
                return;
            case "click":
                // Find sees only active objects, so a button under a hidden panel reports no
                // button; a button that is not interactable is skipped silently, but a frame still
                // passes.
                Button button = GameObject.Find(rest)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no button here: " + rest);
                else if (button.interactable) button.onClick.Invoke();
                break;
            case "key" when rest == "escape":
                Input.keyDown = KeyCode.Escape;
                break;
            case "wait" when float.TryParse(rest, out seconds):
                // Counts frames rather than seconds; with the frame after the switch, wait 3 gives
                // round(150) = 150 frames, and a wait under 0.03 still gives one frame.
                for (int i = 1; i < Math.Round(seconds / 0.02); i++) Application.Frame();
                break;
            // This case comes first so that the two goto cases after it can use the creature.
            case "goto" when creature == null:
                Console.WriteLine("no creature here");
                return;
            // A name wins over coordinates; "goto Path" moves to the first active Path. If neither
            // matches, goto falls to the help text.
            case "goto" when GameObject.Find(rest) != null:
                creature.transform.position = GameObject.Find(rest).transform.position;
                break;
            case "goto" when xyz.Length == 3 && float.TryParse(xyz[0], out x) && float.TryParse(xyz[1], out y) && float.TryParse(xyz[2], out z):
                creature.transform.position = new Vector3(x, y, z);
                break;
            default:
                Console.WriteLine("commands: click NAME, key escape, wait SECONDS, goto NAME, goto X Y Z, show");
                return;
        }
        Application.Frame();
    }

    static void Show(GameObject creature)
    {
        foreach (GameObject ui in Scenes.canvas)
        {
            // Also skips objects whose parent panel is hidden.
            if (!ui.activeInHierarchy) continue;
            string text = ui.name;
            if (ui.GetComponent<Text>() != null) text += ": " + ui.GetComponent<Text>().text;
            if (ui.GetComponent<Slider>() != null) text += ": " + ui.GetComponent<Slider>().value.ToString("0.00");
            if (ui.GetComponent<RectTransform>() != null) text += ": " + ui.GetComponent<RectTransform>().anchoredPosition;
            // Objects without a Button give null here, which is not equal to false.
            if (ui.GetComponent<Button>()?.interactable == false) text += " (locked)";
            Console.WriteLine(text);
        }
        // Outside the level scenes no object has the Player tag, so only the UI is listed.
        if (creature == null) return;
        Console.WriteLine("Creature: " + creature.transform.position);
        foreach (GameObject thing in GameObject.FindGameObjectsWithTag("Enemy")) Console.WriteLine(thing.name + ": " + thing.transform.position);
        foreach (GameObject thing in GameObject.FindGameObjectsWithTag("Collect")) Console.WriteLine(thing.name + ": " + thing.transform.position);
    }
}
