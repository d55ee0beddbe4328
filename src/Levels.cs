/*
 * Level select screen. It reads the unlock counter, locks the buttons of levels not yet reached,
 * and opens one of two areas. When a level is picked, it stores the level number for GameManager
 * and loads the matching scene.
 */
using UnityEngine.UI;
using UnityEngine;

public class Levels : MonoBehaviour
{
    int levelLock;
    public RectTransform border;
    int activeArea;
    public GameObject[] areas;
    public Button[] levelButtons;
    public GameObject[] levelTexts;
    public GameObject[] locks;
    AudioSource sounder;
    
	void Start ()
    {
        Time.timeScale = 1;
        levelLock = PlayerPrefs.GetInt("DemonicCreatureLock");

        // Level i+1 is playable when the lock is at least i+1, so a lock of 4 opens levels 1 to 4.
        for (int i = 0; i < 12; i++)
        {
            if (levelLock < i + 1)
            {
                 levelButtons[i].interactable = false;
                 locks[i].SetActive(true);
            }

            else levelTexts[i].SetActive(true);
        }

        // A lock above 6 opens the second area first.
        if (levelLock > 6) ShowArea(1);
        else ShowArea(0);

        sounder = GetComponent<AudioSource>();
	}

    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Escape)) Application.LoadLevel ("0Main");
    }
	
	public void SetArea (int i)
    {
        if (i == activeArea) return;
        sounder.Play();
        ShowArea(i);
    }

    /// <summary>
    /// activeArea starts at 0, so the first call hides area 0 before showing the chosen one. The
    /// border sits at x -200 for area 0 and x 200 otherwise.
    /// </summary>
    void ShowArea(int i)
    {
        border.anchoredPosition = new Vector2((i == 0) ? -200 : 200, 75);
        areas[activeArea].SetActive (false);
        areas[i].SetActive (true);
        activeArea = i;
    }

    public void GoLevel(int i)
    {
        sounder.Play();
        PlayerPrefs.SetInt("DemonicCreatureLast", i);
        int scene = 1;
        // Levels 1, 4, 7 and 10 load Level1, levels 2, 5, 8 and 11 load Level2, and levels 3, 6, 9
        // and 12 load Level3.
        if (i == 2 || i == 5 || i == 8 || i == 11) scene = 2;
        else if (i == 3 || i == 6 || i == 9 || i == 12) scene = 3;
        Application.LoadLevel("Level" + scene);
    }
}
