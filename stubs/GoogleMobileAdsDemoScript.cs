// Stand-in for the ad service's script: no ad is served, ShowInterstitial prints what would show.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript Instance;
    void Awake() { Instance = this; }
    public void ShowInterstitial() { Debug.Log("interstitial ad shown (ad stand-in)"); }
}
