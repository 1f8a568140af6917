/*
 * Shows one promotional banner, at the top or bottom of the screen, and opens its store link when
 * it is tapped. Start sets up a repeat that asks the shared XmlDownloaderUnityScript for a banner
 * image, link and title every 10 seconds. The same download also starts when that loader reports
 * that its XML is ready. A missing link falls back to a built-in image and store page. On Android
 * a tap opens the link at once; on other platforms it first shows an addition question, and the
 * loader's Clicked_Adtype tells parental_Submit which kind of ad to open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BannerAdsScript : MonoBehaviour {
    /// <summary>
    /// Found in Start by the scene object name "GAv4", so that object must exist with this
    /// component or Start throws.
    /// </summary>
    private GoogleAnalyticsV4 googleAnalyticsV4;
    public string Analytics_appname;
    /// <summary>
    /// Link of the banner now on screen. Each download or ShowDefaultImg sets it, and a tap reads
    /// it.
    /// </summary>
    private string bannerLink;
    [SerializeField]
    private Image bottomBanner;
    [SerializeField]
    private Image topBanner;
    [SerializeField]
    private Sprite defaultBannerImg;

    public enum BannerType {
        Top,
        Bottom
    }
    /// <summary>
    /// Picks which of the two containers (the parents of topBanner and bottomBanner) Start turns
    /// on; Start turns the other one off.
    /// </summary>
    public BannerType bannerType;
    /// <summary>
    /// Title of the current banner. It is sent with the analytics events and, with spaces removed,
    /// used in the campaign tags of the Android link.
    /// </summary>
    private string displayText;
    /// <summary>
    /// Copy of bannerLink taken when the banner is tapped. After the question is answered, the
    /// non-Android path opens this value, even if a refresh has replaced bannerLink in the
    /// meantime.
    /// </summary>
    private string clickedUrl;

    public GameObject ParentalGate;
    public InputField parental_inputtext;
    /// <summary>
    /// Expected sum for the current question, set by DoParentalGateStuff and checked by
    /// parental_Submit.
    /// </summary>
    private int parental_result;

    public Text parental_questtext;

    void Start() {
        // The first showBannerAds call comes 0.1 s later, after the containers are switched below,
        // so its activeInHierarchy check already sees the chosen banner.
        DisplayBannerAds();
        if (bannerType == BannerType.Bottom) {
            bottomBanner.gameObject.transform.parent.gameObject.SetActive(true);
            topBanner.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else if (bannerType == BannerType.Top) {
            bottomBanner.gameObject.transform.parent.gameObject.SetActive(false);
            topBanner.gameObject.transform.parent.gameObject.SetActive(true);
        }
        googleAnalyticsV4 = GameObject.Find("GAv4").gameObject.transform.GetComponent<GoogleAnalyticsV4>();

    }

    void OnEnable() {
        // Handlers are added on each enable and removed in OnDisable, so a disabled banner gets no
        // loader callbacks.
        XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.show_ParentalGate += show_ParentalGate;
    }

    void OnDisable() {
        XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.show_ParentalGate -= show_ParentalGate;
    }

    #region BANNER_ADS
    private void showBannerAds() {
        // Skips the download while neither banner is active in the hierarchy.
        if (bottomBanner.gameObject.activeInHierarchy || topBanner.gameObject.activeInHierarchy) {
            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadBanner((_sprite, _urlToClick, _displaytxt) => {
                // A null link means the download gave no usable banner, and the defaults are shown
                // instead.
                if (_urlToClick != null) {
                    Debug.Log("banner img downloaded");
                    bottomBanner.sprite = _sprite;
                    topBanner.sprite = _sprite;
                    bannerLink = _urlToClick;
                    // Banner images become fully opaque and their container backgrounds 60%
                    // opaque. Both banners get the same sprite, so whichever one is visible is up
                    // to date.
                    Color col = bottomBanner.color;
                    col.a = 1;
                    bottomBanner.color = col;

                    Color col2 = topBanner.color;
                    col2.a = 1;
                    topBanner.color = col2;

                    Color col3 = bottomBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    col3.a = 0.6f;
                    bottomBanner.transform.parent.gameObject.GetComponent<Image>().color = col3;

                    Color col4 = topBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    col4.a = 0.6f;
                    topBanner.transform.parent.gameObject.GetComponent<Image>().color = col4;

                    displayText = _displaytxt;
                }
                else {
                    ShowDefaultImg();
                }
            }));
        }
    }

    private void show_ParentalGate() {
        DoParentalGateStuff();
    }

    private void DoParentalGateStuff() {

        ParentalGate.SetActive(true);
        parental_inputtext.text = string.Empty;
        // Random.Range with ints excludes the maximum: num1 is 10 to 19 and num2 is 0 to 9, so the
        // sum is 10 to 28 and always has two digits, which parental_Submit relies on.
        int num1 = UnityEngine.Random.Range(10, 20);
        int num2 = UnityEngine.Random.Range(0, 10);
        parental_questtext.text = String.Format("{0} + {1} =", num1, num2);
        parental_result = num1 + num2;
    }

    public void parental_Submit() {
        // Input that is not exactly two characters is ignored and kept, so the player can keep
        // typing. A wrong or non-numeric two-character answer clears the field.
        if (parental_inputtext.text.Length == 2) {
            if (int.TryParse(parental_inputtext.text, out int answer) && answer.Equals(parental_result)) {
                // Clicked_Adtype on the shared loader was set by the tap that opened the question:
                // "Banner" opens the tapped link, and "Interstitial" lets the loader open its own
                // ad link.
                if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Banner") {
                    NavigateToBannerUrl(clickedUrl);
                }
                else if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Interstitial") {
                    XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl();
                }
                ParentalGate.SetActive(false);
            }
            else {
                parental_inputtext.text = string.Empty;
            }
        }
    }

    public void parental_goback() {
        ParentalGate.SetActive(false);
    }

    /// <summary>
    /// Called with the loader's XML result. True starts the same banner download as the timed
    /// refresh; false shows the defaults at once.
    /// </summary>
    private void HandlefinishedDownloadingXML(bool finished) {
        if (finished) {

            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadBanner((_sprite, _urlToClick, _displaytxt) => {
                if (_urlToClick != null) {
                    Debug.Log("banner img downloaded");
                    bottomBanner.sprite = _sprite;
                    topBanner.sprite = _sprite;
                    bannerLink = _urlToClick;
                    Color col = bottomBanner.color;
                    col.a = 1;
                    bottomBanner.color = col;

                    Color col2 = topBanner.color;
                    col2.a = 1;
                    topBanner.color = col2;

                    Color col3 = bottomBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    col3.a = 0.6f;
                    bottomBanner.transform.parent.gameObject.GetComponent<Image>().color = col3;

                    Color col4 = topBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    col4.a = 0.6f;
                    topBanner.transform.parent.gameObject.GetComponent<Image>().color = col4;

                    displayText = _displaytxt;

                }
                else {
                    ShowDefaultImg();
                }
            }));
        }
        else {
            Debug.Log("no xml file or no internet connection");
            ShowDefaultImg();
        }
    }

    /// <summary>
    /// Fallback for a failed XML or banner download. It uses the built-in sprite, the same alpha
    /// settings as a downloaded banner, the title "Rhymes" and a store link chosen by platform.
    /// </summary>
    private void ShowDefaultImg() {
        Debug.Log("Showing default img");
        bottomBanner.sprite = defaultBannerImg;
        topBanner.sprite = defaultBannerImg;
        Color col = bottomBanner.color;
        col.a = 1;
        bottomBanner.color = col;
        Color col2 = topBanner.color;
        col2.a = 1;
        topBanner.color = col2;
        Color col3 = bottomBanner.transform.parent.gameObject.GetComponent<Image>().color;
        col3.a = 0.6f;
        bottomBanner.transform.parent.gameObject.GetComponent<Image>().color = col3;
        Color col4 = topBanner.transform.parent.gameObject.GetComponent<Image>().color;
        col4.a = 0.6f;
        topBanner.transform.parent.gameObject.GetComponent<Image>().color = col4;
        displayText = "Rhymes";

        if (Application.platform == RuntimePlatform.Android) {
            bannerLink = "https://play.google.com/store/apps/details?id=com.example.rhymes&hl=en";
        }
        else {
            bannerLink = "https://itunes.apple.com/in/app/example-rhymes/id000000000?mt=8";
        }
    }

    /// <summary>
    /// On Android the link opens straight away. Elsewhere the tap only records the ad type and
    /// shows the addition question, and the link opens from parental_Submit.
    /// </summary>
    public void BannerAdsClicked() {
        clickedUrl = bannerLink;
        if (Application.platform == RuntimePlatform.Android) {
            NavigateToBannerUrl(clickedUrl);
        }
        else {
            XmlDownloaderUnityScript.instance.Clicked_Adtype = "Banner";
            show_ParentalGate();
        }
    }

    private void NavigateToBannerUrl(string urlLink) {
        FlurryAnalytics.Instance().LogEvent("More Apps Small Banner Clicked - " + displayText);
        if (Application.platform == RuntimePlatform.Android) {
            // Before opening the link, Android also logs a timing hit and an event, both carrying
            // the banner title.
            googleAnalyticsV4.LogTiming(new TimingHitBuilder().SetTimingCategory("AdsLoadingIconads").SetTimingInterval(50).SetCampaignSource(Analytics_appname).SetCampaignMedium("SmallBannerAds").SetCampaignContent(displayText.Replace(" ", string.Empty)).SetCampaignName(displayText));
            googleAnalyticsV4.LogEvent(new EventHitBuilder().SetEventCategory("Button Action").SetEventAction("More Apps Small Banner Clicked - " + displayText));


            // The referrer value is URL-encoded (%3D for '=', %26 for '&'), so the campaign fields
            // travel as one query parameter. A title "Baby Songs" gives utm_content=BabySongs.
            string urlnew = bannerLink + "&referrer=utm_source%3D" + Analytics_appname + "%26utm_medium%3DSmallBannerAds%26utm_content%3D" + displayText.Replace(" ", string.Empty) + "%26utm_campaign%3D" + displayText.Replace(" ", string.Empty);
            Application.OpenURL(urlnew);
        }
        else {
            // Other platforms append campaign and store parameters to the link passed in, which is
            // the tap-time clickedUrl.
            var url = urlLink + "&ct=SmallBannerAds-" + Analytics_appname + "&mt=8";
            Application.OpenURL(url);
        }
    }

    //the banner is re-displayed every 10 seconds
    public void DisplayBannerAds() {
        // Invoked by method name, so renaming showBannerAds stops the refresh. Calling this again
        // adds another repeat.
        InvokeRepeating("showBannerAds", 0.1f, 10);
    }
    #endregion

    //call this method to hide banner at regular intervals
    public void HideBannerAds() {
        // Stops every scheduled showBannerAds call on this component. The banner already shown
        // stays on screen.
        CancelInvoke("showBannerAds");
    }
}
