/*
 * Builds a scene holding an ad controller, one object shown only with ads, one shown only without
 * them, and an aspect fixer for the main camera. The tests then check which objects are active,
 * the camera's aspect and viewport, and how ads are enabled on resume. Globals.isAdVersion must be
 * set before Scene() runs, because the components read it while starting. The static fields hand
 * the built objects to the assertions and are replaced by every Scene() call.
 */
using UnityEngine;
using Xunit;

public class HelpersAdsTests
{
    public HelpersAdsTests() { Fresh.Start(); }

    static GameObject adOnly, noAdOnly;
    static Camera cam;

    /// <summary>The ad controller, two objects shown only with or without ads, a camera kept at 2:3.</summary>
    static void Scene()
    {
        Host.Build(() =>
        {
            new GameObject("AdMgr").AddComponent<AdMgrController>();
            adOnly = new GameObject("AdStrip"); Fresh.Add<DoIfAdVersionEnableDisable>(adOnly, d => d.doEnable = true);
            noAdOnly = new GameObject("Logo"); Fresh.Add<DoIfAdVersionEnableDisable>(noAdOnly, d => d.doEnable = false);
            cam = HelpersScene.MainCamera();
            Fresh.Add<AdjustCameraAspect>(new GameObject("Aspect"), a => { a.aspectX = 2; a.aspectY = 3; a.cameras = new[] { cam }; });
        });
        // One frame lets the built components apply their start-up choices before anything is
        // asserted.
        Host.Step();
    }

    [Fact]
    public void Ads_and_screen_job_ad_version()
    {
        Globals.isAdVersion = true;
        Scene();
        Assert.True(AdMgr.last.initialized);
        Assert.True(AdMgr.last.adsEnabled);
        Assert.True(adOnly.active);
        Assert.False(noAdOnly.active);
        Assert.Equal(1.5f, cam.aspect, 4);                         // landscape: 3 / 2
        Assert.Equal(new Rect(0, 0, 0.92f, 1f), cam.rect);         // ad strip on the right
        AdMgrController.DisableAds();
        Assert.False(AdMgr.last.adsEnabled);
        GameObject.Find("AdMgr").SendMessage("OnApplicationPause", false);   // resumed
        Assert.True(AdMgr.last.adsEnabled);
        // The count is 2: one enable at start and one on resume. DisableAds in between does not
        // add to it.
        Assert.Equal(2, AdMgr.last.enableCount);
        AdMgr shared = AdMgr.last;
        Scene();                                                    // the scene loaded again: its duplicate goes
        Assert.Same(shared, AdMgr.last);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Portrait_against_landscape()
    {
        Globals.isAdVersion = true;
        Host.SetScreen(480, 800);
        Scene();
        // On a 480x800 portrait screen the camera keeps 2:3, and the ad strip takes the top 8 % of
        // the height.
        Assert.Equal(2f / 3f, cam.aspect, 4);
        Assert.Equal(new Rect(0, 0, 1f, 0.92f), cam.rect);          // ad strip on top
        // Rotating to landscape and stepping one frame updates both the aspect and the viewport.
        Host.SetScreen(800, 480, ScreenOrientation.LandscapeRight);
        Host.Step();
        Assert.Equal(1.5f, cam.aspect, 4);
        Assert.Equal(new Rect(0, 0, 0.92f, 1f), cam.rect);
    }

    [Fact]
    public void Non_ad_version_serves_nothing_and_keeps_full_view()
    {
        Scene();
        // Without ads the controller still exists, but it is never initialized, and resuming does
        // not enable anything.
        Assert.False(AdMgr.last.initialized);
        Assert.False(AdMgr.last.adsEnabled);
        GameObject.Find("AdMgr").SendMessage("OnApplicationPause", false);
        Assert.Equal(0, AdMgr.last.enableCount);
        Assert.False(adOnly.active);
        Assert.True(noAdOnly.active);
        Assert.Equal(1.5f, cam.aspect, 4);
        // The camera still gets the 3:2 aspect but keeps the whole viewport, since no strip is
        // reserved.
        Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);
    }
}
