/*
 * Runs one level from start to result. It reads the chosen level number from PlayerPrefs, applies
 * that level's mode, limits and player start, then drives play every frame. Enemies come from a
 * reusable pool and spawn at random "Path" points up to a cap. Health drains over time and each
 * kill reported through KilledEnemy refills it. A Collect level is won when CollectCoin brings the
 * count to the number of active "Collect" objects; a KillPeople level is won by reaching the kill
 * target before the SetTimer countdown ends. Every outcome goes through GameFinished, and only its
 * first call has any effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Chooses the win rule: collect every coin, or reach a kill count before the timer runs out.
    /// </summary>
    public enum Mode {Collect, KillPeople}
    public Mode mode;

    [Header("MANAGER")]
    [Range(0, 100)] public int enemyToKill;
    [Range(50, 250)] public int killTime;
    [Range(0.01f, 0.05f)] [Space(5)] public float healthTimer;
    [Range(0, 50)] public int maximumEnemyAlive;
    [Range(0, 20)] [Space(5)] public int firstEnemyCount = 5;
    [Range(0, 10)] public float timeBetweenSpawns = 5f;
    /// <summary>
    /// killedEnemy only counts kills in KillPeople mode. activeEnemy goes up in CreateEnemy and
    /// down in KilledEnemy. spawnTime accumulates seconds toward the next spawn.
    /// </summary>
    int killedEnemy;
    int activeEnemy;
    float spawnTime;

    [Header("SLIDERS")]
    [Space(5)] public Slider healthSlider;
    public Slider coinSlider;
    public Slider peopleSlider;
    public Slider timeSlider;
    /// <summary>
    /// totalCoin is counted once in Awake; collectedCoin only rises in Collect mode.
    /// </summary>
    int totalCoin;
    int collectedCoin;

    [Header("HUD OBJECTS")]
    [Space(5)] public GameObject pausedPanel;
    public GameObject completedPanel;
    public GameObject stars;
    /// <summary>
    /// Element 0 is shown on a win and element 1 on a loss.
    /// </summary>
    public GameObject[] moreNext;
    public Text completeText;
    public Text missionText;
    public Button attack1Button;
    public Button attack2Button;
    /// <summary>
    /// Once gameFinished is set, Update stops and later GameFinished calls return at once.
    /// </summary>
    bool paused;
    bool gameFinished;

    [Header("SOUND")]
    [Space(5)] public AudioClip collectSound;
    public AudioClip bloodSound;
    AudioSource sounder;

    [Header("PREFABS")]
    [Space(5)] public GameObject blood;
    public GameObject enemy;
    Transform[] paths;

    /// <summary>
    /// Holds the level number (1 to 12) read from PlayerPrefs; it drives the unlock check and
    /// NextLevel.
    /// </summary>
    int currentLevel;
    GameObject playerObject;
    GamePositions posser;
    Transform playerTransform;
    /// <summary>
    /// Pooled objects are reused once inactive and are never removed from these lists.
    /// </summary>
    List<GameObject> enemyPool = new List<GameObject>();
    List<GameObject> bloodPool = new List<GameObject>();
    Vector3 bloodOffset = new Vector3(0, 2, 0);
    /// <summary>
    /// If the player's y position drops below this value, the player dies; it is set per scene by
    /// DeathHeight.
    /// </summary>
    float deathHeight;

    /// <summary>
    /// Levels 1, 4, 7 and 10 use Apocal positions, 2, 5, 8 and 11 use Forest, and 3, 6, 9 and 12
    /// use Cave. This matches the scene grouping in Levels.GoLevel. Any other stored value,
    /// including the 0 that Main seeds, leaves the inspector values and the player's position
    /// unchanged.
    /// </summary>
    private void SetLevel()
    {
        currentLevel = PlayerPrefs.GetInt("DemonicCreatureLast");
        switch (currentLevel)
        {
            // The argument order is first-enemy count, then maximum alive, then spawn gap, then
            // coins. Level 1 therefore starts with 20 enemies, caps them at 30, spawns every 5 s
            // and enables 3 coins. Collect levels pass an unused kill target of 0 and a kill time
            // of 50.
            case 1: SetStats(Mode.Collect, 0, 50, 0.01f, 20, 30, 5, 3, posser.ApocalPos(5), posser.ApocalDir(5)); break;
            case 4: SetStats(Mode.KillPeople, 15, 170, 0.02f, 15, 35, 3, 0, posser.ApocalPos(6), posser.ApocalDir(6)); break;
            case 7: SetStats(Mode.Collect, 0, 50, 0.03f, 15, 20, 5, 9, posser.ApocalPos(0), posser.ApocalDir(0)); break;
            case 10: SetStats(Mode.KillPeople, 30, 190, 0.03f, 10, 30, 5, 0, posser.ApocalPos(1), posser.ApocalDir(1)); break;
            case 2: SetStats(Mode.KillPeople, 10, 150, 0.01f, 10, 25, 4, 0, posser.ForestPos(2), posser.ForestDir(2)); break;
            case 5: SetStats(Mode.Collect, 0, 50, 0.02f, 15, 25, 9, 7, posser.ForestPos(3), posser.ForestDir(3)); break;
            case 8: SetStats(Mode.KillPeople, 25, 170, 0.03f, 5, 30, 3, 0, posser.ForestPos(4), posser.ForestDir(4)); break;
            case 11: SetStats(Mode.Collect, 0, 50, 0.04f, 10, 20, 8, 13, posser.ForestPos(5), posser.ForestDir(5)); break;
            case 3: SetStats(Mode.Collect, 0, 50, 0.01f, 15, 25, 7, 5, posser.CavePos(1), posser.CaveDir(1)); break;
            case 6: SetStats(Mode.KillPeople, 20, 180, 0.02f, 10, 20, 5, 0, posser.CavePos(2), posser.CaveDir(2)); break;
            case 9: SetStats(Mode.Collect, 0, 50, 0.03f, 10, 20, 9, 11, posser.CavePos(3), posser.CaveDir(3)); break;
            case 12: SetStats(Mode.KillPeople, 35, 200, 0.04f, 15, 25, 4, 0, posser.CavePos(4), posser.CaveDir(4)); break;
        }
    }

    /// <summary>
    /// Writes the level's values into the fields that Awake and Update read, and places and turns
    /// the player. It needs playerObject and posser, so Awake must find both before calling
    /// SetLevel.
    /// </summary>
    private void SetStats(Mode mod, int EnemyToKill, int KillTime, float HealthTimer, int FirstEnemyCount, int MaximumEnemyAlive, float TimeBetweenSpawns, int CoinCount, Vector3 pos, float rotationY)
    {
        mode = mod;
        enemyToKill = EnemyToKill;
        killTime = KillTime;
        healthTimer = HealthTimer;
        firstEnemyCount = FirstEnemyCount;
        maximumEnemyAlive = MaximumEnemyAlive;
        timeBetweenSpawns = TimeBetweenSpawns;

        playerObject.transform.position = pos;
        playerObject.transform.eulerAngles = new Vector3(0, rotationY, 0);
        
        // Coins are enabled here, before Awake counts them by tag. FindGameObjectsWithTag returns
        // only active objects, so this step sets totalCoin.
        if (mod == Mode.Collect) posser.EnableCoins(CoinCount);
        Camera.main.transform.parent = null;
    }

    /// <summary>
    /// The order of steps matters. The player and GamePositions are looked up before SetLevel uses
    /// them. SetLevel runs before the mode branch because it sets mode. Paths are gathered before
    /// the first CreateEnemy, which indexes them.
    /// </summary>
    void Awake()
    {
        // Time.timeScale is global and survives a scene load, so a level left while paused would
        // otherwise start frozen.
        Time.timeScale = 1;
        playerObject = GameObject.FindWithTag("Player");
        playerTransform = playerObject.transform;
        deathHeight = DeathHeight();

        Player player = playerObject.GetComponent <Player>();
        attack1Button.onClick.AddListener (player.Attack1);
        attack2Button.onClick.AddListener (player.Attack2);

        sounder = GetComponent<AudioSource>();
        posser = GetComponent <GamePositions>();
        SetLevel();

        if (mode == Mode.Collect)
        {
            totalCoin = GameObject.FindGameObjectsWithTag("Collect").Length;
            // This also runs the win check. If no coins are active, 0 equals 0 and the level ends
            // at once as a win.
            SetCoinSlider();
            missionText.text = "FIND <color=#ffff00ff>" + totalCoin + " COINS</color> TO UNLOCK NEW LEVEL!\nKILL <color=#ff0000ff>PEOPLE</color> TO STAY ALIVE!";
        }
        else
        {
            peopleSlider.gameObject.SetActive(true);
            timeSlider.gameObject.SetActive(true);
            missionText.text = "KILL <color=#ff0000ff>" + enemyToKill + " PEOPLE</color> IN <color=#ffff00ff>" + killTime + "</color> SECONDS!";
            // The coroutine is started by name so GameFinished can stop it with
            // StopCoroutine("SetTimer").
            StartCoroutine("SetTimer");
            SetPeopleSlider();
        }

        // Invoke runs on scaled time, so pausing delays when the text is hidden.
        Invoke ("DisableMissionText", 4.0f);
        GameObject[] pathObjects = GameObject.FindGameObjectsWithTag("Path");
        paths = new Transform[pathObjects.Length];
        for (int i = 0; i < pathObjects.Length; i++)
        {
            paths[i] = pathObjects[i].transform;
        }

        // Each call raises activeEnemy, which counts toward the cap in Update.
        for (int i = 0; i < firstEnemyCount; i++)
        {
            CreateEnemy();
        }  
	}

	void Update ()
    {
        if (gameFinished) return;
        // spawnTime is not reset while the cap is reached. Once a kill frees a slot and the saved
        // time already exceeds timeBetweenSpawns, a new enemy appears on the next frame.
        if (maximumEnemyAlive > activeEnemy)
        {
            spawnTime += Time.deltaTime;

            if (spawnTime > timeBetweenSpawns)
            {
                CreateEnemy();
                spawnTime = 0;
            }
        }

        // deltaTime is 0 while paused, so health does not drain.
        healthSlider.value -= healthTimer * Time.deltaTime;
        // Falling below the scene's death height also counts as death.
        if (healthSlider.value < 0 || playerTransform.position.y < deathHeight) GameFinished(false, "DEAD!");
        // Escape is read after the gameFinished return, so the game cannot be paused once it has
        // ended.
        if (Input.GetKeyDown (KeyCode.Escape)) SetPaused();
	}

    /// <summary>
    /// Waits 2 s, then ticks every 0.2 s. steps = killTime*5-1 and i runs from steps-1 down to 0,
    /// giving steps ticks. For killTime 150 that is 749 ticks, or 149.8 s, while the slider falls
    /// from 748/749 to 0. Scaled waits mean a pause stops the countdown.
    /// </summary>
    IEnumerator SetTimer()
    {
        yield return new WaitForSeconds (2.0f);
        int steps = killTime * 5 - 1;
        for (int i = steps - 1; i > -1; i--)
        {
            yield return new WaitForSeconds (0.2f);
            timeSlider.value = (float)i / steps;
        }
        GameFinished(false, "TIME'S UP!");
    }

    public void SetPaused()
    {
        paused = !paused;
        pausedPanel.SetActive(paused);
        // A timeScale of 0 freezes deltaTime, WaitForSeconds and Invoke, but Update still runs, so
        // Escape can unpause.
        Time.timeScale = paused ? 0 : 1;
    }

    /// <summary>
    /// Sets the result once, tells Player, shows the result text and the win or loss object, and
    /// opens the completion panel 3 s later.
    /// </summary>
    void GameFinished(bool win, string text)
    {
        if (gameFinished) return;
        gameFinished = true;
        playerObject.GetComponent <Player>().GameFinished(win);
        completeText.text = text;

        if (win)
        {
            stars.SetActive(true);
            int levelLock = PlayerPrefs.GetInt("DemonicCreatureLock");
            // The unlock counter only advances when the current level is the newest unlocked one.
            // With lock 4, winning level 4 stores 5, while winning level 2 leaves it at 4.
            if (levelLock == currentLevel) PlayerPrefs.SetInt("DemonicCreatureLock", levelLock + 1);
            // Stopping the countdown freezes the time slider at the moment of the win.
            if (mode == Mode.KillPeople) StopCoroutine("SetTimer");
        }

        moreNext[win ? 0 : 1].SetActive(true);

        Invoke("SetScreen", 3.0f);
    }

    void SetScreen()
    {
        completedPanel.SetActive(true);
    }

    /// <summary>
    /// At least one "Path" object must exist because paths is indexed directly. Random.Range with
    /// int bounds excludes the upper bound, so each offset axis is a whole number from -2 to 1.
    /// </summary>
    public void CreateEnemy()
    {
        activeEnemy++;
        GameObject pooledEnemy = GetPooledEnemy();
        int path = Random.Range(0, paths.Length);
        Vector3 randOffset = new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2));
        pooledEnemy.transform.position = paths[path].position + randOffset;
        pooledEnemy.SetActive(true);
    }

    /// <summary>
    /// Returns the first inactive enemy or creates a new one. The caller must activate the result
    /// before calling again, or the same object is returned twice.
    /// </summary>
    GameObject GetPooledEnemy()
    {
        for (int i = 0; i < enemyPool.Count; i++)
        {
            if (!enemyPool[i].activeInHierarchy)return enemyPool[i];
        }
        GameObject newEnemy = Instantiate(enemy);
        enemyPool.Add(newEnemy);
        return newEnemy;
    }

    GameObject GetPooledBlood()
    {
        for (int i = 0; i < bloodPool.Count; i++)
        {
            if (!bloodPool[i].activeInHierarchy) return bloodPool[i];
        }
        GameObject newBlood = Instantiate(blood);
        bloodPool.Add(newBlood);
        return newBlood;
    }

    /// <summary>
    /// The sound plays in either mode, but only Collect mode counts the coin.
    /// </summary>
    public void CollectCoin()
    {
        sounder.PlayOneShot(collectSound);

        if (mode == Mode.Collect)
        {
            collectedCoin++;
            SetCoinSlider();
        }
        
    }

    /// <summary>
    /// The float cast avoids integer division, so 2 of 3 coins gives about 0.667. The win fires
    /// only when the count exactly equals the total.
    /// </summary>
    void SetCoinSlider()
    {
        coinSlider.value = (float)collectedCoin / totalCoin;
        if (collectedCoin == totalCoin) GameFinished(true, "COMPLETE!");
    }

    /// <summary>
    /// Places pooled blood 2 units above the kill point, frees a spawn slot by lowering
    /// activeEnemy, and resets health to 1.0.
    /// </summary>
    public void KilledEnemy(Vector3 pos)
    {
        sounder.PlayOneShot(bloodSound);
        GameObject pooledBlood = GetPooledBlood();
        pooledBlood.transform.position = pos + bloodOffset;
        pooledBlood.SetActive (true);
        activeEnemy--;
        healthSlider.value = 1.0f;

        if (mode == Mode.KillPeople) 
        {
            killedEnemy++;
            SetPeopleSlider();
        }
    }

    /// <summary>
    /// With a target of 10, four kills give 0.4. Only the exact target triggers the win, and the
    /// gameFinished guard ignores any repeats.
    /// </summary>
    void SetPeopleSlider()
    {
        peopleSlider.value = (float)killedEnemy / enemyToKill;
        if (killedEnemy == enemyToKill) GameFinished(true, "COMPLETE!");
    }

    public void GoLevels()
    {
        sounder.Play();
        Application.LoadLevel("1Levels");
    }

    public void RestartLevel()
    {
        sounder.Play();
        // Reloads the current scene by its build index.
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// After level 12 the player returns to the main menu. Otherwise the next level number is
    /// stored for SetLevel and the build index rises by one, except that index 4 goes back to 2.
    /// </summary>
    public void NextLevel()
    {
        sounder.Play();
        if (currentLevel == 12)
        {
            Application.LoadLevel("0Main");
        }
        else
        {
            PlayerPrefs.SetInt("DemonicCreatureLast", currentLevel + 1);
            int buildIndex = Application.loadedLevel;
            Application.LoadLevel((buildIndex == 4) ? 2 : buildIndex + 1);
        }
    }

    void DisableMissionText()
    {
        missionText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens one of 63 store searches chosen at random. The int Random.Range excludes 63, so cases
    /// 0 to 62 can all be picked.
    /// </summary>
    public void MoreGames()
    {
        switch (Random.Range(0, 63))
        {
            case 0: Application.OpenURL("market://search?q=ixrono,demon,simulator,3D"); break;
            case 1: Application.OpenURL("market://search?q=ixrono,evil,watcher,simulation,3D"); break;
            case 2: Application.OpenURL("market://search?q=ixrono,golem,simulator,3D"); break;
            case 3: Application.OpenURL("market://search?q=ixrono,oak,tree,simulation,3D"); break;
            case 4: Application.OpenURL("market://search?q=ixrono,spider,simulator,3D"); break;
            case 5: Application.OpenURL("market://search?q=ixrono,giant,rat,simulation,3D"); break;
            case 6: Application.OpenURL("market://search?q=ixrono,giant,viper,simulator,3D"); break;
            case 7: Application.OpenURL("market://search?q=ixrono,dire,wolf,simulation,3D"); break;
            case 8: Application.OpenURL("market://search?q=ixrono,dragonide,simulator,3D"); break;
            case 9: Application.OpenURL("market://search?q=ixrono,hydra,simulation,3D"); break;
            case 10: Application.OpenURL("market://search?q=ixrono,lizard,warrior,simulator,3D"); break;
            case 11: Application.OpenURL("market://search?q=ixrono,mountain,dragon,simulation,3D"); break;
            case 12: Application.OpenURL("market://search?q=ixrono,wyvern,simulator,3D"); break;
            case 13: Application.OpenURL("market://search?q=ixrono,ghoul,simulation,3D"); break;
            case 14: Application.OpenURL("market://search?q=ixrono,mummy,simulator,3D"); break;
            case 15: Application.OpenURL("market://search?q=ixrono,skeleton,knight,simulation,3D"); break;
            case 16: Application.OpenURL("market://search?q=ixrono,undead,simulator,3D"); break;
            case 17: Application.OpenURL("market://search?q=ixrono,vampire,simulation,3D"); break;
            case 18: Application.OpenURL("market://search?q=ixrono,cyclop,simulator,3D"); break;
            case 19: Application.OpenURL("market://search?q=ixrono,goblin,simulation,3D"); break;
            case 20: Application.OpenURL("market://search?q=ixrono,kobold,simulator,3D"); break;
            case 21: Application.OpenURL("market://search?q=ixrono,ogre,simulation,3D"); break;
            case 22: Application.OpenURL("market://search?q=ixrono,brutal,orc,simulator,3D"); break;
            case 23: Application.OpenURL("market://search?q=ixrono,troll,simulation,3D"); break;
            case 24: Application.OpenURL("market://search?q=ixrono,worm,simulator,3D"); break;
            case 25: Application.OpenURL("market://search?q=ixrono,raptor,dino,simulation,3D"); break;
            case 26: Application.OpenURL("market://search?q=ixrono,raptor,queen,simulator,3D"); break;
            case 27: Application.OpenURL("market://search?q=ixrono,tripod,monster,simulation,3D"); break;
            case 28: Application.OpenURL("market://search?q=ixrono,chimera,simulator,3D"); break;
            case 29: Application.OpenURL("market://search?q=ixrono,griffon,simulation,3D"); break;
            case 30: Application.OpenURL("market://search?q=ixrono,harpy,simulator,3D"); break;
            case 31: Application.OpenURL("market://search?q=ixrono,manticore,simulation,3D"); break;
            case 32: Application.OpenURL("market://search?q=ixrono,werewolf,simulator,3D"); break;
            case 33: Application.OpenURL("market://search?q=ixrono,automate,robot,simulation,3D"); break;
            case 34: Application.OpenURL("market://search?q=ixrono,monster,dog,simulator,3D"); break;
            case 35: Application.OpenURL("market://search?q=ixrono,basilisk,simulation,3D"); break;
            case 36: Application.OpenURL("market://search?q=ixrono,black,dragon,simulator,3D"); break;
            case 37: Application.OpenURL("market://search?q=ixrono,centaur,hero,simulation,3D"); break;
            case 38: Application.OpenURL("market://search?q=ixrono,evil,cerberus,simulator,3D"); break;
            case 39: Application.OpenURL("market://search?q=ixrono,flying,monster,simulation,3D"); break;
            case 40: Application.OpenURL("market://search?q=ixrono,dark,elf,simulator,3D"); break;
            case 41: Application.OpenURL("market://search?q=ixrono,darkness,warlord,simulation,3D"); break;
            case 42: Application.OpenURL("market://search?q=ixrono,death,skull,simulator,3D"); break;
            case 43: Application.OpenURL("market://search?q=ixrono,dwarf,king,simulation,3D"); break;
            case 44: Application.OpenURL("market://search?q=ixrono,elf,assassin,simulator,3D"); break;
            case 45: Application.OpenURL("market://search?q=ixrono,mushroom,beast,simulation,3D"); break;
            case 46: Application.OpenURL("market://search?q=ixrono,gargoyle,simulator,3D"); break;
            case 47: Application.OpenURL("market://search?q=ixrono,giant,bat,simulation,3D"); break;
            case 48: Application.OpenURL("market://search?q=ixrono,huge,beetle,simulator,3D"); break;
            case 49: Application.OpenURL("market://search?q=ixrono,giant,crab,simulation,3D"); break;
            case 50: Application.OpenURL("market://search?q=ixrono,huge,scorpion,simulator,3D"); break;
            case 51: Application.OpenURL("market://search?q=ixrono,gnome,warrior,simulation,3D"); break;
            case 52: Application.OpenURL("market://search?q=ixrono,gorgon,simulator,3D"); break;
            case 53: Application.OpenURL("market://search?q=ixrono,demonic,creature,simulation,3D"); break;
            case 54: Application.OpenURL("market://search?q=ixrono,hippogriff,simulator,3D"); break;
            case 55: Application.OpenURL("market://search?q=ixrono,scary,kraken,simulation,3D"); break;
            case 56: Application.OpenURL("market://search?q=ixrono,ugly,monster,simulator,3D"); break;
            case 57: Application.OpenURL("market://search?q=ixrono,minotaur,simulation,3D"); break;
            case 58: Application.OpenURL("market://search?q=ixrono,phoenix,simulator,3D"); break;
            case 59: Application.OpenURL("market://search?q=ixrono,undertaker,simulation,3D"); break;
            case 60: Application.OpenURL("market://search?q=ixrono,unicorn,simulator,3D"); break;
            case 61: Application.OpenURL("market://search?q=ixrono,bird,fighter,simulation,3D"); break;
            case 62: Application.OpenURL("market://search?q=ixrono,sneaky,witch,simulator,3D"); break;
        }
    }

    /// <summary>
    /// Chooses the fall limit from the name of the "Respawn" object, so that object must exist.
    /// Apocal and Village use 0, Cave uses -25, and any other name uses -10.
    /// </summary>
    float DeathHeight()
    {
        switch (GameObject.FindGameObjectWithTag("Respawn").transform.name)
        {
            case "Apocal": return 0;
            case "Cave": return -25;
            case "Village": return 0;
            default: return -10;
        }
    }
}
