/*
 * Checks the ad features end to end through the Run harness. Each test starts a fresh game with
 * Run.Start, sometimes with a feed, platform or device option. It then drives the game with Run.Do
 * commands that wait seconds, call a named object's method, type into an input or press a key.
 * Run.Play comes before every banner or interstitial check, and Run.Output returns what a command
 * logged. Links are checked through Application.openedURL, which stays null while a parental gate
 * blocks the link. Some tests call Run.Start again to check a second setup.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests {
    [Fact]
    public void TheIconShowsTheFeedsFirstAdThenTheNextEveryFiveSeconds() {
        Run.Start();
        Text text = Run.Get<Text>("IconText");
        // Polls up to ten times at 0.03 seconds each and stops as soon as the icon text is active,
        // so the asserts below run once the first ad is up rather than after a fixed delay.
        for (int i = 0; i < 10 && !text.gameObject.activeInHierarchy; i++) Run.Do("wait 0.03");
        Assert.Equal("Counting Fun", text.text);
        Assert.Equal(new Color(1, 128 / 255f, 0), text.color);
        Assert.Equal("icon1", Run.Get<Image>("Icon").sprite.name);
        Assert.Equal("icon1_bg", Run.Get<Image>("IconBg").sprite.name);
        Assert.True(Run.Get<Button>("IconBtn").enabled);

        // The text must change after five seconds and be back after five more, so the icon ads are
        // expected to cycle with a period of two.
        Run.Do("wait 2");
        string shown = text.text;
        Run.Do("wait 5");
        Assert.NotEqual(shown, text.text);
        Run.Do("wait 5");
        Assert.Equal(shown, text.text);
    }

    [Fact]
    public void WithNoFeedTheIconAndBannerShowTheirDefaultsAndOpenTheDefaultLink() {
        // Run.MissingFeed is passed as the feed, so the icon and banner must fall back to the
        // default sprites, text, colour and links checked below.
        Run.Start("--feed", Run.MissingFeed, "--platform", "Android");
        Run.Do("wait 0.5");
        Assert.Equal("defaultIcon", Run.Get<Image>("Icon").sprite.name);
        Assert.Equal("defaultBgImg", Run.Get<Image>("IconBg").sprite.name);
        Assert.Equal("Rhymes", Run.Get<Text>("IconText").text);
        Assert.Equal(new Color(0, 0, 0), Run.Get<Text>("IconText").color);
        // On Android the click opens the store link at once, with no parental gate, unlike the run
        // without a platform option further down.
        Run.Do("call XmlCanvas ButtonClicked");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.rhymes&hl=en&referrer=utm_source%3DExampleApp%26utm_medium%3DSmallIconAds%26utm_content%3DRhymes%26utm_campaign%3DRhymes", Application.openedURL);

        Run.Play();
        Run.Do("wait 0.5");
        Assert.Equal("defaultBanner", Run.Get<Image>("BottomBanner").sprite.name);
        // The click must both log an analytics event and open the banner link, whose medium reads
        // SmallBannerAds where the icon link has SmallIconAds.
        string output = Run.Output("call Banner BannerAdsClicked");
        Assert.Contains("GA event eventCategory=Button Action, eventAction=More Apps Small Banner Clicked - Rhymes", output);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.rhymes&hl=en&referrer=utm_source%3DExampleApp%26utm_medium%3DSmallBannerAds%26utm_content%3DRhymes%26utm_campaign%3DRhymes", Application.openedURL);
    }

    [Fact]
    public void OnAndroidAnIconClickLogsAndOpensTheStoreLinkWithItsReferrer() {
        Run.Start("--platform", "Android");
        Run.Do("wait 2");
        string output = Run.Output("call XmlCanvas ButtonClicked");
        Assert.Contains("Flurry event More Apps Icon Clicked - Colour Party", output);
        Assert.Contains("GA timing timingCategory=AdsLoadingIconads, timingInterval=50, campaignSource=ExampleApp, campaignMedium=SmallIconAds, campaignContent=ColourParty, campaignName=Colour Party", output);
        Assert.Contains("GA event eventCategory=Button Action, eventAction=More Apps Icon Clicked - Colour Party", output);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.colourparty&hl=en&referrer=utm_source%3DExampleApp%26utm_medium%3DSmallIconAds%26utm_content%3DColourParty%26utm_campaign%3DColourParty", Application.openedURL);
    }

    [Fact]
    public void ElsewhereAnIconClickGoesThroughTheParentalGate() {
        Run.Start();
        // Without a platform option the icon click opens the parental gate instead of a link.
        Run.Do("wait 2", "call XmlCanvas ButtonClicked");
        Assert.True(Run.Shown("ParentalGate"));
        int answer = Run.GateAnswer("ParentalQuestion");
        // Submitting 5 leaves the input holding what was typed, while the wrong answer two lines
        // down clears it; in both cases the gate stays open and no link opens.
        Run.Do("type ParentalInput 5", "call XmlCanvas parental_Submit");
        Assert.Equal("5", Run.Get<InputField>("ParentalInput").text);
        // Picks 10, or 11 when the answer is 10, so the submitted number is always wrong.
        Run.Do("type ParentalInput " + (answer == 10 ? 11 : 10), "call XmlCanvas parental_Submit");
        Assert.Equal("", Run.Get<InputField>("ParentalInput").text);
        Assert.True(Run.Shown("ParentalGate"));
        Assert.Null(Application.openedURL);

        Run.Do("type ParentalInput " + answer, "call XmlCanvas parental_Submit");
        Assert.Equal("https://itunes.apple.com/in/app/example-colour-party/id000000002?mt=8&ct=SmallIcon-ExampleApp&mt=8", Application.openedURL);
        Assert.False(Run.Shown("ParentalGate"));
        // Clicking the icon again reopens the gate, and parental_goback must close it.
        Run.Do("call XmlCanvas ButtonClicked", "call XmlCanvas parental_goback");
        Assert.False(Run.Shown("ParentalGate"));
    }

    [Fact]
    public void TheBannerSitsWhereItsTypeSaysAndRepeatsUntilHidden() {
        Run.Start();
        Run.Play();
        Run.Do("wait 0.5");
        Assert.True(Run.Shown("BottomBannerBg"));
        Assert.False(Run.Shown("TopBannerBg"));
        Image banner = Run.Get<Image>("BottomBanner");
        Assert.StartsWith("banner", banner.sprite.name);
        Assert.Equal(1, banner.color.a);
        Assert.Equal(0.6f, Run.Get<Image>("BottomBannerBg").color.a);
        // Ten seconds of waiting must log another banner download, so the banner reloads while
        // shown; after HideBannerAds the next ten seconds must log none.
        Assert.Contains("banner img downloaded", Run.Output("wait 10"));
        Run.Do("call Banner HideBannerAds");
        Assert.DoesNotContain("banner img downloaded", Run.Output("wait 10"));

        Run.Start();
        // The banner type is set after Start and before Play, and the top banner background must
        // then show instead of the bottom one.
        Run.Get<BannerAdsScript>("Banner").bannerType = BannerAdsScript.BannerType.Top;
        Run.Play();
        Run.Do("wait 0.5");
        Assert.True(Run.Shown("TopBannerBg"));
        Assert.False(Run.Shown("BottomBannerBg"));
        Assert.StartsWith("banner", Run.Get<Image>("TopBanner").sprite.name);
    }

    [Fact]
    public void ElsewhereABannerClickGoesThroughItsParentalGate() {
        Run.Start();
        Run.Play();
        Run.Do("wait 0.5", "call Banner BannerAdsClicked");
        Run.Do("type BannerGateInput " + Run.GateAnswer("BannerGateQuestion"), "call Banner parental_Submit");
        // The pattern accepts either of two banner apps, because the test does not fix which
        // banner is shown at that moment.
        Assert.Matches(@"^https://itunes\.apple\.com/in/app/example-(shape-town|letter-zoo)/id00000000[34]\?mt=8&ct=SmallBannerAds-ExampleApp&mt=8$", Application.openedURL);
        Assert.False(Run.Shown("BannerGate"));
    }

    [Fact]
    public void TheInterstitialShowsOnceAfterTheSceneIsLoadedAgain() {
        Run.Start();
        // The interstitial must not appear on the first load; it is expected only after Canvas
        // Back.
        Run.Do("wait 1");
        Assert.False(Run.Shown("Interstitial"));
        Run.Play();
        Run.Do("call Canvas Back", "wait 0.1");
        Assert.True(Run.Shown("InterstitialImg"));
        Assert.False(Run.Shown("InterstitialImgIpad"));
        Assert.True(Run.Shown("CloseBtn"));
        Assert.False(Run.Shown("CloseBtnIpad"));
        Assert.Equal("interstitial", Run.Get<Image>("InterstitialImg").sprite.name);
        Assert.True(Run.Get<Animator>("Interstitial").GetBool("ShowAd"));
        Assert.False(Run.Shown("IconBtn"));

        // Closing without a click (false) keeps the interstitial shown for at least 0.5 seconds
        // and hides it by 1.1 seconds. After that the icon button, hidden while the ad showed,
        // must return.
        Run.Do("call XmlCanvas InterstialAdClickedOrClosed false", "wait 0.5");
        Assert.True(Run.Shown("Interstitial"));
        Run.Do("wait 0.6");
        Assert.False(Run.Shown("Interstitial"));
        Assert.True(Run.Shown("IconBtn"));
        // A second Play and Back must not show the interstitial again, so it shows only once per
        // run.
        Run.Play();
        Run.Do("call Canvas Back", "wait 0.1");
        Assert.False(Run.Shown("Interstitial"));

        // An iPad on the iPhone platform must get the _ipad image and close button instead.
        Run.Start("--platform", "IPhonePlayer", "--device", "iPad");
        Run.Play();
        Run.Do("call Canvas Back", "wait 0.1");
        Assert.True(Run.Shown("InterstitialImgIpad"));
        Assert.False(Run.Shown("InterstitialImg"));
        Assert.True(Run.Shown("CloseBtnIpad"));
        Assert.Equal("interstitial_ipad", Run.Get<Image>("InterstitialImgIpad").sprite.name);
    }

    [Fact]
    public void AnInterstitialClickOpensItsLinkOnAndroidAndThroughTheGateElsewhere() {
        Run.Start("--platform", "Android");
        Run.Play();
        Run.Do("call Canvas Back", "wait 0.1");
        // Passing true marks a click, which on Android logs the event and opens the Play link at
        // once.
        Assert.Contains("Flurry event More Apps Interstitial Clicked - Puzzle Planet", Run.Output("call XmlCanvas InterstialAdClickedOrClosed true"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.puzzleplanet&hl=en", Application.openedURL);

        Run.Start();
        Run.Play();
        // Without a platform option the click opens no link until the parental question is
        // answered.
        Run.Do("call Canvas Back", "wait 0.1", "call XmlCanvas InterstialAdClickedOrClosed true");
        Assert.Null(Application.openedURL);
        Run.Do("type ParentalInput " + Run.GateAnswer("ParentalQuestion"), "call XmlCanvas parental_Submit");
        Assert.Equal("https://itunes.apple.com/in/app/example-puzzle-planet/id000000005?mt=8", Application.openedURL);
    }

    [Fact]
    public void EscapeWhileTheInterstitialShowsClosesItThenAsksToExit() {
        Run.Start();
        Run.Play();
        // Escape while the interstitial shows must not raise the exit panel at once. The ad must
        // be gone and the panel shown 1.1 seconds later.
        Run.Do("call Canvas Back", "wait 0.1", "key Escape");
        Assert.False(Run.Shown("ExitPanel"));
        Run.Do("wait 1.1");
        Assert.False(Run.Shown("Interstitial"));
        Assert.True(Run.Shown("ExitPanel"));
    }
}
