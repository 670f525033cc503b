using UnityEngine;

/// <summary>
/// An objective to pick up: walking into it shows the pick-up button, which picks it.
/// </summary>
public class Objective : MonoBehaviour
{
    public static Objective Instance;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "FPS Player")
        {
            Instance = this;
            GameManager.Instance.PickUpButton.SetActive(true);
        }
    }
    public void Pick()
    {
        gameObject.SetActive(false);
        EnemiesCount.Instance.ObjectivePicked();
    }
}
