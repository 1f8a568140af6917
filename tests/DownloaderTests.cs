/*
 * Drives the feed downloader component on its own. Each test boots a scene that holds only that
 * component, pointed at a feed URL, and steps a few frames so the feed can load. It then starts
 * the ad coroutines, steps again and checks what their callbacks received. Icon and banner
 * requests made back to back walk the feed's entries in order and wrap around. The interstitial is
 * checked through its fields and static flags, and a missing feed reports failure and hands nulls
 * to each of the three request paths.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The downloader on its own, in a small scene.
public class DownloaderTests {
    /// <summary>
    /// Run.Boot resets the scripts' statics before building, so the static instance read back comes
    /// from this boot. This relies on the component setting that static itself while the scene
    /// starts. The build lambda ignores its int argument.
    /// </summary>
    static XmlDownloaderUnityScript Load(string feed) {
        Run.Boot(i => new GameObject("XmlDownloader").AddComponent<XmlDownloaderUnityScript>().xmlUrl = feed);
        return XmlDownloaderUnityScript.instance;
    }

    /// <summary>
    /// Five frames of 0.1 s each give half a second of game time, which these tests treat as enough
    /// for the feed or the started coroutines to finish.
    /// </summary>
    static void Frames() {
        for (int i = 0; i < 5; i++) Engine.Frame(0.1f);
    }

    [Fact]
    public void IconAdsComeFromTheFeedInTurn() {
        XmlDownloaderUnityScript downloader = Load(Scenes.DefaultFeed);
        Frames();
        // The list keeps each callback's four values together in the order the callbacks fired,
        // and the assertions read that order as feed order.
        List<(Sprite icon, string link, string[] text, Sprite background)> ads = new List<(Sprite, string, string[], Sprite)>();
        for (int i = 0; i < 3; i++) {
            // Three requests are made in a row. The third result matches the first, so the
            // requests wrap after the feed's two icon entries.
            downloader.StartCoroutine(downloader.DownloadImgOfApp((icon, link, text, background) => ads.Add((icon, link, text, background))));
        }
        Frames();
        Assert.Equal("icon1", ads[0].icon.name);
        Assert.Equal("icon1_bg", ads[0].background.name);
        Assert.Equal("https://itunes.apple.com/in/app/example-counting-fun/id000000001?mt=8", ads[0].link);
        // The text array holds the app name followed by three numbers, all compared as strings.
        Assert.Equal(new[] { "Counting Fun", "255", "128", "0" }, ads[0].text);
        Assert.Equal(new[] { "Colour Party", "0", "0", "255" }, ads[1].text);
        Assert.Equal("Counting Fun", ads[2].text[0]);
    }

    [Fact]
    public void BannerAdsComeFromTheFeedInTurn() {
        XmlDownloaderUnityScript downloader = Load(Scenes.DefaultFeed);
        Frames();
        List<(Sprite, string, string)> ads = new List<(Sprite, string, string)>();
        for (int i = 0; i < 3; i++) {
            // Banners follow the same rotation: banner1, banner2, then back to the first.
            downloader.StartCoroutine(downloader.DownloadBanner((banner, link, text) => ads.Add((banner, link, text))));
        }
        Frames();
        Assert.Equal(("banner1", "https://itunes.apple.com/in/app/example-shape-town/id000000003?mt=8", "Shape Town"), (ads[0].Item1.name, ads[0].Item2, ads[0].Item3));
        Assert.Equal(("banner2", "Letter Zoo"), (ads[1].Item1.name, ads[1].Item3));
        Assert.Equal("Shape Town", ads[2].Item3);
    }

    [Fact]
    public void TheInterstitialLoadsBothImages() {
        XmlDownloaderUnityScript downloader = Load(Scenes.DefaultFeed);
        Frames();
        bool? loaded = null;
        // The handler is subscribed before LoadInterstialAd so the completion event cannot be
        // missed. If the event never fires, loaded stays null and Assert.True fails too.
        XmlDownloaderUnityScript.finishedLoading += ok => loaded = ok;
        downloader.LoadInterstialAd();
        Frames();
        Assert.True(loaded);
        Assert.True(downloader.interstialImgDownloaded);
        Assert.Equal("interstitial", downloader.interstialImg.name);
        Assert.Equal("interstitial_ipad", downloader.interstialImg2.name);
        Assert.Equal("Puzzle Planet", downloader.interstitial_ads_name);
        Assert.Equal("https://itunes.apple.com/in/app/example-puzzle-planet/id000000005?mt=8", downloader.interstialClickableURL);
        // After a successful load, the general flag is set and the iPad flag is not, even though
        // both images arrived.
        Assert.True(XmlDownloaderUnityScript.interstitial_general);
        Assert.False(XmlDownloaderUnityScript.interstitial_ipad);
    }

    [Fact]
    public void AMissingFeedIsReportedAndTheCallbacksGetNulls() {
        bool? xml = null, loaded = null;
        XmlDownloaderUnityScript downloader = Load(Run.MissingFeed);
        // The handler is subscribed after the boot but before any frame runs, so the download's
        // failure report is still caught.
        XmlDownloaderUnityScript.finishedDownloadingXML += ok => xml = ok;
        Frames();
        Assert.False(xml);
        object[] got = null;
        downloader.StartCoroutine(downloader.DownloadImgOfApp((icon, link, text, background) => got = new object[] { icon, link, text, background }));
        Frames();
        // new object[4] is four nulls, so every callback argument must be null.
        Assert.Equal(new object[4], got);
        downloader.StartCoroutine(downloader.DownloadBanner((banner, link, text) => got = new object[] { banner, link, text }));
        Frames();
        Assert.Equal(new object[3], got);
        XmlDownloaderUnityScript.finishedLoading += ok => loaded = ok;
        downloader.LoadInterstialAd();
        Frames();
        Assert.False(loaded);
    }
}
