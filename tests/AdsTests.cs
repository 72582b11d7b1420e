/*
 * Checks that removing ads is saved and silences later ad calls. It also checks that a second
 * AdmobInterface is destroyed after a frame while the first stays the shared instance.
 */
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void RemovedAdsStayRemovedAndTheFirstFrontStays()
    {
        Play.Anew();
        var first = new GameObject("Ads").AddComponent<AdmobInterface>();
        Engine.Frame(1f / 60);
        Assert.Contains("banner banner-id", Play.Output(() => { first.bannerID = "banner-id"; first.ShowBanner(); }));

        first.RemoveAD();
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAD"));
        var second = new GameObject("Ads").AddComponent<AdmobInterface>();
        Assert.Equal("", Play.Output(() => { second.ShowBanner(); second.ShowInterstitialIE(); }));
        Assert.False(admob.Admob.Instance().isInterstitialReady());

        // The duplicate is gone only once a frame has run; before that, it still exists but shows
        // nothing.
        Engine.Frame(1f / 60);
        Assert.True(second == null);
        Assert.True(first != null);
        Assert.Same(first, AdmobInterface.instance);
    }
}
