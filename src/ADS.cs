/*
 * Plays a Unity Ads rewarded video on the "rewardedVideo" placement and revives the player only
 * when the viewer watches it to the end. If the placement is not ready, the call does nothing and
 * no callback follows.
 */
using UnityEngine;
using UnityEngine.Advertisements;
 
public class ADS : Singleton<ADS>
{
    public void ShowRewardedAd()
    {
        print("Unity Ads");
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only a Finished result grants the reward. Skipped and Failed just log.
                Singleton<player>.Instance.Revive();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
