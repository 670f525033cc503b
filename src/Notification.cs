using UnityEngine;

/// <summary>
/// Messages typed on the HUD: EnemText for kills, ObjText for objectives, in order.
/// </summary>
public class Notification : MonoBehaviour
{
    public static Notification Instance;
    public static int e_count, o_count;
    public string[] EnemText, ObjText;
    void Awake()
    {
        Instance = this;
        // The counters are static, so a replayed mission would otherwise read past ObjText.
        e_count = 0;
        o_count = 0;
    }
}
