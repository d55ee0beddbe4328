/*
 * Plays the example through typed commands and checks its console output with xUnit. The
 * constructor gives each test a fresh prefs file, a fixed random seed and reset static values,
 * since the engine is shared static state. Run sends the output to a buffer and restarts from the
 * menu, where loading clears the previous game's objects, so one test can play several games.
 * Level sets the unlock key and then clicks through to a level. A bare Host.Command call goes on
 * with the game of the last Run, and GameObject lookups in a test see that game's objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job played through the example's scenes and typed commands, with a prefs file of its own.
/// The engine is one static world, so the tests run one at a time.
/// </summary>
[Collection("engine")]
public class GameTests
{
    /// <summary>
    /// Takes the creature to each Path position built by Scenes.Level and uses Attack2 there.
    /// </summary>
    static readonly string[] sweep = { "goto 0 0 50", "click Attack2", "goto 50 0 50", "click Attack2", "goto 100 0 50", "click Attack2" };

    public GameTests()
    {
        // GetTempFileName makes an empty file, which PlayerPrefs reads as holding no keys.
        PlayerPrefs.path = Path.GetTempFileName();
        // Fixes the random sequence so that spawns and store searches repeat from run to run.
        UnityEngine.Random.InitState(7);
        AudioListener.volume = 1;
        Application.quit = false;
    }

    /// <summary>
    /// The output covers everything since Start, including the first scene line.
    /// </summary>
    static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host.Start();
        foreach (string command in commands) Host.Command(command);
        return output.ToString();
    }

    static string Level(int level, params string[] commands)
    {
        // Unlocks up to the chosen level so that its button can be clicked.
        PlayerPrefs.SetInt("DemonicCreatureLock", level);
        return Run(new[] { "click Play", "click Level " + level }.Concat(commands).ToArray());
    }

    static GameObject[] People() => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>
    /// Counts the matches: "Coin 1, Coin 2" split on "Coin " gives three pieces, so 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void FirstLaunchOpensLevelOneOnlyAndARestartKeepsTheLock()
    {
        string first = Run("click Play", "show");
        // The newline shows there is no (locked) suffix, and it also rules out Level 10 to 12.
        Assert.Contains("Level 1\n", first);
        Assert.Contains("Level 2 (locked)", first);
        PlayerPrefs.SetInt("DemonicCreatureLock", 3);
        // The prefs file survives the second Run, so the new lock of 3 is read.
        string again = Run("click Play", "show");
        Assert.Contains("Level 3\n", again);
        Assert.Contains("Level 4 (locked)", again);
    }

    [Fact]
    public void AnAdIsShownOnlyOnceALevelBeyondTheFirstIsOpen()
    {
        Assert.DoesNotContain("ad: shown", Run());
        PlayerPrefs.SetInt("DemonicCreatureLock", 2);
        Assert.Contains("ad: shown", Run());
    }

    /// <summary>
    /// The click sound comes from the button; the scene line is printed when the next frame loads
    /// the level.
    /// </summary>
    [Fact]
    public void PlayOpensLevelSelect() => Assert.EndsWith("sound: click\nscene: 1Levels\n", Run("click Play"));

    [Fact]
    public void SoundOffShowsTheXAndNothingIsHeardUntilItIsOn()
    {
        string output = Run("click Sound", "show", "click Roar", "click Sound", "show", "click Roar");
        Assert.Equal(1, Count(output, "Sound Off"));
        Assert.Equal(1, Count(output, "sound: roar"));
        // The last show ends with the Exit button, since the menu has no creature, and the roar
        // follows it.
        Assert.EndsWith("Exit\nsound: roar\n", output);
    }

    [Fact]
    public void RoarPlaysTheRoar() => Assert.EndsWith("sound: roar\n", Run("click Roar"));

    [Fact]
    public void MoreGamesOpensTheStore() => Assert.EndsWith("url: market://search?q=pub:ixrono\n", Run("click More Games"));

    [Fact]
    public void ExitQuits()
    {
        Assert.EndsWith("quit\n", Run("click Exit"));
        Assert.True(Application.quit);
    }

    [Fact]
    public void LevelsOpenUpToTheLockAndALockedOneDoesNothing()
    {
        PlayerPrefs.SetInt("DemonicCreatureLock", 3);
        string output = Run("click Play", "show", "click Level 4", "click Level 3");
        // Matches the registration order: each level button is followed by its Text, and a locked
        // one by its Lock.
        Assert.Contains("Area 1\nLevel 1\nText\nLevel 2\nText\nLevel 3\nText\nLevel 4 (locked)\nLock\n", output);
        Assert.DoesNotContain("scene: Level1", output);
        Assert.EndsWith("sound: click\nscene: Level3\n", output);
        Assert.Equal(3, PlayerPrefs.GetInt("DemonicCreatureLast"));
    }

    [Fact]
    public void ALockAboveSixOpensTheSecondAreaFirst()
    {
        PlayerPrefs.SetInt("DemonicCreatureLock", 7);
        string output = Run("click Play", "show");
        Assert.Contains("Border: (200, 75)", output);
        Assert.Contains("Area 2\nLevel 7\nText\nLevel 8 (locked)", output);
        Assert.DoesNotContain("Area 1", output);
    }

    [Fact]
    public void AreaTabsSwitchAreasAndTheOpenTabDoesNothing()
    {
        string output = Run("click Play", "click Levels 1-6", "click Levels 7-12", "show");
        Assert.Equal(2, Count(output, "sound: click"));
        Assert.Contains("Border: (200, 75)", output);
        Assert.Contains("Area 2\nLevel 7 (locked)", output);
        Assert.DoesNotContain("Area 1", output);
    }

    [Fact]
    public void EachLevelOpensTheSceneOfItsGroup()
    {
        Assert.EndsWith("scene: Level1\n", Level(10));
        Assert.EndsWith("scene: Level2\n", Level(11));
        Assert.EndsWith("scene: Level3\n", Level(12));
    }

    [Fact]
    public void EscapeLeavesLevelSelectForTheMenu() => Assert.EndsWith("scene: 0Main\n", Run("click Play", "key escape"));

    [Fact]
    public void ALevelIsSetUpFromTheChosenLevel()
    {
        string kill = Level(4, "show", "wait 4", "show");
        Assert.Contains("People: 0.00\nTime: 1.00\nMission: KILL <color=#ff0000ff>15 PEOPLE</color> IN <color=#ffff00ff>170</color> SECONDS!\n", kill);
        Assert.Contains("Creature: (120, 0, -50)", kill);
        Assert.Equal(270, GameObject.FindWithTag("Player").transform.eulerAngles.y);
        // Mission is printed by the first show only, so it is hidden within the four seconds.
        Assert.Equal(1, Count(kill, "Mission"));

        string collect = Level(5, "show");
        Assert.Contains("scene: Level2", collect);
        Assert.Contains("Coins: 0.00\nMission: FIND <color=#ffff00ff>7 COINS</color>", collect);
        Assert.Contains("Creature: (60, 0, -50)", collect);
        // Seven "Coin " lines mean seven active coins, out of the 13 that the Forest scene builds.
        Assert.Equal(7, Count(collect, "Coin "));
        Assert.DoesNotContain("People:", collect);
    }

    [Fact]
    public void PeopleSpawnEachIntervalUpToTheCapAndTheDeadAreReused()
    {
        // 4.9 s is 245 frames; 20 people by then, a 21st by 5.1 s and 30 after a minute.
        Level(1, "wait 4.9");
        Assert.Equal(20, People().Length);
        Host.Command("wait 0.2");
        Assert.Equal(21, People().Length);
        Host.Command("wait 60");
        GameObject[] pool = People();
        Assert.Equal(30, pool.Length);
        Host.Command("goto Path");
        Host.Command("click Attack1");
        int alive = People().Length;
        Host.Command("wait 5.1");
        Assert.Equal(alive + 1, People().Length);
        // People spawned after kills are the same objects reactivated; none are new.
        Assert.Subset(pool.ToHashSet(), People().ToHashSet());
    }

    [Fact]
    public void HealthDrainsAKillRefillsItAndEmptyHealthOrAFallKills()
    {
        // A height of -1 kills in Level1; the result panel shows without Next.
        string output = Level(1, "wait 10", "show", "goto Path", "click Attack1", "show", "goto 0 -1 0", "wait 3", "show");
        Assert.Contains("Health: 0.90", output);
        Assert.Contains("sound: blood\nHealth: 1.00", output);
        Assert.Contains("Result: DEAD!\nRestart\nLevels\nMore Games\n", output);

        Assert.Contains("Result: DEAD!", Level(12, "wait 25.1", "wait 3", "show"));
        // In the Cave scene the creature survives at a height of -24 but not at -26.
        string cave = Level(3, "goto 0 -24 0", "wait 3", "show", "goto 0 -26 0", "wait 3", "show");
        Assert.Equal(1, Count(cave, "DEAD!"));
    }

    [Fact]
    public void CollectingEveryCoinWinsAndOpensTheNextLevelOnlyFromTheHighest()
    {
        // Three coins win level 1; the first one brings the Coins slider to 0.33.
        string output = Level(1, "goto Coin 1", "show", "goto Coin 2", "goto Coin 3", "wait 3", "show");
        Assert.Equal(3, Count(output, "sound: coin"));
        Assert.Contains("Coins: 0.33", output);
        Assert.Contains("Result: COMPLETE!\nStars\nRestart\nLevels\nNext\n", output);
        Assert.Equal(2, PlayerPrefs.GetInt("DemonicCreatureLock"));

        // Winning level 1 again while the lock is 2 does not raise it.
        Run("click Play", "click Level 1", "goto Coin 1", "goto Coin 2", "goto Coin 3");
        Assert.Equal(2, PlayerPrefs.GetInt("DemonicCreatureLock"));
    }

    [Fact]
    public void KillingTheGoalWinsAndStopsTheTimerElseTimeRunsOut()
    {
        string won = Level(2, sweep.Concat(new[] { "wait 3", "show", "wait 5", "show" }).ToArray());
        // Ten kills win level 2, and the time slider stays at 1.00 afterwards.
        Assert.Equal(10, Count(won, "sound: blood"));
        Assert.Contains("People: 1.00\nTime: 1.00\n", won);
        Assert.Contains("Result: COMPLETE!\nStars", won);
        Assert.DoesNotContain("Time: 0.9", won);

        // Only part of the goal is killed, so 155 s later the time is up.
        string lost = Level(2, "wait 60", "goto 0 0 52", "click Attack1", "wait 95", "show");
        Assert.Contains("Time: 0.00", lost);
        Assert.Contains("Result: TIME'S UP!\nRestart\nLevels\nMore Games\n", lost);
    }

    [Fact]
    public void AttacksKillOnlyThePeopleWithinTheirReachUntilTheEnd()
    {
        string output = Level(2, "goto 0 0 56", "click Attack1", "click Attack2");
        // Attacks at (0, 0, 56) leave no person below x 10, but some survive, and each kill plays
        // the blood sound once.
        Assert.DoesNotContain(People(), p => p.transform.position.x < 10);
        Assert.Equal(10 - People().Length, Count(output, "sound: blood"));
        Assert.NotEmpty(People());

        // After the fall, attacks and coins no longer do anything.
        string afterTheEnd = Level(1, "goto 0 -1 0", "goto Path", "click Attack1", "goto Coin 1");
        Assert.DoesNotContain("sound: blood", afterTheEnd);
        Assert.DoesNotContain("sound: coin", afterTheEnd);
    }

    [Fact]
    public void PauseByButtonOrEscapeStopsTime()
    {
        string output = Level(2, "wait 3", "click Pause", "show", "wait 10", "show", "key escape", "wait 1", "key escape", "show", "wait 10", "show");
        // Each show begins with the Health line, so splitting on it gives one piece per show.
        string[] shows = output.Split("Health").Skip(1).ToArray();
        Assert.Contains("Paused", shows[0]);
        // Equal shows mean nothing moved while paused; the first escape resumes, one second passes
        // and the second escape pauses again.
        Assert.Equal(shows[0], shows[1]);
        Assert.Equal(shows[2], shows[3]);
        Assert.NotEqual(shows[1], shows[2]);
        // Escape after the end does not open the pause panel.
        Assert.DoesNotContain("Paused", Level(1, "goto 0 -1 0", "key escape", "show"));
    }

    [Fact]
    public void TheResultPanelShowsThreeSecondsAfterTheEndWithItsButtons()
    {
        // The result shows at 3 s but not at 2.9 s; Next from level 3 opens level 4, which uses
        // the Level1 scene.
        string cave = Level(3, "goto Coin 1", "goto Coin 2", "goto Coin 3", "goto Coin 4", "goto Coin 5", "wait 2.9", "show", "wait 0.1", "show", "click Next");
        Assert.Equal(1, Count(cave, "Result: COMPLETE!"));
        Assert.EndsWith("sound: click\nscene: Level1\n", cave);
        Assert.Equal(4, PlayerPrefs.GetInt("DemonicCreatureLast"));

        // Six rounds of the sweep, each followed by 20 s, and then Next from level 12 lead back to
        // the menu, where the ad is shown.
        string[] last = Enumerable.Repeat(sweep.Append("wait 20"), 6).SelectMany(c => c).Append("click Next").ToArray();
        Assert.EndsWith("scene: 0Main\nad: shown\n", Level(12, last));
        Assert.EndsWith("scene: Level1\n", Level(1, "goto 0 -1 0", "wait 3", "click Restart"));
        Assert.EndsWith("scene: 1Levels\n", Run("click Play", "click Level 1", "goto 0 -1 0", "wait 3", "click Levels"));
    }

    [Fact]
    public void MoreGamesAfterALossOpensOneOfTheStoreSearches()
    {
        // The store search lists several words and ends with 3D.
        Assert.Matches("url: market://search\\?q=ixrono,[a-z,]+,3D\n$", Level(1, "goto 0 -1 0", "wait 3", "click More Games"));
    }
}
