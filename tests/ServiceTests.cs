/*
 * Checks the ad and Facebook managers through the console lines they write and the state they
 * expose. Output wraps launches and falls to capture those lines. Share clears the on-screen
 * notice, calls ShareLink with fixed arguments and returns the notice, so each result of the
 * stubbed FB login or share shows up as a distinct message. Probe stands in for a share result so
 * the time scale can be read while the dialog is open.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ServiceTests
{
    [Fact]
    public void A1_BannerLoadsAtTheTopAndToggles()
    {
        // The banner message is written during launch, so the launch itself is wrapped in Output.
        string output = Output(() => Launch());
        Assert.Contains("[ads] banner shown at Top", output);
        Admanager.Instance.BannerViewTopShow(false);
        Assert.False(Admanager.Instance.bannerViewTop.visible);
        Admanager.Instance.BannerViewTopShow(true);
        Assert.True(Admanager.Instance.bannerViewTop.visible);
    }

    [Fact]
    public void A2_LostPanelShowsTheInterstitialFromTheSecondLossOn()
    {
        Level();
        const string shown = "[ads] interstitial shown and closed";
        // The first loss shows no interstitial; the second and third losses each show one.
        Assert.DoesNotContain(shown, Output(() => { Fall(); Fall(); Fall(); }));
        Do("click Restart", "wait 2.3");
        Assert.Contains(shown, Output(() => { Fall(); Fall(); Fall(); }));
        Do("click Restart", "wait 2.3");
        Assert.Contains(shown, Output(() => { Fall(); Fall(); Fall(); }));
    }

    [Fact]
    public void A3_OneAdManagerAcrossLoadsAndAdsGoOnQuit()
    {
        Launch();
        Admanager first = Admanager.Instance;
        // After the menu is reloaded and a level started, exactly one ad manager and one Facebook
        // manager are active, and the ad manager is the first instance.
        Do("load 0", "click Play", "wait 0.1");
        Assert.Single(Engine.Active<Admanager>());
        Assert.Single(Engine.Active<FBManager>());
        Assert.Same(first, Admanager.Instance);
        Do("quit");
        // Quitting hides the top banner.
        Assert.False(first.bannerViewTop.visible);
    }

    [Fact]
    public void F1_StartInitialisesFacebook()
    {
        Launch();
        Assert.True(FB.IsInitialized);
        FB.LogOut();
        Assert.False(FBManager.Instance.IsLoggedIn());
    }

    static string Share()
    {
        // The notice is cleared first, so an empty result means the share path wrote no notice.
        Find<Text>("Notice").text = "";
        FBManager.Instance.ShareLink("21.50", "20.10", "Pack 1", "Meadow", "3.2", 2, "", "", "", "", "", "", "", "", "4");
        return Find<Text>("Notice").text;
    }

    [Fact]
    public void F2_ShareLogsInPostsAndTakesEachFailurePath()
    {
        Level(go: false);
        FB.LogOut();
        string output = Output(() => Assert.Equal("You've successfully shared Facebook post.", Share()));
        Assert.Contains("https://gamestudio.example/ljcar01/", output);
        Assert.Contains("level 'Pack 1 Meadow' in 21.50 seconds", output);
        Assert.Contains("My rank:2/8 Driver, Finished levels:4", output);
        Assert.True(FBManager.Instance.IsLoggedIn());

        FB.LogOut();
        // Each stub setting forces one path: a failed login, an error result, an empty result and
        // a cancelled result.
        FB.FailNextLogin = true;
        Assert.Equal("Login was not successful", Share());
        FB.NextShareResult = new Result { Error = "offline" };
        Assert.Equal("ERROR: Can't connect to Facebook", Share());
        FB.NextShareResult = new Result();
        Assert.Equal("Error: Can't connect to Facebook. Empty Response.", Share());
        FB.NextShareResult = new Result { Cancelled = true };
        Assert.Equal("", Share());
    }

    /// <summary>A share answer that notes the time scale while the dialog is up.</summary>
    class Probe : IShareResult
    {
        public float timeScale = -1;
        /// <summary>
        /// Reading Error records the current time scale, which happens while the share dialog is
        /// being handled.
        /// </summary>
        public string Error { get { timeScale = Time.timeScale; return null; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get { return "ok"; } }
    }

    [Fact]
    public void F3_GamePausesWhileFacebookCoversIt()
    {
        Level(go: false);
        var probe = new Probe();
        FB.NextShareResult = probe;
        Share();
        // Time is stopped while the dialog is up and set back to 1 afterwards.
        Assert.Equal(0f, probe.timeScale);
        Assert.Equal(1f, Time.timeScale);
    }
}
