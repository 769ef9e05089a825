/*
 * Runs one level from a single scene: Start resets the shared static state, restores the music and
 * vibration choices saved in PlayerPrefs and picks a random skybox, water colour and particle
 * effect. Each frame Update redraws the score texts, tracks the best score and watches the static
 * LevelFailed and LevelClear flags, set by other scripts, to show the matching result panel once.
 * The pointer handlers set and clear Fire for other scripts. The restart, next and home buttons
 * reload the same scene, so Start runs again for each attempt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;

public class LevelManager : MonoBehaviour
{
    public Level[] levels;
    /// <summary>
    /// Static fields keep their values across scene reloads, so Start has to reset them for each
    /// new attempt.
    /// </summary>
    public static bool LevelClear = false;
    
    public GameObject panel;
    public static int SCORE = 0;
    public static int BESTSCORE = 0;
    public static int COINS = 0;

    public Text ScoreScreenText, ScoreText, BestScoreText, levelNoText,DiamondNoText;

    public static int DiamondVal = 0;
    public static int LevelNo = 0;

    /// <summary>
    /// Guards the result blocks in Update so ads, saving and panel work run once per scene; it is
    /// shared by both outcomes, so only the first of fail or clear is handled.
    /// </summary>
    int count = 0;
    public static bool LevelFailed = false;
   
   
    public GameObject playbtn;

    public static bool Fire = false;

    //Setting option
    public GameObject SettingPanel;
    public GameObject BG_Music;
    public GameObject[] Music_btn;
    public GameObject[] vibration_btn;

    public Text levelNoClearedText;

    //score particle material
    public Material[] skype;
    public Color[] color;
    public GameObject water;
    public GameObject[] Effect;


    //Extra
    public GameObject MainPanel;
    public RateGame rateGame;
    /// <summary>
    /// Starts at -1 so the first Update always compares SCORE against the best score.
    /// </summary>
    private int previousScore = -1;
    void Start()
    {
        Monetization.Initialize(gameId, testMode);

        CheckMusic();
        checkvibration();
        Fire = false;
        SCORE = 0;
        count = 0;
        LevelFailed = false;
        LevelClear = false;
        // Stored Level counts cleared levels from zero; the displayed number is one higher, so
        // stored 0 shows as Level 1.
        LevelNo = PlayerPrefs.GetInt("Level") + 1;
        LoadBestScore();

        //Water level Random texture
        int rnd = Random.Range(0, 3);
        // Integer Random.Range excludes its upper bound, so only the first three skyboxes, first
        // six colours and first three effects can be picked.
        RenderSettings.skybox = skype[rnd];

        //Water Color

        int r = Random.Range(0, 6);
        water.GetComponent<MeshRenderer>().material.color = color[r];

        //Particle Random Effect
        int x = Random.Range(0, 3);
        Effect[x].SetActive(true);


    }

    // Update is called once per frame
    void Update()
    {
        ScoreText.text = " " + SCORE;
        levelNoClearedText.text = "Level "+LevelNo;
        BestScoreText.text = "Best " + BESTSCORE;       

        DiamondNoText.text = "  " + PlayerPrefs.GetInt("Diamond");

        // While the result panel is up, the in-game score and level labels are blanked.
        if (!panel.activeInHierarchy)
        {
            ScoreScreenText.text = SCORE.ToString();
            levelNoText.text = "Level " + LevelNo;
        }
        else
        {
            ScoreScreenText.text = " ";
            levelNoText.text = " ";

        }

        if (previousScore != SCORE)
        {
            if (SCORE > BESTSCORE)
            {
                BESTSCORE = SCORE;
            }
           
            previousScore = SCORE;
        }

        if (LevelFailed)
        {
            panel.SetActive(true);

            if (count < 1)
            {

                // The counter starts at 0, so an ad is tried on the first failure and then on
                // every third (0, 3, 6, ...); it is incremented on every failure either way.
                if (PlayerPrefs.GetInt("unityAd") % 3 == 0)
                {                   

                    // The AdmobAddsCalling interstitial is tried first; Advertisement.Show runs
                    // only if it is not ready.
                    if (AdmobAddsCalling.IsInterstitialReady())
                    {
                        AdmobAddsCalling.ShowInterstitial();
                    }
                   
                    else if (Advertisement.IsReady())
                    {
                        Advertisement.Show();
                    }

                    
                    PlayerPrefs.SetInt("unityAd", PlayerPrefs.GetInt("unityAd") + 1);

                }
                else
                {
                    PlayerPrefs.SetInt("unityAd", PlayerPrefs.GetInt("unityAd") + 1);
                }
               

                SaveBestScore();
                panel.transform.GetChild(0).gameObject.SetActive(true);
                count++;
            }
        }

        if (LevelClear)
        {
            if (count < 1)
            {
                panel.SetActive(true);
                // Clears use their own counter, separate from the failure one, with the same
                // every-third pattern.
                if (PlayerPrefs.GetInt("AdmobAd") % 3 == 0)
                {

                    if (AdmobAddsCalling.IsInterstitialReady())
                    {
                        AdmobAddsCalling.ShowInterstitial();
                    }
                   

                    else if (Advertisement.IsReady())
                    {
                        Advertisement.Show();
                    }                    
                              
                    PlayerPrefs.SetInt("AdmobAd", PlayerPrefs.GetInt("AdmobAd") + 1);

                }
                else
                {
                    PlayerPrefs.SetInt("AdmobAd", PlayerPrefs.GetInt("AdmobAd") + 1);
                }
                SaveBestScore();
                // Advancing the stored level here makes the reloaded scene start at the next level
                // and raises the per-block score in Bullet.
                PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
                panel.transform.GetChild(1).gameObject.SetActive(true);
                count++;
            }
        }

    }

    public void Restart()
    {

        // Restart, home and next all reload the same scene; which level is played depends only on
        // the stored Level value.
        SceneManager.LoadScene("Game");

    }

    public void home()
    {

        SceneManager.LoadScene("Game");

    }

    public void next()
    {

        SceneManager.LoadScene("Game");

    }
  

    public void rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fireball.shooter.crush.adventure.cannon.free");
        SceneManager.LoadScene("Game");
    }
    // Save top score
    void SaveBestScore()
    {
        PlayerPrefs.SetInt("BESTSCORE", BESTSCORE);
    }
    // Load Top Score
    void LoadBestScore()
    {
        BESTSCORE = PlayerPrefs.GetInt("BESTSCORE");

    }

    /// <summary>
    /// Holding the pointer sets Fire for other scripts to read; the first press also hides the main
    /// panel.
    /// </summary>
    public void PointerDown()
    {

        if (MainPanel.activeInHierarchy)
        {
            MainPanel.SetActive(false);
        }
        Fire = true;


    }

    public void PointerUp()
    {

        Fire = false;

    }

    public void SettingBtn()
    {
        if (SettingPanel.activeInHierarchy)
        {
            SettingPanel.SetActive(false);

        }
        else
        {
            SettingPanel.SetActive(true);

        }


    }
    public void exitbtn()
    {
        ShowAdWhenReadyUnity();
    }
    public void yesbtn()
    {
        Application.Quit();
    }
    public void Nobtn()
    {
        StopAllCoroutines();
    }
    public void SounOn()
    {
        // A stored 1 goes with the music object deactivated and the other button shown.
        PlayerPrefs.SetInt("Music", 1);
        BG_Music.SetActive(false);
        Music_btn[0].SetActive(false);
        Music_btn[1].SetActive(true);
    }
    public void SoundOff()
    {
        PlayerPrefs.SetInt("Music", 0);
        BG_Music.SetActive(true);
        Music_btn[1].SetActive(false);
        Music_btn[0].SetActive(true);
    }
    void CheckMusic()
    {
        // GetInt returns 0 for a missing key, so on first launch music plays; any value other than
        // 0 or 1 changes neither the music object nor the buttons.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            BG_Music.SetActive(false);
            Music_btn[0].SetActive(false);
            Music_btn[1].SetActive(true);

        }
        else if (PlayerPrefs.GetInt("Music") == 0)
        {
            BG_Music.SetActive(true);
            Music_btn[1].SetActive(false);
            Music_btn[0].SetActive(true);

        }


    }
    public void VibrateOn()
    {
        PlayerPrefs.SetInt("Vibration", 1);
        vibration_btn[0].SetActive(false);
        vibration_btn[1].SetActive(true);
        Vibration.Vibrate(5);
    }
    public void VibrateOff()
    {
        PlayerPrefs.SetInt("Vibration", 0);
        vibration_btn[1].SetActive(false);
        vibration_btn[0].SetActive(true);
        Vibration.Vibrate(5);
    }
    void checkvibration()
    {
        // Mirrors VibrateOn for 1 and VibrateOff for 0, without writing PlayerPrefs.
        if (PlayerPrefs.GetInt("Vibration") == 1)
        {
            vibration_btn[0].SetActive(false);
            vibration_btn[1].SetActive(true);
            Vibration.Vibrate(5);
        }
        if (PlayerPrefs.GetInt("Vibration") == 0)
        {
            vibration_btn[1].SetActive(false);
            vibration_btn[0].SetActive(true);
            Vibration.Vibrate(5);
        }
    }
    /// <summary>
    /// Shows a Unity ad only if one is ready; otherwise nothing happens.
    /// </summary>
    void ShowAdWhenReadyUnity()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }

    }

    private string gameId = "YOUR_GAME_ID";

    private bool testMode;
}
