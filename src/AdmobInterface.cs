/*
 * Manages AdMob banners, interstitials and rewarded videos from one object that survives scene
 * loads. A saved "RemoveAD" flag turns off banners and interstitials but leaves rewarded videos
 * on. A rewarded request shows a placeholder mask for up to four seconds. If AdMob has no video
 * loaded, the request falls back to the Unity Ads path in ADS. AdMob events then set a shared
 * reward flag, and the player is revived only when a rewarded video closes after its reward fired.
 */
using UnityEngine;
using admob;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;

public class AdmobInterface : MonoBehaviour
{
    #region banner

    public enum BannerPosition
    {
        ABSOLUTE,
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT
    };

    /// <summary>
    /// Assigned in Start, not Awake, so it is still null for anything that reads it during the
    /// first scene's Awake.
    /// </summary>
    public static AdmobInterface instance = null;
    public string bannerID;
    public BannerPosition bannerPosition;


    [HideInInspector]
    public bool isRemoveAd = false;
    

    #endregion


    #region interstitial
     
    public string fullID;
    private Admob ad;
    #endregion


    #region video

    public string videoID;  

    private Coroutine maskCoroutine;
    private GameObject loadingMask;

    private bool isFinished = false;

    #endregion

    /// <summary>
    /// Awake runs on duplicates too, so every copy loads the flag before Start destroys the extras.
    /// </summary>
    private void Awake()
    {
        int isRemove = PlayerPrefs.GetInt("RemoveAD");
        if (isRemove == 1)
        {
            isRemoveAd = true;
        }
    }

    //初始化
    void Start () {
        // Only the first copy keeps itself and initialises AdMob. Later copies destroy themselves,
        // so the ad methods must be called through instance.
        if(instance == null)
        {  
            instance = this;
            
            DontDestroyOnLoad(gameObject);

            initAdmob();
        }
        else if (instance != this)
        {
            Destroy(transform.gameObject);
            
        }

    }

    
 

    private void initAdmob() {
        
        ad = Admob.Instance();

        // The handler is attached before initAdmob, so rewarded-video events from the start are
        // not missed.
        ad.rewardedVideoEventHandler += onRewardedVideoEvent;

        ad.initAdmob(bannerID, fullID);
    }

    

    public void ShowInterstitialIE() {
        if (isRemoveAd)
        {
            return;
        }
        // When no interstitial is ready, this call only starts a load. A later call is needed to
        // actually show it.
        if (ad.isInterstitialReady())
        {
            ad.showInterstitial();
        }
        else {
            ad.loadInterstitial();
        }
    }

    public void ShowBanner()
    {
        if (isRemoveAd)
        {
            return;
        }
        // The cast passes the enum's declared order as an int: ABSOLUTE is 0 and BOTTOM_RIGHT is
        // 9. Reordering the enum changes what is sent.
        Admob.Instance().showBannerRelative(AdSize.SmartBanner, (int)bannerPosition, 0, bannerID);
    }

    public void RemoveBanner() {
        Admob.Instance().removeAllBanner();
    }

    public void RemoveAD() {
        RemoveBanner();
        isRemoveAd = true;
        SaveRemoveAd();
    }

    void OnApplicationQuit()
    {
        SaveRemoveAd();
    }

    /// <summary>
    /// Only writes 1 and never clears the key, so once ads are removed they stay removed.
    /// </summary>
    public void SaveRemoveAd() {
        if (isRemoveAd)
        {
            PlayerPrefs.SetInt("RemoveAD", 1);
        }
    }

    /// <summary>
    /// Created lazily as a child of this object, so it survives scene loads along with it.
    /// </summary>
    public GameObject LoadingMask
    {
        get
        {
            if (loadingMask == null)
            {
                // A blank placeholder, kept across scenes with the ad object.
                loadingMask = new GameObject("LoadingMask");
                loadingMask.transform.parent = transform;
            }
            return loadingMask;
        }
    }

    public void showRewardedVideo() {
        // Stops any earlier mask timer so that it cannot hide the new mask early.
        if (maskCoroutine != null)
        {
            StopCoroutine(maskCoroutine);
        }
        maskCoroutine = StartCoroutine(ShowMask());
        if (ad.isRewardedVideoReady())
        {
            ad.showRewardedVideo();
        }
        else
        {
            ad.loadRewardedVideo(videoID);
            // Fallback: AdMob loads a video for next time while Unity Ads tries to show one now.
            ADS.Instance.ShowRewardedAd();
        }
        
    }

    IEnumerator ShowMask()
    {
        LoadingMask.SetActive(true);
        // If no video-started event arrives within 4 seconds, the mask hides on its own.
        yield return new WaitForSeconds(4);
        LoadingMask.SetActive(false);
    }

    /// <summary>
    /// The order of events matters. Started clears the flag, rewarded sets it, and closed revives
    /// only if it is still set, so closing before the reward gives nothing.
    /// </summary>
    private void onRewardedVideoEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onRewarded)
        {
            isFinished = true;
        }
        else if (eventName == AdmobEvent.onAdClosed)
        {
            if (isFinished)
            {
                Singleton<player>.Instance.Revive();
            }
        }else if(eventName == AdmobEvent.onRewardedVideoStarted)
        {
            isFinished = false;
            if (maskCoroutine != null)
            {
                StopCoroutine(maskCoroutine);
            }
            LoadingMask.SetActive(false);
        }
    }
}
