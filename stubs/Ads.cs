// Stand-ins for the Unity Ads service (UnityEngine.Advertisements) and the AdMob plugin (admob).
// No ad is fetched or shown: what would be shown is said on the console.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    // Always has a fill: ready, and a shown ad is watched to the end.
    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads shows " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public static class AdmobEvent
    {
        public const string onRewarded = "onRewarded";
        public const string onAdClosed = "onAdClosed";
        public const string onRewardedVideoStarted = "onRewardedVideoStarted";
    }

    // A load makes that ad ready at once; a show uses it up. Nothing is ready before its first load.
    // Gone with the application.
    public class Admob
    {
        static Admob instance;
        string interstitialID, videoID;
        bool interstitialReady;

        public event AdmobEventHandler rewardedVideoEventHandler;

        static Admob()
        {
            Application.quitting += () => instance = null;
        }

        public static Admob Instance()
        {
            return instance ?? (instance = new Admob());
        }

        public void initAdmob(string bannerID, string fullID)
        {
            interstitialID = fullID;
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceId)
        {
            Debug.Log("AdMob shows banner " + instanceId + " at position " + position);
        }

        public void removeAllBanner()
        {
            Debug.Log("AdMob removes all banners");
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void loadInterstitial()
        {
            interstitialReady = true;
        }

        public void showInterstitial()
        {
            if (interstitialReady)
            {
                interstitialReady = false;
                Debug.Log("AdMob shows interstitial " + interstitialID);
            }
        }

        public bool isRewardedVideoReady()
        {
            return videoID != null;
        }

        public void loadRewardedVideo(string rewardedVideoID)
        {
            videoID = rewardedVideoID;
        }

        // Started, rewarded, closed, in that order.
        public void showRewardedVideo()
        {
            if (videoID == null)
            {
                return;
            }
            Debug.Log("AdMob shows rewarded video " + videoID);
            videoID = null;
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewardedVideoStarted, "");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, "");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }
    }
}
