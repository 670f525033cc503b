/*
 * Tracks kills and picked objectives for a level and raises GameManager.winFlag once both counts
 * reach their array lengths. Each EnemyDied or ObjectivePicked call increments its counter, asks
 * GameManager to advance the progress bar and type a notification, then checks for completion.
 * Objectives are revealed one at a time by activating the next entry in the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemiesCount : MonoBehaviour 
{

    public GameObject[] enemies;
    public GameObject[] objective;
    public Text txtTotal, txtKilled;
    bool obj_done, enem_done;
    int dead, obj;
    public static EnemiesCount Instance;
	// Use this for initialization
    void Awake()
    {
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
	void Start () 
    {
        dead = 0;
        obj = 0;
        obj_done = false;
        enem_done = false;
        txtTotal.text = enemies.Length.ToString("00");
        // An empty list counts as already done, so with no objectives killing every enemy wins,
        // and with no enemies every pickup does.
        if (objective.Length == 0)
        {
            obj_done = true;
        }
        
        if (enemies.Length == 0)
        {
            enem_done = true;
        }
	}
    public void EnemyDied()
    {
        dead++;

        txtKilled.text = dead.ToString("00");
        GameManager.Instance.CalculateLevelProgress();
        GameManager.Instance.ShowDesc("enem");
        // Exact equality means the flag is raised only on the call that reaches the total.
        if (dead == enemies.Length)
        {
            enem_done = true;
            if (obj_done)
            {
                //Show Win Panel
                GameManager.winFlag = true;
            }
        }

    }
    public void ObjectivePicked()
    {
        
        obj++;
            GameManager.Instance.CalculateLevelProgress();
            GameManager.Instance.ShowDesc("obj");
            if (obj == objective.Length)
            {
                obj_done = true;
                if (enem_done)
                {
                    GameManager.winFlag = true;
                }
            }
            else if (objective[obj] != null && !objective[obj].activeInHierarchy)
            {
                objective[obj].SetActive(true);
            }
    }
	
}
