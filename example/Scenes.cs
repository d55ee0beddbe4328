/*
 * Builds the objects of each scene when the engine loads it, after it has cleared the previous
 * scene's objects. Each builder starts with Canvas, which empties the canvas list and makes the
 * root, so show lists only the current scene's UI. Make registers each object with the engine, UI
 * also appends it to canvas, and MakeButton wires the click. Inspector fields are set directly
 * here, and Awake and Start run only after the builder returns, so the scripts find a complete
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The five scenes, laid out with the objects and inspector values the scripts use. UI objects sit
/// under a "Canvas" object and are kept in canvas, in order, for the show command.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order of registration is the order show prints, and the tests compare that order
    /// literally.
    /// </summary>
    public static readonly List<GameObject> canvas = new List<GameObject>();

    public static void Menu()
    {
        GameObject root = Canvas();
        Main main = Make("Main").AddComponent<Main>();
        // Gives the menu script the AudioSource with the click clip that every scene script gets.
        Sounder(main.gameObject);
        main.roar = new AudioClip { name = "roar" };
        Make("Ads").AddComponent<Ads>();
        MakeButton("Play", root, main.GoLevels);
        MakeButton("Sound", root, main.ChangeSound);
        // Created hidden; it is stored in soundX and is not a button.
        main.soundX = UI("Sound Off", root, false);
        MakeButton("Roar", root, main.WolfRoar);
        MakeButton("More Games", root, main.MoreGames);
        MakeButton("Exit", root, main.ExitGame);
    }

    public static void LevelSelect()
    {
        GameObject root = Canvas();
        Levels levels = Make("Levels").AddComponent<Levels>();
        Sounder(levels.gameObject);
        // The RectTransform is added next to the plain Transform; GetComponent of RectTransform
        // finds only this one, and show prints its anchored position.
        levels.border = UI("Border", root).AddComponent<RectTransform>();
        MakeButton("Levels 1-6", root, () => levels.SetArea(0));
        MakeButton("Levels 7-12", root, () => levels.SetArea(1));
        // Area 1 starts shown and Area 2 hidden.
        levels.areas = new[] { UI("Area 1", root), UI("Area 2", root, false) };
        levels.levelButtons = new Button[12];
        levels.levelTexts = new GameObject[12];
        levels.locks = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            // A copy per pass, so each lambda keeps its own level; capturing i would leave all of
            // them with its final value 12.
            int level = i + 1;
            // i / 6 puts levels 1 to 6 under Area 1 and 7 to 12 under Area 2: i = 6 gives Level 7
            // in areas[1].
            levels.levelButtons[i] = MakeButton("Level " + level, levels.areas[i / 6], () => levels.GoLevel(level));
            // Text and Lock are registered right after their button, so show lists them under it
            // when they are shown.
            levels.levelTexts[i] = UI("Text", levels.levelButtons[i].gameObject, false);
            levels.locks[i] = UI("Lock", levels.levelButtons[i].gameObject, false);
        }
    }

    /// <summary>
    /// A level scene: spots in a row at z = -50, Path objects at z = 50 and coins at z = 100, 20
    /// apart along x, all at y = 0.
    /// </summary>
    public static void Level(string area, int spotCount, int coinCount)
    {
        GameObject root = Canvas();
        GameObject managerObject = Make("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        GamePositions posser = managerObject.AddComponent<GamePositions>();
        Sounder(managerObject);
        manager.collectSound = new AudioClip { name = "coin" };
        manager.bloodSound = new AudioClip { name = "blood" };
        // The Person template is inactive, so tag searches skip it while its Enemy tag is kept.
        manager.enemy = Make("Person", null, false, "Enemy");
        manager.blood = Make("Blood", null, false);
        // The Player tag is how the host and the tests find the creature.
        GameObject creature = Make("Creature", null, true, "Player");
        creature.AddComponent<Player>();
        Make("Camera", creature.transform, true, "MainCamera").AddComponent<Camera>();
        Make(area, null, true, "Respawn");
        // Three Path objects at x 0, 50 and 100, all at z 50.
        for (int i = 0; i < 3; i++) Make("Path", null, true, "Path").transform.position = new Vector3(50 * i, 0, 50);

        Transform[] spots = new Transform[spotCount];
        // Spot i sits at x = 20 i and faces 45 i degrees: i = 6 gives (120, 0, -50) facing 270.
        for (int i = 0; i < spotCount; i++)
        {
            spots[i] = Make("Spot " + (i + 1)).transform;
            spots[i].position = new Vector3(20 * i, 0, -50);
            spots[i].eulerAngles = new Vector3(0, 45 * i, 0);
        }
        // Only the array for this area is filled; the other two stay null.
        if (area == "Apocal") posser.apocalSpots = spots;
        if (area == "Forest") posser.forestSpots = spots;
        if (area == "Cave") posser.caveSpots = spots;
        posser.coins = new GameObject[coinCount];
        for (int i = 0; i < coinCount; i++)
        {
            // Coins start inactive with the Collect tag, coin i at (20 i, 0, 100).
            posser.coins[i] = Make("Coin " + (i + 1), null, false, "Collect");
            posser.coins[i].transform.position = new Vector3(20 * i, 0, 100);
        }

        // Health and Time start full; the other sliders keep the default 0, and People and Time
        // start hidden.
        manager.healthSlider = UI("Health", root).AddComponent<Slider>();
        manager.healthSlider.value = 1;
        manager.coinSlider = UI("Coins", root).AddComponent<Slider>();
        manager.peopleSlider = UI("People", root, false).AddComponent<Slider>();
        manager.timeSlider = UI("Time", root, false).AddComponent<Slider>();
        manager.timeSlider.value = 1;
        manager.missionText = UI("Mission", root).AddComponent<Text>();
        // The attack buttons get no listener here, since MakeButton skips a null click.
        manager.attack1Button = MakeButton("Attack1", root, null);
        manager.attack2Button = MakeButton("Attack2", root, null);
        // Pause and Resume share SetPaused.
        MakeButton("Pause", root, manager.SetPaused);
        manager.pausedPanel = UI("Paused", root, false);
        MakeButton("Resume", manager.pausedPanel, manager.SetPaused);
        MakeButton("Restart", manager.pausedPanel, manager.RestartLevel);
        MakeButton("Levels", manager.pausedPanel, manager.GoLevels);
        manager.completedPanel = UI("Completed", root, false);
        manager.completeText = UI("Result", manager.completedPanel).AddComponent<Text>();
        manager.stars = UI("Stars", manager.completedPanel, false);
        MakeButton("Restart", manager.completedPanel, manager.RestartLevel);
        MakeButton("Levels", manager.completedPanel, manager.GoLevels);
        // Index 0 is Next and 1 is More Games, both hidden at first.
        manager.moreNext = new[] { MakeButton("Next", manager.completedPanel, manager.NextLevel, false).gameObject,
            MakeButton("More Games", manager.completedPanel, manager.MoreGames, false).gameObject };
    }

    /// <summary>
    /// Must be the first call of each builder; otherwise UI from the previous scene would stay in
    /// canvas. The root itself is not added to the list.
    /// </summary>
    static GameObject Canvas()
    {
        canvas.Clear();
        return Make("Canvas");
    }

    /// <summary>
    /// The tag defaults to Untagged, so tag searches do not find untagged objects.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// parent must not be null, since its transform is read.
    /// </summary>
    static GameObject UI(string name, GameObject parent, bool active = true)
    {
        GameObject made = Make(name, parent.transform, active);
        canvas.Add(made);
        return made;
    }

    static Button MakeButton(string name, GameObject parent, Action click, bool active = true)
    {
        Button button = UI(name, parent, active).AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Every scene script object gets a source whose clip is named click.
    /// </summary>
    static void Sounder(GameObject owner)
    {
        owner.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
    }
}
