// The host's part: the game's scenes as Unity would load them, one object for each part that the
// scripts' fields ask for, wired as those fields say. Art and sounds are blank placeholders.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Each Build method is handed to Engine.Boot, which calls it with the scene index on every load
/// and then wakes the active behaviours it made.
/// </summary>
public static class Scenes {
    public const string AppName = "ExampleApp";
    public static readonly string DefaultFeed = new Uri(Path.Combine(AppContext.BaseDirectory, "adserver", "ads.xml")).AbsoluteUri;
    /// <summary>
    /// Player.Start sets this before booting, and BuildMain copies it into the downloader's xmlUrl
    /// at each build.
    /// </summary>
    public static string feedUrl = DefaultFeed;

    // The logo, exit, yes and no texts of each language that LangLocalization lists.
    static readonly (string, string[])[] Languages = {
        ("French", new[] { "Nombres", "Quitter ?", "Oui", "Non" }),
        ("Spanish", new[] { "Números", "¿Salir?", "Sí", "No" }),
        ("Chinese", new[] { "数字", "退出?", "是", "否" }),
        ("Japanese", new[] { "かず", "終了しますか?", "はい", "いいえ" }),
        ("Korean", new[] { "숫자", "종료할까요?", "예", "아니요" }),
        ("German", new[] { "Zahlen", "Beenden?", "Ja", "Nein" }),
        ("Italian", new[] { "Numeri", "Uscire?", "Sì", "No" }),
        ("Portuguese", new[] { "Números", "Sair?", "Sim", "Não" }),
        ("Danish", new[] { "Tal", "Afslut?", "Ja", "Nej" }),
        ("Greek", new[] { "Αριθμοί", "Έξοδος;", "Ναι", "Όχι" }),
        ("Indonesian", new[] { "Angka", "Keluar?", "Ya", "Tidak" }),
        ("Norwegian", new[] { "Tall", "Avslutt?", "Ja", "Nei" }),
        ("Russian", new[] { "Числа", "Выйти?", "Да", "Нет" }),
        ("Swedish", new[] { "Siffror", "Avsluta?", "Ja", "Nej" }),
        ("Turkish", new[] { "Sayılar", "Çıkılsın mı?", "Evet", "Hayır" }),
        ("Vietnamese", new[] { "Số", "Thoát?", "Có", "Không" }),
    };

    /// <summary>
    /// The parent is given at creation, and position is local to it; an inactive object's
    /// behaviours are not woken when the scene loads.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, Vector3 position = default) {
        GameObject go = new GameObject(name, parent?.transform);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    // Adds a component and sets its fields, the private [SerializeField] ones too.
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new() {
        T component = go.AddComponent<T>();
        foreach ((string field, object value) in fields) {
            // Lookup is by exact name on T. An unknown name gives a null FieldInfo and a
            // NullReferenceException. A value of another type, such as 2 for a float field, makes
            // SetValue throw, so float values are written with f. Private fields declared in a
            // base class are not found.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }

    /// <summary>
    /// A sprite that is only a name, which Player's show prints.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static AudioSource Sound(GameObject go, string clip, bool playing = false) {
        AudioSource source = Add<AudioSource>(go, ("clip", new AudioClip { name = clip }));
        // A playing source starts at build time, before the scene's first frame.
        if (playing) source.Play();
        return source;
    }

    static Animation Clip(GameObject go, string clip) {
        Animation animation = Add<Animation>(go);
        animation.clip = new AnimationClip { name = clip };
        // Each clip plays from the build on.
        animation.Play();
        return animation;
    }

    /// <summary>
    /// Every scene index builds this same layout, so a LoadScene rebuilds it afresh; the
    /// XmlDownloader of a rebuild destroys itself in Awake when an earlier instance is still set.
    /// </summary>
    public static void BuildMain(int index) {
        // The canvas side.
        GameObject canvas = Obj("Canvas");
        GameObject logo = Obj("Logo", canvas);
        Add<Image>(logo, ("sprite", Art("logo")));
        // LocalLogo, PlayBtn, BackBtn, MainScreenPanel and ExitPanel start inactive, so show lists
        // them as inactive and their components are not woken at load.
        GameObject localLogo = Obj("LocalLogo", canvas, false);
        Add<Text>(localLogo);
        GameObject playBtn = Obj("PlayBtn", canvas, false);
        Add<Button>(playBtn);
        // The play button's Animator starts disabled, and show marks it so.
        Add<Animator>(playBtn).enabled = false;
        GameObject backBtn = Obj("BackBtn", canvas, false);
        GameObject mainScreenPanel = Obj("MainScreenPanel", canvas, false);
        GameObject playTrainBtn = Obj("PlayTrainbtn", mainScreenPanel);
        GameObject hornBtn = Obj("HornBtn", mainScreenPanel);
        GameObject replayBtn = Obj("ReplayBtn", mainScreenPanel);
        GameObject exitPanel = Obj("ExitPanel", canvas, false);
        GameObject exitText = Obj("ExitText", exitPanel);
        // English texts as built; LangLocalization holds the other languages' texts from the
        // Languages table.
        Add<Text>(exitText, ("text", "Exit?"));
        GameObject yesText = Obj("YesText", exitPanel);
        Add<Text>(yesText, ("text", "Yes"));
        GameObject noText = Obj("NoText", exitPanel);
        Add<Text>(noText, ("text", "No"));
        GameObject fps = Obj("FPS", canvas);
        AudioSource music = Sound(Obj("Audio"), "music", true);
        AudioSource horn = Sound(Obj("Horn"), "horn");

        // The train, its wheels, its inside view and the numbers it passes.
        GameObject train = Obj("Train");
        Clip(train, "TrainNewAnim");
        AudioSource engineSound = Sound(Obj("EngineSound", train), "engine", true);
        Animator[] wheels = new Animator[2];
        HeliFansRotate[] fans = new HeliFansRotate[2];
        for (int i = 0; i < 2; i++) {
            // i * 2 - 1 puts the wheels at x -1 and 1, half a unit below the train's origin, both
            // local to the train.
            GameObject wheel = Obj("Wheel" + (i + 1), train, position: new Vector3(i * 2 - 1, -0.5f, 0));
            wheels[i] = Add<Animator>(wheel);
            // Each wheel gets an Animator, which StartScript and StopTrain share, and a
            // HeliFansRotate, which Speed receives.
            fans[i] = Add<HeliFansRotate>(wheel, ("_rotSpeed", new Vector3(360, 0, 0)));
        }
        GameObject insideView = Obj("InsideView", train, position: new Vector3(0, 1, 0));
        Add<Camera>(insideView);
        Add<InsideViewRotation>(insideView, ("xSpeed", 100f), ("rot_angle", 60f));
        AudioSource numberSound = Sound(Obj("NumberSound"), "none");
        GameObject[] numbers = new GameObject[3];
        AudioClip[] numberClips = new AudioClip[3];
        for (int i = 0; i < 3; i++) {
            // The numbers stand at (5,0,10), (10,0,20) and (15,0,30) as roots of the scene, and
            // their clips are built in the same order.
            numbers[i] = Obj("Number" + (i + 1), position: new Vector3(5 * (i + 1), 0, 10 * (i + 1)));
            numberClips[i] = new AudioClip { name = "number" + (i + 1) };
        }

        // The lever, pinned to the screen's right edge and seen by its own orthographic camera.
        GameObject leverCamera = Obj("LeverCamera", position: new Vector3(0, -100, -10));
        Camera leverCam = Add<Camera>(leverCamera);
        GameObject meter = Obj("meter500", position: new Vector3(7, -103, 0));
        // A 4 by 4 collider gives the meter an area that 2D hit tests can find.
        Add<BoxCollider2D>(meter, ("size", new Vector2(4, 4)));
        GameObject speedArrow = Obj("SpeedArrow", meter);

        // The cameras.
        GameObject mainCamera = Obj("Main Camera", position: new Vector3(0, 3, 12));
        // Turned 180 degrees about y, the camera at z 12 looks back along -z toward the origin.
        mainCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        // Camera.main is assigned by hand; Player's show marks this camera as main.
        Camera.main = Add<Camera>(mainCamera);
        GameObject followCamera = Obj("FollowCamera", position: new Vector3(10, 0, 0));
        Add<Camera>(followCamera);
        GameObject smoothCamera = Obj("SmoothCamera", position: new Vector3(-10, 0, 0));
        Add<Camera>(smoothCamera);

        // Space.
        GameObject space = Obj("Space");
        Animation spaceAnim = Clip(space, "SpaceAnim");
        GameObject planet = Obj("Planet", space, position: new Vector3(30, 10, 60));
        GameObject moon = Obj("Moon", space, position: new Vector3(40, 10, 60));
        GameObject cometTarget = Obj("CometTarget", space, position: new Vector3(0, 30, 80));
        GameObject comet = Obj("Comet", space, position: new Vector3(-50, 30, 80));
        GameObject stars = Obj("Stars", space, position: new Vector3(0, 20, 0));
        // Three points forming an L: 10 units along x, then 10 along z.
        GameObject[] pathPoints = {
            Obj("PathPoint1", space, position: new Vector3(0, 0, 40)),
            Obj("PathPoint2", space, position: new Vector3(10, 0, 40)),
            Obj("PathPoint3", space, position: new Vector3(10, 0, 50)),
        };
        GameObject animal = Obj("Animal", space);
        GameObject astronaut = Obj("Astronaut", space);
        Add<Animator>(astronaut);
        // StartAsteroid is a root, outside Space.
        GameObject startAsteroid = Obj("StartAsteroid", position: new Vector3(0, 5, 5));

        // The cross-promotion ads: the icon, the interstitial and their parental gate.
        GameObject xmlCanvas = Obj("XmlCanvas");
        GameObject iconBtn = Obj("IconBtn", xmlCanvas);
        Button currentBtn = Add<Button>(iconBtn);
        Image iconBg = Add<Image>(Obj("IconBg", iconBtn));
        Image icon = Add<Image>(Obj("Icon", iconBtn));
        Text iconText = Add<Text>(Obj("IconText", iconBtn));
        GameObject dimPanel = Obj("Panel", xmlCanvas, false);
        GameObject interstitial = Obj("Interstitial", xmlCanvas, false);
        Animator interstitialAnimator = Add<Animator>(interstitial);
        GameObject interstitialImg = Obj("InterstitialImg", interstitial);
        GameObject interstitialImgIpad = Obj("InterstitialImgIpad", interstitial);
        GameObject closeBtn = Obj("CloseBtn", interstitial);
        GameObject closeBtnIpad = Obj("CloseBtnIpad", interstitial);
        GameObject gate = Obj("ParentalGate", xmlCanvas, false);
        InputField gateInput = Add<InputField>(Obj("ParentalInput", gate));
        Text gateQuestion = Add<Text>(Obj("ParentalQuestion", gate));

        // The banner, its backdrops and its own parental gate; Play shows it.
        GameObject banner = Obj("Banner", null, false);
        GameObject bottomBannerBg = Obj("BottomBannerBg", banner);
        // Backdrops are black and banners white, all with alpha 0, so they are fully transparent
        // as built.
        Add<Image>(bottomBannerBg, ("color", new Color(0, 0, 0, 0)));
        Image bottomBanner = Add<Image>(Obj("BottomBanner", bottomBannerBg), ("color", new Color(1, 1, 1, 0)));
        GameObject topBannerBg = Obj("TopBannerBg", banner);
        Add<Image>(topBannerBg, ("color", new Color(0, 0, 0, 0)));
        Image topBanner = Add<Image>(Obj("TopBanner", topBannerBg), ("color", new Color(1, 1, 1, 0)));
        GameObject bannerGate = Obj("BannerGate", banner, false);
        InputField bannerGateInput = Add<InputField>(Obj("BannerGateInput", bannerGate));
        Text bannerGateQuestion = Add<Text>(Obj("BannerGateQuestion", bannerGate));

        GameObject gav4 = Obj("GAv4");
        Add<GoogleAnalyticsV4>(gav4);
        GameObject downloader = Obj("XmlDownloader");
        // The downloader reads xmlUrl when its Start begins the download, so the feed must be
        // chosen before the build.
        Add<XmlDownloaderUnityScript>(downloader, ("xmlUrl", feedUrl));

        // The scripts.
        MouseRotating mouseRotating = Add<MouseRotating>(mainCamera, ("target", train.transform), ("Train", train));
        mouseRotating.enabled = false;
        Add<CameraScript>(followCamera, ("target", train.transform), ("rotationDamping", 2f), ("heightDamping", 2f));
        Add<SmoothFollow>(smoothCamera, ("target", train.transform), ("rotationDamping", 3f), ("heightDamping", 3f), ("distance", 6f), ("height", 3f));
        // Names must match the script's fields exactly, including PlayTrainbtn and wheelanimtor;
        // engineSound and wheels are the same objects that StopTrain and Speed receive.
        Add<StartScript>(canvas, ("PlayTrainbtn", playTrainBtn), ("EngineSounds", engineSound), ("wheelanimtor", wheels),
            ("MainScreenPanel", mainScreenPanel), ("Audio", music.gameObject), ("SpaceAnim", spaceAnim), ("TrainAnim", train),
            ("camerafollow", mouseRotating), ("startAsteroid", startAsteroid), ("Logo", logo), ("ReplayBtn", replayBtn),
            ("HornSound", horn), ("HornBtn", hornBtn), ("LocalLogo", localLogo), ("XmlCanvas", xmlCanvas),
            ("exitPanel", exitPanel), ("playbtn", playBtn), ("backbtn", backBtn), ("bannerAds", banner));
        LangLocalization localization = Add<LangLocalization>(canvas, ("MainLogo", logo), ("LocalLogo", localLogo), ("PlayBtn", playBtn),
            ("Exittxt", exitText), ("yesbtntxt", yesText), ("nobtntxt", noText));
        foreach ((string language, string[] texts) in Languages) {
            // GetField with a name alone finds only public fields, so each listed language needs a
            // public field of that exact name on LangLocalization.
            typeof(LangLocalization).GetField(language).SetValue(localization, texts);
        }
        Add<PlayBtnAnimTrigger>(logo, ("PlayBtn", playBtn));
        // The Text is added in the same call, on the FPS object itself.
        Add<FPS_Script>(fps, ("fpsText", Add<Text>(fps)));
        // size is an int and offset a float; each value must match its field's type exactly.
        Add<NTP>(meter, ("spritetexture", new Texture2D(256, 256) { name = "meter" }), ("cam", leverCam), ("size", 2), ("offset", 1f));
        Add<Speed>(train, ("levercam", leverCam), ("SpeedArrow", speedArrow.transform), ("Train", train), ("Wheels", fans), ("EngineSound", engineSound));
        Add<StopTrain>(train, ("TrainAnim", train), ("Playbtn", playTrainBtn), ("SoundObject", numberSound), ("EngineSounds", engineSound),
            ("wheelanimtor", wheels), ("SoundArray", numberClips), ("Number", numbers));
        Add<RotPlanets>(planet, ("rot_axis", RotPlanets.Axis.up), ("rot_speed", 20f));
        Add<RotAround>(moon, ("target", planet.transform), ("rot_axis", RotAround.Axis.up), ("rot_speed", 10f));
        Add<MovePlanet>(comet, ("target", cometTarget.transform), ("move_speed", 5f));
        Add<StarRotation>(stars, ("Speed", 10f), ("move_axis_target", StarRotation.Axis.forward));
        Add<AnimalPingPong>(animal, ("PathPoints", pathPoints), ("speed", 2f));
        Add<AnimatonControlScript>(astronaut, ("parameterName", "Wave"), ("numbOfLoops", 2));
        // The two interstitial Images are added while this call's arguments are built, before
        // ButtonIconScript itself.
        Add<ButtonIconScript>(xmlCanvas, ("Analytics_appname", AppName), ("currentBtn", currentBtn), ("bgImage", iconBg), ("iconImg", icon),
            ("interstialImg", Add<Image>(interstitialImg)), ("interstialImg2", Add<Image>(interstitialImgIpad)), ("displayText", iconText),
            ("defaultIcon", Art("defaultIcon")), ("defaultBgImg", Art("defaultBgImg")),
            ("defaultInterstitialImgOther", Art("defaultInterstitial")), ("defaultInterstitialImgIpad", Art("defaultInterstitialIpad")),
            ("interstialAdGMObj", interstitial), ("interstialAdImageGMObj_Ipad", interstitialImgIpad), ("interstialAdImageGMObj", interstitialImg),
            ("closeBtn_Ipad", closeBtnIpad), ("closeBtn", closeBtn), ("interstialAdAnimator", interstitialAnimator), ("panel", dimPanel),
            ("displayInterstitial_banner_once", true), ("ParentalGate", gate), ("parental_inputtext", gateInput), ("parental_questtext", gateQuestion));
        Add<BannerAdsScript>(banner, ("Analytics_appname", AppName), ("bottomBanner", bottomBanner), ("topBanner", topBanner),
            ("defaultBannerImg", Art("defaultBanner")), ("bannerType", BannerAdsScript.BannerType.Bottom), ("ParentalGate", bannerGate),
            ("parental_inputtext", bannerGateInput), ("parental_questtext", bannerGateQuestion));
    }

    // The Flurry test screen.
    public static void BuildFlurry(int index) {
        // The Flurry scene is only a main camera and the test object, with no downloader or Google
        // Analytics object.
        Camera.main = Add<Camera>(Obj("Main Camera"));
        Add<FlurryAnalyticsTest>(Obj("FlurryTest"));
    }
}
