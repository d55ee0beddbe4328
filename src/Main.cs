/*
 * Main menu. On first run it seeds the progress keys with an unlock of 1 and a last level of 0. It
 * keeps the sound icon matched to the global volume and shows the Ads object once any level has
 * been won.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    AudioSource sounder;
    public AudioClip roar;
    public GameObject soundX;

	void Start ()
    {
        if (!PlayerPrefs.HasKey("DemonicCreatureLock"))
        {
            PlayerPrefs.SetInt("DemonicCreatureLock", 1);
            PlayerPrefs.SetInt("DemonicCreatureLast", 0);
        }
        sounder = GetComponent<AudioSource>(); 
        SetSoundIcon();
        
        // A lock above 1 means at least one level has been won.
        if (PlayerPrefs.GetInt("DemonicCreatureLock") > 1)  
        {
            GameObject.Find("Ads").GetComponent<Ads>().Show();
        }
	}
	
	public void GoLevels ()
    {
        sounder.Play();
        Application.LoadLevel("1Levels");
	}

    public void ExitGame()
    {
        Application.Quit();
    }

    public void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:ixrono");
    }

    public void WolfRoar()
    {
        sounder.PlayOneShot(roar);
    }

    /// <summary>
    /// AudioListener.volume is global, so this mutes or restores all audio, and the icon is
    /// refreshed to match.
    /// </summary>
    public void ChangeSound()
    {
        AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
        SetSoundIcon();
    }

    void SetSoundIcon()
    {
        soundX.SetActive(AudioListener.volume == 0);
    }
}
