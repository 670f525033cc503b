/*
 * Runs a scripted intro sequence, publishing itself as Instance in Awake so AnimFalse can reach
 * it. Seven seconds after Start the jump button appears. Jump swaps the helicopter camera for the
 * jump camera, detaches the soldier, moves it to soldiorPos and hides it. SetSoldier later reveals
 * the soldier, starts its walk in Update and schedules the battle button. Ten seconds after that
 * button appears, StartNow records the cutscene as seen and shows the loading screen for scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CutScene : MonoBehaviour
{
    public static CutScene Instance;
    public GameObject HeliCam, JumpCam, soldiercam;

    public GameObject soldier, warp1, warp2;

    public GameObject btnJump, btnBattle;
    public GameObject soldiorPos, LoadingScreen, HowPlay;
    bool walk;
    public Text txtHow;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // Resets timeScale to 1 because Invoke runs on scaled time, so a frozen scale left by an
        // earlier scene would stall these timers.
        Time.timeScale = 1;
        Invoke("ShowJumpbtn", 7f);
        walk = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void ShowJumpbtn()
    {
        btnJump.SetActive(true);
    }
    public void Jump()
    {
        HeliCam.SetActive(false);
        JumpCam.SetActive(true);
        soldier.transform.parent = null;
        warp1.SetActive(false);
        warp2.SetActive(true);
        btnJump.SetActive(false);
        soldier.transform.position = soldiorPos.transform.position;
        soldier.SetActive(false);
    }
    public void SetSoldier()
    {
        JumpCam.SetActive(false);
        soldier.SetActive(true);
        soldiercam.SetActive(true);
        walk = true;
        warp2.SetActive(false);
        soldier.GetComponent<Animator>().enabled = true;
        Invoke("BattlebtnActive", 2f);
    }
    void BattlebtnActive()
    {
        btnBattle.SetActive(true);
        Invoke("StartNow", 10);
    }
    public void StartNow()
    {
        PlayerPrefs.SetInt("Cut", 1);
        Loading.SceneToLoad = 1;
        LoadingScreen.SetActive(true);
    }

    void Update()
    {
        if (walk)
        {
            // Moves 0.02 units per frame along this object's forward vector, so the speed depends
            // on frame rate; Translate applies it in the soldier's local space.
            soldier.transform.Translate(transform.forward * 0.02f);
        }
    }
}
