using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// Downloads the cross-promotion feed once per run and hands its icon, banner and interstitial ads
/// to ButtonIconScript and BannerAdsScript. One instance outlives scene loads.
/// </summary>
public class XmlDownloaderUnityScript : MonoBehaviour {
    public static XmlDownloaderUnityScript instance;

    public static event Action<bool> finishedDownloadingXML;
    public static event Action<bool> finishedDownloadingImg;
    public static event Action<bool> finishedLoading;
    public static event Action checkslowconnection;
#pragma warning disable 67
    // Each script opens its own parental gate, so nothing raises this.
    public static event Action show_ParentalGate;
#pragma warning restore 67

    public static bool interstitial_ipad;
    public static bool interstitial_general;

    // The feed's address, set by the scene; the ads' image paths are relative to it.
    public string xmlUrl;

    public string Clicked_Adtype;
    public bool interstialImgDownloaded;
    public Sprite interstialImg;
    public Sprite interstialImg2;
    public string interstialClickableURL;
    public string interstitial_ads_name;

    private XElement feed;
    private bool feedDone;
    private int iconIndex;
    private int bannerIndex;

    void Awake() {
        // A reloaded scene brings a second copy, which goes.
        if (instance && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start() {
        StartCoroutine(DownloadXML());
    }

    private IEnumerator DownloadXML() {
        WWW www = new WWW(xmlUrl);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            try {
                feed = XDocument.Parse(www.text).Root;
            }
            catch (XmlException e) {
                Debug.Log("the ads xml can't be read: " + e.Message);
            }
        }
        else {
            Debug.Log("the ads xml can't be downloaded: " + www.error);
        }
        feedDone = true;
        if (finishedDownloadingXML != null) {
            finishedDownloadingXML(feed != null);
        }
    }

    // Each call takes the next ad of that kind, in turn.
    private XElement NextAd(string kind, ref int index) {
        XElement[] ads = feed == null ? new XElement[0] : feed.Elements(kind).ToArray();
        if (ads.Length == 0) {
            return null;
        }
        return ads[index++ % ads.Length];
    }

    // Android takes the ad's Play Store link, every other platform its App Store link.
    private string StoreLink(XElement ad) {
        return (string)ad.Attribute(Application.platform == RuntimePlatform.Android ? "android" : "ios");
    }

    private IEnumerator DownloadSprite(string path, Action<Sprite> done) {
        WWW www = new WWW(new Uri(new Uri(xmlUrl), path).AbsoluteUri);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            Texture2D texture = www.texture;
            done(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }
        else {
            Debug.Log("ad image can't be downloaded: " + www.error);
            done(null);
        }
    }

    /// <summary>
    /// Calls back with the icon, the store link, {text, red, green, blue} as 0–255 strings (null
    /// when the ad has no text) and the background; with nulls when there is no feed or an image
    /// fails.
    /// </summary>
    public IEnumerator DownloadImgOfApp(Action<Sprite, string, string[], Sprite> callback) {
        XElement ad = NextAd("icon", ref iconIndex);
        Sprite icon = null;
        Sprite background = null;
        if (ad != null) {
            yield return DownloadSprite((string)ad.Attribute("image"), s => icon = s);
            yield return DownloadSprite((string)ad.Attribute("background"), s => background = s);
        }
        bool downloaded = icon != null && background != null;
        if (downloaded) {
            string[] text = ad.Attribute("text") == null ? null : new[] { "text", "red", "green", "blue" }.Select(a => (string)ad.Attribute(a)).ToArray();
            callback(icon, StoreLink(ad), text, background);
        }
        else {
            callback(null, null, null, null);
        }
        if (finishedDownloadingImg != null) {
            finishedDownloadingImg(downloaded);
        }
    }

    // Calls back with the banner, the store link and its display text, or with nulls.
    public IEnumerator DownloadBanner(Action<Sprite, string, string> callback) {
        XElement ad = NextAd("banner", ref bannerIndex);
        Sprite banner = null;
        if (ad != null) {
            yield return DownloadSprite((string)ad.Attribute("image"), s => banner = s);
        }
        if (banner != null) {
            callback(banner, StoreLink(ad), (string)ad.Attribute("text"));
        }
        else {
            callback(null, null, null);
        }
    }

    public void LoadInterstialAd() {
        if (checkslowconnection != null) {
            checkslowconnection();
        }
        StartCoroutine(DownloadInterstitial());
    }

    private IEnumerator DownloadInterstitial() {
        while (!feedDone) {
            yield return null;
        }
        XElement ad = feed == null ? null : feed.Element("interstitial");
        Sprite general = null;
        Sprite ipad = null;
        if (ad != null) {
            yield return DownloadSprite((string)ad.Attribute("image"), s => general = s);
            yield return DownloadSprite((string)ad.Attribute("ipad"), s => ipad = s);
        }
        if (general != null && ipad != null) {
            interstialImg = general;
            interstialImg2 = ipad;
            interstialClickableURL = StoreLink(ad);
            interstitial_ads_name = (string)ad.Attribute("name");
            // The iPad layout is for an iPhonePlayer whose model is an iPad, as in
            // ButtonIconScript.ShowDefaultInterstitial.
            interstitial_ipad = Application.platform == RuntimePlatform.IPhonePlayer && SystemInfo.deviceModel.Contains("iPad");
            interstitial_general = !interstitial_ipad;
            interstialImgDownloaded = true;
        }
        if (finishedLoading != null) {
            finishedLoading(interstialImgDownloaded);
        }
    }

    // A click opens the interstitial's link; a close needs nothing here.
    public void AdClickedOrCloseBtnClicked(bool _clicked) {
        if (_clicked) {
            NavigateToInterstitialUrl();
        }
    }

    public void NavigateToInterstitialUrl() {
        FlurryAnalytics.Instance().LogEvent("More Apps Interstitial Clicked - " + interstitial_ads_name);
        Application.OpenURL(interstialClickableURL);
    }
}
