// Stand-in for the ad service: it shows no ad, it prints the one that the game asks for.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    void Awake()
    {
        Instance = this;
    }
    public void showUnityAdmob() => Debug.Log("ad: Unity, else AdMob interstitial");
    public void ShowAdmobUnity() => Debug.Log("ad: AdMob, else Unity interstitial");
    public void ShowUnityADS() => Debug.Log("ad: Unity video");
    public void ShowInterstitail() => Debug.Log("ad: interstitial");
    public void showBanner() => Debug.Log("ad: banner shown");
    public void hideBanner() => Debug.Log("ad: banner hidden");
}
