/*
 * Drives the in-level UI: the pause, win and lose panels, a tablet screen with objective and
 * how-to-play subpanels, a typewriter notification line and a progress bar. Other scripts set the
 * static winFlag or loseFlag. Update consumes each flag once, marks the level ended and starts
 * Show, which after two seconds opens the matching panel, plays a sound and requests ads.
 * EnemiesCount supplies the totals used in Start and calls CalculateLevelProgress and ShowDesc for
 * each kill or pickup. Scene changes set Loading.SceneToLoad and then activate LoadingScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ControlFreak2;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static so any script can signal the outcome without a reference; Start resets both because
    /// static values persist across scene loads.
    /// </summary>
    public static bool loseFlag, winFlag;
    GameObject player;
    public GameObject WinPanel, LoosePanel, PausePanel, DescriptionBox, Bell, Screen, PickUpButton;
    public Slider HealthSlider;
    public Text txtDesc, txtTime, txtProgress, txtObjectiveText, txtHealthPercent;
    public GameObject[] CFPanel;
    public static GameManager Instance;
    /// <summary>
    /// start keeps TypeText to one typing at a time; ended blocks Escape handling once a win or
    /// loss has been shown.
    /// </summary>
    bool start, ended;
    public Image ProgressImage;
    public GameObject LoadingScreen, IpadObjective, HowToPlay;
    /// <summary>
    /// ValueToAdd is the percentage each kill or pickup adds, and Incr_value is the running total
    /// shown on the progress bar.
    /// </summary>
    float total_Obj, ValueToAdd;
    float Incr_value;

    /// <summary>
    /// Indexed by build index minus 2, so the first entry belongs to the scene at build index 2.
    /// </summary>
    public string[] objectivess;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Time.timeScale = 1;
        loseFlag = false;
        winFlag = false;
        // Finds the player by exact object name; every later crosshair toggle depends on this
        // lookup succeeding.
        player = GameObject.Find("FPS Player");
        txtDesc.text = string.Empty;
        txtDesc.text = SceneManager.GetActiveScene().name + " is in Progress...";
        Invoke("InvokeBell", 10f);

        PickUpButton.SetActive(false);
        SoundManager.Instance.PlayIt("gp");
        player.GetComponent<FPSPlayer>().crosshairEnabled = true;

        // Relies on EnemiesCount.Instance, which its Awake sets before any Start runs. Example: 4
        // enemies and 1 objective give 100 / 5 = 20 per event.
        total_Obj = EnemiesCount.Instance.enemies.Length + EnemiesCount.Instance.objective.Length;
        ValueToAdd = 100 / total_Obj;
        Incr_value = 0;
        HealthSlider.value = 100;
        txtHealthPercent.text = string.Empty;
        txtHealthPercent.text = "100%";

        LoadingScreen.SetActive(false);
        start = false;
    }
    void Update()
    {
        // Escape steps back one layer: it closes an open tablet subpanel, otherwise the tablet,
        // otherwise it toggles pause. It is ignored once the outcome is decided.
        if (CF2Input.GetKeyDown(KeyCode.Escape) && winFlag == false && loseFlag == false && ended == false)
        {
            if (Screen.activeInHierarchy && PausePanel.activeInHierarchy == false)
            {
                if (IpadObjective.activeInHierarchy)
                {
                    IpadObjective.SetActive(false);
                }
                else if (HowToPlay.activeInHierarchy)
                {
                    HowToPlay.SetActive(false);
                }
                else
                {
                    Screen.SetActive(false);
                    CFButtons(true);
                }
            }
            else if (PausePanel.activeInHierarchy == false && Screen.activeInHierarchy == false)
            {
                Pause();
            }
            else if (PausePanel.activeInHierarchy == true)
            {
                Resume();
            }
        }
        // Each flag is cleared as soon as it is seen, so Show starts only once per signal.
        if (winFlag == true)
        {
            winFlag = false;
            ended = true;
            StartCoroutine(Show("win"));
        }
        if (loseFlag == true)
        {
            loseFlag = false;
            ended = true;
            StartCoroutine(Show("lost"));
        }
    }
    IEnumerator Show(string get)
    {
        // WaitForSeconds uses scaled time, so this wait finishes before timeScale is set to 0
        // below.
        yield return new WaitForSeconds(2);
        if (get == "win")
        {
            int lev = PlayerPrefs.GetInt("Level");
            // Unlocks the next level only when the highest unlocked one is played: a saved Level
            // of 3 matches build index 5.
            if ((lev + 2) == SceneManager.GetActiveScene().buildIndex)
            {
                PlayerPrefs.SetInt("Level", lev + 1);
            }
            WinPanel.SetActive(true);
            player.GetComponent<FPSPlayer>().crosshairEnabled = false;
            SoundManager.Instance.PlayIt("panel");
            if (Screen.activeInHierarchy)
            {
                Screen.SetActive(false);
            }
            // Freezes gameplay behind the win panel.
            Time.timeScale = 0;
            AdsManager.Instance.showUnityAdmob();
            AdsManager.Instance.showBanner();
        }
        else if (get == "lost")
        {
            LoosePanel.SetActive(true);
            player.GetComponent<FPSPlayer>().crosshairEnabled = false;
            SoundManager.Instance.PlayIt("panel");
            if (Screen.activeInHierarchy)
            {
                Screen.SetActive(false);
            }
            AdsManager.Instance.ShowAdmobUnity();
            AdsManager.Instance.showBanner();
        }
    }
    void Pause()
    {
        PausePanel.SetActive(true);
        SoundManager.Instance.PlayIt("panel");
        player.GetComponent<FPSPlayer>().crosshairEnabled = false;
        Time.timeScale = 0;
        AdsManager.Instance.ShowUnityADS();
        AdsManager.Instance.showBanner();
    }
    /// <summary>
    /// Clears the line and types the next message from Notification. Enemy messages wrap back to
    /// the first after the last one, while objective messages only advance.
    /// </summary>
    public void ShowDesc(string get)
    {
        txtDesc.text = string.Empty;
        if (get == "enem")
        {
            StartCoroutine(TypeText(Notification.Instance.EnemText[Notification.e_count]));
            Notification.e_count++;
            if (Notification.e_count == Notification.Instance.EnemText.Length)
            {
                Notification.e_count = 0;
            }
        }
        else if (get == "obj")
        {
            StartCoroutine(TypeText(Notification.Instance.ObjText[Notification.o_count]));
            Notification.o_count++;
        }
    }
    /// <summary>
    /// Types one character per wait, and a wait this short comes to about one character per frame.
    /// While another typing is running this call does nothing, so a line cleared just before it
    /// stays empty.
    /// </summary>
    IEnumerator TypeText(string what)
    {
        if (start == false)
        {
            start = true;
            foreach (char c in what)
            {
                txtDesc.text += c;
                yield return new WaitForSeconds(0.001f);
            }
            start = false;
        }
    }
    public void GiveBell()
    {
        Bell.SetActive(true);
    }
    public void IpadClick()
    {
        if (Bell.activeInHierarchy)
        {
            Bell.SetActive(false);
        }
        player.GetComponent<FPSPlayer>().crosshairEnabled = false;
        Screen.SetActive(true);
        txtTime.text = string.Empty;
        // Shows the device's local time on the tablet.
        txtTime.text = System.DateTime.Now.ToShortTimeString();
        txtDesc.text = string.Empty;
        StartCoroutine(TypeText(string.Empty));
        CFButtons(false);
    }
    /// <summary>
    /// Handles tablet buttons by code: 1 objectives, 2 how to play, 3 progress, 4 kills, 5 back.
    /// Any other value does nothing.
    /// </summary>
    public void IpadButtons(int casee)
    {
        if (casee == 1)
        {
            Debug.Log("objectives Pressed");
            txtDesc.text = string.Empty;
            IpadObjective.SetActive(true);
            txtObjectiveText.text = string.Empty;
            txtObjectiveText.text = objectivess[SceneManager.GetActiveScene().buildIndex - 2];
            StartCoroutine(TypeText("Showing Objectives for this mission..."));
        }
        else if (casee == 2)
        {
            HowToPlay.SetActive(true);
            txtDesc.text = string.Empty;
            StartCoroutine(TypeText("This is how you play..."));
        }
        else if (casee == 3)
        {
            txtDesc.text = string.Empty;
            StartCoroutine(TypeText("Showing Your Level Progress..."));
        }
        else if (casee == 4)
        {
            txtDesc.text = string.Empty;
            StartCoroutine(TypeText("Number of Enemies Killed / Total Enemies"));
        }
        else if (casee == 5)
        {
            // Back closes an open subpanel first. Only when none is open does it close the tablet,
            // restore the crosshair and controls, and schedule the bell again in 20 seconds.
            if (Screen.activeInHierarchy && IpadObjective.activeInHierarchy)
            {
                IpadObjective.SetActive(false);
            }
            else if (Screen.activeInHierarchy && HowToPlay.activeInHierarchy)
            {
                HowToPlay.SetActive(false);
            }
            else
            {
                txtDesc.text = string.Empty;
                Screen.SetActive(false);
                player.GetComponent<FPSPlayer>().crosshairEnabled = true;
                CFButtons(true);
                StartCoroutine(TypeText(SceneManager.GetActiveScene().name + " is in Progress..."));
                Invoke("InvokeBell", 20f);
            }
        }
    }
    /// <summary>
    /// Sets every CFPanel object active or inactive together.
    /// </summary>
    void CFButtons(bool status)
    {
        if (status == false)
        {
            for (int i = 0; i < CFPanel.Length; i++)
            {
                CFPanel[i].SetActive(false);
            }
        }
        else if (status == true)
        {
            for (int i = 0; i < CFPanel.Length; i++)
            {
                CFPanel[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Forwards the pick to Objective.Instance and hides the button until something shows it again.
    /// </summary>
    public void Picked()
    {
        Objective.Instance.Pick();
        PickUpButton.SetActive(false);
    }
    void InvokeBell()
    {
        Bell.SetActive(true);
    }
    /// <summary>
    /// Next, Home and Weapon all load scene 1 through the loading screen; Next and Weapon also
    /// store a PlayerPrefs flag first.
    /// </summary>
    public void Next()
    {
        PlayerPrefs.SetInt("next", 1);
        Loading.SceneToLoad = 1;
        LoadingScreen.SetActive(true);
    }
    public void Replay()
    {
        // Reloads the current scene by its build index.
        Loading.SceneToLoad = SceneManager.GetActiveScene().buildIndex;
        LoadingScreen.SetActive(true);
        AdsManager.Instance.hideBanner();
    }
    public void Home()
    {
        Loading.SceneToLoad = 1;
        LoadingScreen.SetActive(true);
        AdsManager.Instance.ShowInterstitail();
    }
    public void Weapon()
    {
        PlayerPrefs.SetInt("showWeapon", 1);
        Loading.SceneToLoad = 1;
        LoadingScreen.SetActive(true);
    }
    public void Resume()
    {
        SoundManager.Instance.PlayIt("gp");
        PausePanel.SetActive(false);
        player.GetComponent<FPSPlayer>().crosshairEnabled = true;
        Time.timeScale = 1;
        AdsManager.Instance.hideBanner();
    }
    public void RateUs()
    {
        // Opens the store page for this app's identifier through a market URI.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    /// <summary>
    /// Adds one step to the running percentage and fills ProgressImage from it: at 20 per step,
    /// three calls show 60% and a fill of 0.6. An empty format string gives general formatting, so
    /// with three events one step shows 33.33333%.
    /// </summary>
    public void CalculateLevelProgress()
    {
        Incr_value += ValueToAdd;
        txtProgress.text = string.Empty;
        txtProgress.text = Incr_value.ToString(string.Empty) + "%";
        ProgressImage.fillAmount = Incr_value / 100;
    }
}
