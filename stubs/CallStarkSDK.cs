// Stand-in for the ad SDK: no ads are served here. Interstitials and saved pictures are only
// logged, and a rewarded video always answers through its error callback.
using System;
using UnityEngine;

public class CallStarkSDK
{
    public static readonly CallStarkSDK Instance = new CallStarkSDK();

    public void ShowInterstitialAd() => Debug.Log("CallStarkSDK: interstitial ad (none served here)");

    public void ShowInterstitialVideoAd() => Debug.Log("CallStarkSDK: interstitial video ad (none served here)");

    public void ShowVideoAd(Action onComplete, Action<string, string> onError) => onError("-1", "no video ad is served here");

    public void SavePic(string folder, string fileName, bool show) => Debug.Log("CallStarkSDK: SavePic " + folder + "/" + fileName + " (no photo album here)");
}
