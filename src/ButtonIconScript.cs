/*
 * Shows a small promoted-app icon that refreshes every 5 seconds, plus a full-screen interstitial
 * ad; both are fed by the shared XmlDownloaderUnityScript. OnEnable subscribes to the loader's
 * events and hides the icon. Start either asks the loader to fetch the interstitial or shows it
 * right away, then starts the icon refresh. The interstitial appears through
 * Toggle_InterstitialButtons and the "ShowAd" animator flag, and it is removed one second after it
 * is clicked or closed. Static flags shared by all instances stop it from showing twice at once,
 * or again once interstitialAdsShown is set. Off Android, taps pass through an addition question
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class ButtonIconScript : MonoBehaviour {
    private GoogleAnalyticsV4 googleAnalyticsV4;
    public string Analytics_appname;
    /// <summary>
    /// Link of the icon now shown. Each icon download or ShowDefaultImg sets it, and a tap copies
    /// it into clickedUrl.
    /// </summary>
    private string clickableLink;

    [SerializeField]
    public Button currentBtn;
    [SerializeField]
    private Image bgImage;
    [SerializeField]
    private Image iconImg;
    [SerializeField]
    private Image interstialImg;
    [SerializeField]
    private Image interstialImg2;
    [SerializeField]
    private Text displayText;

    [SerializeField]
    private Sprite defaultIcon;
    [SerializeField]
    private Sprite defaultBgImg;
    [SerializeField]
    private Sprite defaultInterstitialImgOther;
    [SerializeField]
    private Sprite defaultInterstitialImgIpad;

    private float defaultInterstitialcounter = 0;
    private bool defaultInterstitialTimer = false;

    [SerializeField]
    public GameObject interstialAdGMObj;
    [SerializeField]
    private GameObject interstialAdImageGMObj_Ipad;
    [SerializeField]
    private GameObject interstialAdImageGMObj;
    [SerializeField]
    private GameObject closeBtn_Ipad;
    [SerializeField]
    private GameObject closeBtn;
    [SerializeField]
    private Animator interstialAdAnimator;

    public GameObject panel;
    /// <summary>
    /// When set, showing or closing the interstitial sets interstitialAdsShown, so later instances
    /// in the same run skip it.
    /// </summary>
    public bool displayInterstitial_banner_once;
    /// <summary>
    /// Static, so every instance shares it. Once it is true, neither Start nor the finishedLoading
    /// handler shows the interstitial again.
    /// </summary>
    public static bool interstitialAdsShown;
    /// <summary>
    /// Static guard that is true from the moment an interstitial is shown until FadeOutAnimFinished
    /// runs. The finishedLoading handler ignores results while it is set.
    /// </summary>
    public static bool interstitialAdsShowing = false;

    public GameObject ParentalGate;
    public InputField parental_inputtext;
    private int parental_result;
    public Text parental_questtext;
    /// <summary>
    /// Static. The first OnEnable in the run only sets it and skips the finishedLoading and
    /// checkslowconnection subscriptions; every later enable subscribes to both.
    /// </summary>
    private static bool enabledBefore = false;
    private string clickedUrl;

    /// <summary>
    /// One cached one-second wait, reused by each FadeOutAnimFinished call.
    /// </summary>
    private WaitForSeconds fadeOutAnimTime = new WaitForSeconds(1.0f);

    void OnEnable() {

        // Missing default sprites are only logged here, and the component keeps running.
        if (defaultIcon == null) {
            Debug.LogError("Default image dalo yaar.....");
        }
        if (defaultBgImg == null) {
            Debug.LogError("Default Bg image dalo Mitra.....");
        }
        XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.finishedDownloadingImg += HandlefinishedDownloadingImg;
        XmlDownloaderUnityScript.show_ParentalGate += show_ParentalGate;

        if (enabledBefore) {
            XmlDownloaderUnityScript.finishedLoading += XmlDownloaderUnityScript_finishedLoading;
            XmlDownloaderUnityScript.checkslowconnection += XmlDownloaderUnityScript_checkslowconnection;
        }
        else {
            enabledBefore = true;
        }
        // The interstitial starts hidden. The icon, its text and the button component stay off
        // until a download or the defaults fill them.
        interstialAdGMObj.SetActive(false);
        DisplayIconAndTxt(false);
        // Requires a scene object named "GAv4" that carries the analytics component.
        googleAnalyticsV4 = GameObject.Find("GAv4").gameObject.transform.GetComponent<GoogleAnalyticsV4>();
    }

    private void XmlDownloaderUnityScript_checkslowconnection() {
        // Runs on the loader's slow-connection event. The coroutine waits five seconds before
        // deciding whether to show the default interstitial.
        StartCoroutine(forSlowInternet());
    }

    private void show_ParentalGate() {
        DoParentalGateStuff();
    }

    private void DoParentalGateStuff() {

        ParentalGate.SetActive(true);
        parental_inputtext.text = string.Empty;
        // Same question as the banner's: the sum is 10 to 28, always two digits, which matches the
        // length check in parental_Submit.
        int num1 = UnityEngine.Random.Range(10, 20);
        int num2 = UnityEngine.Random.Range(0, 10);
        parental_questtext.text = String.Format("{0} + {1} =", num1, num2);
        parental_result = num1 + num2;
    }

    public void parental_Submit() {
        // Anything but two characters is ignored. A wrong or non-numeric two-character answer
        // clears the field for another try.
        if (parental_inputtext.text.Length == 2) {
            if (int.TryParse(parental_inputtext.text, out int answer) && answer.Equals(parental_result)) {
                // Clicked_Adtype was set by the tap that opened the question: "Banner" opens the
                // icon link saved in clickedUrl, and "Interstitial" lets the loader open its
                // interstitial link.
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
    void OnDisable() {
        XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.finishedDownloadingImg -= HandlefinishedDownloadingImg;
        // These two handlers were added only on enables after the first; removing a handler that
        // was never added has no effect in C#.
        XmlDownloaderUnityScript.finishedLoading -= XmlDownloaderUnityScript_finishedLoading;
        XmlDownloaderUnityScript.checkslowconnection -= XmlDownloaderUnityScript_checkslowconnection;
        XmlDownloaderUnityScript.show_ParentalGate -= show_ParentalGate;
    }

    #region INTERSTIAL_ADS
    /// <summary>
    /// Turns on the overlay panel and the interstitial. It then picks the tablet or general image
    /// and close button from the loader's static interstitial_ipad flag, so that flag must be set
    /// before this runs.
    /// </summary>
    private void Toggle_InterstitialButtons() {
        panel.SetActive(true);
        interstialAdGMObj.SetActive(true);

        if (XmlDownloaderUnityScript.interstitial_ipad) {
            interstialAdImageGMObj.SetActive(false);
            interstialAdImageGMObj_Ipad.SetActive(true);
            closeBtn.SetActive(false);
            closeBtn_Ipad.SetActive(true);
        }
        else {
            interstialAdImageGMObj.SetActive(true);
            interstialAdImageGMObj_Ipad.SetActive(false);
            closeBtn.SetActive(true);
            closeBtn_Ipad.SetActive(false);
        }
    }
    #endregion

    #region ICON_ADS
    private void showImgOfApp() {
        // Skips the download while this object is inactive in the hierarchy.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadImgOfApp((_sprite, _urlToClick, textAndColor, _bgImgSprite) => {
                // Link, icon and background must all arrive. If any one is missing, the built-in
                // icon, background, title and link are used.
                if (_urlToClick != null && _sprite != null && _bgImgSprite != null) {
                    Debug.Log("Icon img downloaded");
                    iconImg.sprite = _sprite;
                    bgImage.sprite = _bgImgSprite;
                    clickableLink = _urlToClick;
                    DisplayIconAndTxt(true);
                    // Without text data, only the label is hidden and the icon stays.
                    if (textAndColor != null) {
                        displayText.text = textAndColor[0];
                        // textAndColor holds the text followed by red, green and blue as 0–255
                        // strings; "255","128","0" gives (1, 0.5, 0).
                        displayText.color = new Color(float.Parse(textAndColor[1]) / 255f,
                               float.Parse(textAndColor[2]) / 255f, float.Parse(textAndColor[3]) / 255f);
                    }
                    else {
                        displayText.gameObject.SetActive(false);
                    }
                }
                else {
                    ShowDefaultImg();
                }
            }));
        }
    }
    #endregion

    void Start() {
        // With no loader instance, nothing happens, not even the icon refresh.
        if (XmlDownloaderUnityScript.instance) {
            if (!interstitialAdsShown) {
                // If the interstitial is not downloaded yet, the loader is asked to fetch it. It
                // is shown later by the finishedLoading handler, provided this instance is
                // subscribed.
                if (!XmlDownloaderUnityScript.instance.interstialImgDownloaded) {
                    XmlDownloaderUnityScript.instance.LoadInterstialAd();
                }
                else {
                    // If it is already downloaded, it is shown at once: the icon button is hidden
                    // behind it, and the showing flag blocks a second display.
                    if (displayInterstitial_banner_once) {
                        interstitialAdsShown = true;
                    }
                    Toggle_InterstitialButtons();
                    interstialImg.sprite = XmlDownloaderUnityScript.instance.interstialImg;
                    interstialImg2.sprite = XmlDownloaderUnityScript.instance.interstialImg2;
                    currentBtn.gameObject.SetActive(false);
                    interstitialAdsShowing = true;
                    interstialAdAnimator.SetBool("ShowAd", true);
                }
            }
            ShowIconAds();
        }
    }

    private void XmlDownloaderUnityScript_finishedLoading(bool _status) {
        // A result that arrives while an interstitial is on screen is ignored, as is any result
        // after interstitialAdsShown has become true.
        if (!interstitialAdsShowing) {
            if (_status) {
                if (!interstitialAdsShown) {
                    Toggle_InterstitialButtons();
                    interstialImg.sprite = XmlDownloaderUnityScript.instance.interstialImg;
                    interstialImg2.sprite = XmlDownloaderUnityScript.instance.interstialImg2;
                    currentBtn.gameObject.SetActive(false);
                    interstitialAdsShowing = true;
                    interstialAdAnimator.SetBool("ShowAd", true);
                }
            }
            else {
                Debug.Log("finished downloading status is false may be bcoz the image is unvailable or image name is not correct");
            }
        }
    }
    /// <summary>
    /// Only a failed image download has an effect: it shows the default icon.
    /// </summary>
    private void HandlefinishedDownloadingImg(bool finished) {
        if (finished) {
        }
        else {
            ShowDefaultImg();
        }
    }
    private void DisplayIconAndTxt(bool _canDisplay) {
        bgImage.gameObject.SetActive(_canDisplay);
        iconImg.gameObject.SetActive(_canDisplay);
        displayText.gameObject.SetActive(_canDisplay);
        // Disables the Button component, not its object, so the hidden icon cannot be tapped.
        currentBtn.enabled = _canDisplay;
    }

    IEnumerator forSlowInternet() {
        yield return new WaitForSeconds(5);
        // After five seconds, if either interstitial sprite is still missing and the ad container
        // is active, the built-in interstitial is shown.
        if (interstialImg2.sprite == null || interstialImg.sprite == null) {

            if (interstialAdGMObj.activeInHierarchy) {
                Debug.Log("slow internet");
                ShowDefaultInterstitial();

            }
        }
        StopCoroutine(forSlowInternet());
    }

    /// <summary>
    /// Called with the loader's XML result. True starts the same icon download as the timed
    /// refresh; false shows the defaults.
    /// </summary>
    private void HandlefinishedDownloadingXML(bool finished) {
        if (finished) {
            Debug.Log("xml downloading completed");

            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadImgOfApp((_sprite, _urlToClick, textAndColor, _bgImgSprite) => {
                if (_urlToClick != null && _sprite != null && _bgImgSprite != null) {
                    Debug.Log("Icon img downloaded");
                    iconImg.sprite = _sprite;
                    bgImage.sprite = _bgImgSprite;
                    clickableLink = _urlToClick;
                    DisplayIconAndTxt(true);
                    if (textAndColor != null) {
                        displayText.text = textAndColor[0];
                        // Same text and colour layout as in showImgOfApp. float.Parse throws on an
                        // entry that is not a number.
                        displayText.color = new Color(float.Parse(textAndColor[1]) / 255f,
                               float.Parse(textAndColor[2]) / 255f, float.Parse(textAndColor[3]) / 255f);

                    }
                    else {
                        displayText.gameObject.SetActive(false);
                    }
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

    private void ShowDefaultInterstitial() {
        Debug.Log("Show Default Interstitial Image");
        // On iPhone builds the tablet layout is chosen when the device model contains "iPad", and
        // every other case uses the general layout. Toggle_InterstitialButtons reads these static
        // loader flags just below.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            if (SystemInfo.deviceModel.Contains("iPad")) {
                XmlDownloaderUnityScript.interstitial_ipad = true;
                XmlDownloaderUnityScript.interstitial_general = false;
            }
            else {
                XmlDownloaderUnityScript.interstitial_ipad = false;
                XmlDownloaderUnityScript.interstitial_general = true;
            }
        }
        else {
            XmlDownloaderUnityScript.interstitial_ipad = false;
            XmlDownloaderUnityScript.interstitial_general = true;
        }
        Toggle_InterstitialButtons();
        // Both images get a default, one per layout, because only one of the two containers is
        // visible.
        interstialImg.sprite = defaultInterstitialImgOther;
        interstialImg2.sprite = defaultInterstitialImgIpad;
        currentBtn.gameObject.SetActive(false);
        interstitialAdsShowing = true;
        interstialAdAnimator.SetBool("ShowAd", true);

        // The loader's link and name are replaced too, so clicking the default interstitial opens
        // the built-in store page through the loader.
        if (Application.platform == RuntimePlatform.Android) {
            XmlDownloaderUnityScript.instance.interstialClickableURL = "https://play.google.com/store/apps/details?id=com.example.rhymes&hl=en";
        }
        else {
            XmlDownloaderUnityScript.instance.interstialClickableURL = "https://itunes.apple.com/in/app/example-rhymes/id000000000?mt=8";
        }
        XmlDownloaderUnityScript.instance.interstitial_ads_name = "Nursery Rhyme";
    }

    private void ShowDefaultImg() {
        Debug.Log("Showing default img");
        // DisplayIconAndTxt(true) also re-shows a label that an earlier download without text data
        // had hidden.
        DisplayIconAndTxt(true);
        iconImg.sprite = defaultIcon;
        bgImage.sprite = defaultBgImg;
        displayText.text = "Rhymes";
        displayText.color = new Color(0f, 0f, 0f, 1f);

        if (Application.platform == RuntimePlatform.Android) {
            clickableLink = "https://play.google.com/store/apps/details?id=com.example.rhymes&hl=en";
        }
        else {
            clickableLink = "https://itunes.apple.com/in/app/example-rhymes/id000000000?mt=8";
        }
    }

    #region INTERSTIAL_ADS_BUTTON_METHODS
    public void InterstialAdClickedOrClosed(bool _clicked) {

        // Clearing "ShowAd" starts the closing animation. FadeOutAnimFinished hides the objects
        // after the one-second wait.
        interstialAdAnimator.SetBool("ShowAd", false);

        // On Android, and for the close button anywhere, the call goes straight to the loader. A
        // click on other platforms first opens the addition question with Clicked_Adtype set to
        // "Interstitial".
        if (Application.platform == RuntimePlatform.Android) {
            XmlDownloaderUnityScript.instance.AdClickedOrCloseBtnClicked(_clicked);
        }
        else {
            if (_clicked) {
                XmlDownloaderUnityScript.instance.Clicked_Adtype = "Interstitial";
                show_ParentalGate();
            }
            else {
                XmlDownloaderUnityScript.instance.AdClickedOrCloseBtnClicked(_clicked);
            }
        }
        StartCoroutine(FadeOutAnimFinished());

        if (displayInterstitial_banner_once) {
            interstitialAdsShown = true;
        }
    }

    private IEnumerator FadeOutAnimFinished() {
        yield return fadeOutAnimTime;
        interstialAdGMObj.SetActive(false);
        panel.SetActive(false);

        // If back was pressed while the ad was up, StartScript's exit flag is set once the ad is
        // gone.
        if (StartScript.backpressed) {
            StartScript.exitapp = true;
        }
        // Restores the icon button that was hidden during the interstitial, and lets the next
        // finishedLoading result be handled again.
        currentBtn.gameObject.SetActive(true);
        interstitialAdsShowing = false;
    }
    #endregion

    public void ButtonClicked() {
        // On Android the link opens at once. Elsewhere the addition question is shown, and
        // parental_Submit opens clickedUrl.
        clickedUrl = clickableLink;
        if (Application.platform == RuntimePlatform.Android) {
            NavigateToBannerUrl(clickedUrl);
        }
        else {
            XmlDownloaderUnityScript.instance.Clicked_Adtype = "Banner";
            show_ParentalGate();
        }
    }

    private void NavigateToBannerUrl(string urlLink) {
        // Event names and campaign fields use the label text, which is "Rhymes" when the defaults
        // are shown.
        FlurryAnalytics.Instance().LogEvent("More Apps Icon Clicked - " + displayText.text);
        if (Application.platform == RuntimePlatform.Android) {

            googleAnalyticsV4.LogTiming(new TimingHitBuilder().SetTimingCategory("AdsLoadingIconads").SetTimingInterval(50).SetCampaignSource(Analytics_appname).SetCampaignMedium("SmallIconAds").SetCampaignContent(displayText.text.Replace(" ", string.Empty)).SetCampaignName(displayText.text));
            googleAnalyticsV4.LogEvent(new EventHitBuilder().SetEventCategory("Button Action").SetEventAction("More Apps Icon Clicked - " + displayText.text));

            // The referrer is URL-encoded so the campaign tags form a single parameter. Spaces are
            // removed from the label for the content and campaign values.
            string urlnew = clickableLink + "&referrer=utm_source%3D" + Analytics_appname + "%26utm_medium%3DSmallIconAds%26utm_content%3D" + displayText.text.Replace(" ", string.Empty) + "%26utm_campaign%3D" + displayText.text.Replace(" ", string.Empty);
            Application.OpenURL(urlnew);
        }
        else {
            // Other platforms append campaign and store parameters to clickedUrl.
            var url = urlLink + "&ct=SmallIcon-" + Analytics_appname + "&mt=8";
            Application.OpenURL(url);
        }
    }

    //call this method to hide icon at regular intervals
    public void HideIconAds() {
        // Hides the button object as well as stopping the refresh; ShowIconAds alone does not show
        // it again.
        currentBtn.gameObject.SetActive(false);
        CancelInvoke("showImgOfApp");
    }

    //the icon img is re-displayed every 5 seconds
    public void ShowIconAds() {
        // Invoked by method name every 5 s, starting after 0.1 s. Renaming showImgOfApp breaks it,
        // and each call adds another repeat.
        InvokeRepeating("showImgOfApp", 0.1f, 5);
    }
}
