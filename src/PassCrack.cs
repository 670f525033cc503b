using UnityEngine;

/// <summary>
/// Level 3's password crack: the end of the crack animation completes that objective.
/// </summary>
public class PassCrack : MonoBehaviour
{
    public static PassCrack Instance;
    void Awake()
    {
        Instance = this;
    }
    public void OnAnimaStop()
    {
        EnemiesCount.Instance.ObjectivePicked();
    }
}
