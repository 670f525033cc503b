// Stand-in for the third-party FPS controller: only the crosshair switch that GameManager sets.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public bool crosshairEnabled;
}
