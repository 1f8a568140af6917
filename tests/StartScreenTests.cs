/*
 * Covers the start screen's flow. Play hides the start UI and swings the main camera to its
 * main-screen pose before turning on orbiting, the space animation and music. The tests also cover
 * the train, pause and horn buttons, Back and Escape before and after Play, the logo and texts
 * picked by the language argument, and the frame-time readout. Each test starts a fresh run and
 * drives it with the command strings that Run.Do passes to the player.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests {
    [Fact]
    public void PlayHidesTheStartScreenThenSwingsTheCameraToTheMainScreen() {
        Run.Start();
        Run.Play();
        Assert.False(Run.Shown("XmlCanvas"));
        Assert.False(Run.Shown("PlayBtn"));
        Assert.True(Run.Shown("BackBtn"));
        Assert.True(Run.Shown("Banner"));
        Assert.False(Run.Shown("LocalLogo"));
        Assert.False(Run.Get<AudioSource>("Audio").isPlaying);
        // Play also sets the main camera's far clip plane to 200.
        Assert.Equal(200, Camera.main.farClipPlane);

        // This is the camera's goal pose after Play, and the angle to it shrinks by 5° per second
        // of game time.
        Quaternion target = Quaternion.Euler(-70, 180, 0);
        float before = Quaternion.Angle(Camera.main.transform.localRotation, target);
        Run.Do("wait 1");
        // After one second the angle is 5° smaller, while orbiting stays off and the main panel
        // stays hidden because the swing is still under way.
        Assert.Equal(before - 5, Quaternion.Angle(Camera.main.transform.localRotation, target), 0.1);
        Assert.False(Run.Get<MouseRotating>("Main Camera").enabled);
        Assert.False(Run.Shown("MainScreenPanel"));

        // After 15 s in all the camera has arrived. Only then are orbiting, the space animation,
        // the panel and the music on, with the start asteroid and logo hidden.
        Run.Do("wait 14");
        Assert.True(Quaternion.Angle(Camera.main.transform.localRotation, target) <= 0.1f);
        Assert.True(Run.Get<MouseRotating>("Main Camera").enabled);
        Assert.True(Run.Get<Animation>("Space").isPlaying);
        Assert.True(Run.Shown("MainScreenPanel"));
        Assert.True(Run.Get<AudioSource>("Audio").isPlaying);
        Assert.False(Run.Shown("StartAsteroid"));
        Assert.False(Run.Shown("Logo"));
    }

    [Fact]
    public void PlayTrainStartsTheTrainPausePlayTempFlipsTimeAndHornSounds() {
        Run.Start();
        Run.Do("call Canvas PlayTrain");
        Assert.Equal(1, Run.Get<Animation>("Train")["TrainNewAnim"].speed);
        Assert.False(Run.Obj("PlayTrainbtn").activeSelf);
        Assert.True(Run.Get<Animator>("Wheel1").GetBool("Play"));
        Assert.True(Run.Get<Animator>("Wheel2").GetBool("Play"));
        Assert.False(Run.Get<AudioSource>("EngineSound").mute);

        // PausePlayTemp toggles Time.timeScale between 0 and 1.
        Run.Do("call Canvas PausePlayTemp");
        Assert.Equal(0, Time.timeScale);
        Run.Do("call Canvas PausePlayTemp");
        Assert.Equal(1, Time.timeScale);

        Run.Do("call Canvas Horn");
        Assert.True(Run.Get<AudioSource>("Horn").isPlaying);
    }

    [Fact]
    public void BeforePlayBackAsksToExitOnceAfterPlayItReloads() {
        Run.Start();
        // Before Play, Back opens the exit panel.
        Run.Do("call Logo ShowPlayBtn", "call Canvas Back");
        Assert.True(Run.Shown("ExitPanel"));
        // Once the exit prompt has been shown, neither Back nor Escape reopens it. After
        // CancelExit, Escape alone opens it again.
        Run.Obj("ExitPanel").SetActive(false);
        Run.Do("call Canvas Back", "key Escape", "wait 0.1");
        Assert.False(Run.Shown("ExitPanel"));
        Run.Do("call Canvas CancelExit", "key Escape");
        Assert.True(Run.Shown("ExitPanel"));
        // Exit requests that the application quit.
        Run.Do("call Canvas Exit");
        Assert.True(Application.quitRequested);

        GameObject canvas = Run.Obj("Canvas");
        // After Play, Back reloads the scene, seen here as a new Canvas object under the same
        // name. After a full Play, Escape does the same.
        Run.Do("call Canvas Playbtn_Clicked", "call Canvas Back");
        Assert.NotSame(canvas, Run.Obj("Canvas"));
        canvas = Run.Obj("Canvas");
        Run.Play();
        Run.Do("key Escape");
        Assert.NotSame(canvas, Run.Obj("Canvas"));
    }

    [Fact]
    public void ListedLanguagesShowTheLocalLogoAndTexts() {
        // For these listed languages, the argument picks the local logo and exit texts. The play
        // button shows at once with its animator on, and the main logo stays hidden.
        foreach ((string language, string logo, string exit, string yes) in new[] {
            ("French", "Nombres", "Quitter ?", "Oui"), ("Japanese", "かず", "終了しますか?", "はい") }) {
            Run.Start("--language", language);
            Assert.True(Run.Shown("LocalLogo"));
            Assert.Equal(logo, Run.Get<Text>("LocalLogo").text);
            Assert.Equal(exit, Run.Get<Text>("ExitText").text);
            Assert.Equal(yes, Run.Get<Text>("YesText").text);
            Assert.True(Run.Shown("PlayBtn"));
            Assert.True(Run.Get<Animator>("PlayBtn").enabled);
            Assert.False(Run.Shown("Logo"));
        }
    }

    [Fact]
    public void OtherLanguagesShowTheMainLogoAndTheAnimationEventShowsPlay() {
        // Any other language shows the main logo and keeps play hidden, and the exit text falls
        // back to the English one.
        foreach (string language in new[] { "English", "Dutch" }) {
            Run.Start("--language", language);
            Assert.True(Run.Shown("Logo"));
            Assert.False(Run.Shown("LocalLogo"));
            Assert.False(Run.Shown("PlayBtn"));
            Assert.Equal("Exit?", Run.Get<Text>("ExitText").text);
        }
        // Here the logo's ShowPlayBtn call is what reveals the play button and enables its
        // animator.
        Run.Do("call Logo ShowPlayBtn");
        Assert.True(Run.Shown("PlayBtn"));
        Assert.True(Run.Get<Animator>("PlayBtn").enabled);
    }

    [Fact]
    public void FpsShowsOnceASecondOfRealTimeHasPassed() {
        Run.Start();
        // Game time is paused first, yet the readout still appears after 2.1 s in all, so it
        // counts real time. It stays empty at 0.5 s.
        Run.Do("call Canvas PausePlayTemp", "wait 0.5");
        Assert.Equal("", Run.Get<Text>("FPS").text);
        Run.Do("wait 1.6");
        // The text shows milliseconds per frame to one decimal and frames per second to two, for
        // example 1000 / 30 ≈ 33.3 ms at 30 FPS.
        Assert.Equal("33.3ms 30.00FPS", Run.Get<Text>("FPS").text);
    }
}
