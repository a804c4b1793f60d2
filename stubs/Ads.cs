// Stand-in for the ad service (AdsCallerManager, RectangleBannerAd_aa, CcClass): it logs what it is asked and shows nothing.
// Asked for a reward video, it answers as a device with no ad to show: RewardWacthed 2, never a watched video.
using UnityEngine;

public class AdsCallerManager : MonoBehaviour
{
    public void RequestBanner() => Debug.Log("Ads: banner requested");
    public void ShowBanner() => Debug.Log("Ads: show banner");
    public void HideBanner() => Debug.Log("Ads: hide banner");

    void Update()
    {
        if (PlayerPrefs.GetInt("RewardAdCallDB") == 1)
        {
            Debug.Log("Ads: no reward video to show");
            PlayerPrefs.SetInt("RewardAdCallDB", 0);
            PlayerPrefs.SetInt("RewardWacthed", 2);
        }
    }
}

public class RectangleBannerAd_aa : MonoBehaviour
{
    public void ShowBanner() => Debug.Log("Ads: show rectangle banner");
    public void HideBanner() => Debug.Log("Ads: hide rectangle banner");
}

public static class CcClass
{
    public static void post_show_inter(int place, long id) => Debug.Log("Ads: interstitial " + place + " asked, none shown");
}
