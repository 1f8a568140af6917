/*
 * Exercises the train: stopping and pulsing the numbers, dragging the speed lever through its
 * angle bands, and orbiting the main camera by touch. It also covers turning the inside view by
 * dragging and the follow cameras' resting poses. Each test starts a fresh run, sends mouse, touch
 * and wait commands through Run.Do, and reads back transforms, Animation speeds, Animator bools
 * and audio state.
 */
using System;
using UnityEngine;
using Xunit;

public class TrainTests {
    [Fact]
    public void TrainStopStopsTheTrainAndPulsesEachNumberInTurn() {
        Run.Start();
        // TrainStop undoes PlayTrain: animation speed 0, engine muted, the wheels' Play bool
        // cleared and the play button shown again. It also plays the first number clip.
        Run.Do("call Canvas PlayTrain", "call Train TrainStop");
        Assert.Equal(0, Run.Get<Animation>("Train")["TrainNewAnim"].speed);
        Assert.True(Run.Get<AudioSource>("EngineSound").mute);
        Assert.False(Run.Get<Animator>("Wheel1").GetBool("Play"));
        Assert.True(Run.Obj("PlayTrainbtn").activeSelf);
        AudioSource sound = Run.Get<AudioSource>("NumberSound");
        Assert.True(sound.isPlaying);
        Assert.Equal("number1", sound.clip.name);

        Transform number = Run.Obj("Number1").transform;
        float largest = 0;
        // Thirty waits of 0.02 s give 0.6 s to sample the scale as it grows toward 1.2 and comes
        // back.
        for (int i = 0; i < 30; i++) {
            Run.Do("wait 0.02");
            largest = Math.Max(largest, number.localScale.x);
        }
        // It reaches 1.2 and turns back within one Update, so a frame ends at most a step short.
        Assert.InRange(largest, 1.18f, 1.2f);
        // After the pulse the scale returns exactly to one.
        Assert.Equal(Vector3.one, number.localScale);

        // Each further stop plays the next clip, wrapping from number3 back to number1.
        foreach (string clip in new[] { "number2", "number3", "number1" }) {
            Run.Do("call Train TrainStop");
            Assert.Equal(clip, sound.clip.name);
        }
    }

    [Fact]
    public void DraggingTheLeverSetsSpeedAndPitchByTheArrowsBand() {
        Run.Start();
        Animation train = Run.Get<Animation>("Train");
        AudioSource engine = Run.Get<AudioSource>("EngineSound");
        Speed speed = Run.Get<Speed>("Train");
        Assert.Equal(0, train["TrainNewAnim"].speed);
        Assert.Equal(0, engine.pitch);
        Assert.False(engine.isPlaying);

        Camera lever = Run.Get<Camera>("LeverCamera");
        Transform arrow = Run.Obj("SpeedArrow").transform;
        // Each tuple pairs an arrow angle in degrees with the expected train speed and engine
        // pitch. 340 and 200 give full speed at pitch 1.5, 315 gives 0.5 at pitch 1, 290 gives 0.2
        // at pitch 0.8, and 275 stops the train at pitch 0.
        foreach ((float angle, float trainSpeed, float pitch) in new[] {
            (340f, 1f, 1.5f), (200f, 1f, 1.5f), (315f, 0.5f, 1f), (290f, 0.2f, 0.8f), (275f, 0f, 0f) }) {
            // Rotating (0, 1) by the angle about z gives (−sin, cos). Pressing one unit from the
            // arrow along that direction therefore turns the arrow to exactly that angle.
            Vector3 up = new Vector3(-MathF.Sin(angle * Mathf.Deg2Rad), MathF.Cos(angle * Mathf.Deg2Rad), 0);
            Run.Do(Run.At("mouse", lever.WorldToScreenPoint(arrow.position + up)));
            Assert.Equal(angle, arrow.eulerAngles.z, 0.01);
            Assert.Equal(trainSpeed, train["TrainNewAnim"].speed);
            Assert.Equal(pitch, engine.pitch);
            Assert.True(engine.isPlaying);
            // canRotate stays false while the lever is held and comes back on release.
            Assert.False(speed.canRotate);
        }
        Run.Do("release");
        Assert.True(speed.canRotate);

        // PlayTrain sets speed 1 whatever the lever says, and a press away from the lever leaves
        // canRotate set.
        Run.Do("call Canvas PlayTrain", "mouse 100 100");
        Assert.Equal(1, train["TrainNewAnim"].speed);
        Assert.True(speed.canRotate);
    }

    [Fact]
    public void AMovingTouchOrbitsTheMainCameraWithItsPitchClamped() {
        Run.Start();
        Run.Play();
        // Waiting 15 s lets the start swing finish so orbiting is on. With no input, the camera
        // then holds still.
        Run.Do("wait 15");
        Transform cam = Camera.main.transform;
        Transform train = Run.Obj("Train").transform;
        Quaternion before = cam.rotation;
        Run.Do("wait 0.1");
        Assert.Equal(before, cam.rotation);

        // A touch delta of −100 in y pitches the camera to 80°, the clamp's top, while it stays 10
        // units from the train. +100 gives 340°, that is −20°, the clamp's bottom. A delta of 10
        // in x turns the heading to 230°.
        Run.Do("touch 0 -100");
        Assert.Equal(80, cam.eulerAngles.x, 0.01);
        Assert.Equal(10, Vector3.Distance(cam.position, train.position), 0.001);
        Run.Do("touch 0 100");
        Assert.Equal(340, cam.eulerAngles.x, 0.01);
        Run.Do("touch 10 0");
        Assert.Equal(230, cam.eulerAngles.y, 0.01);

        before = cam.rotation;
        Vector3 onLever = Run.Obj("SpeedArrow").transform.position + new Vector3(0.5f, 1, 0);
        // While the mouse is held on the lever, a touch leaves the camera where it was.
        Run.Do(Run.At("mouse", Run.Get<Camera>("LeverCamera").WorldToScreenPoint(onLever)), "touch 10 0");
        Assert.Equal(before, cam.rotation);
    }

    [Fact]
    public void DraggingInsideTurnsTheViewAgainstTheDragWithinItsAngle() {
        Run.Start();
        Transform view = Run.Obj("InsideView").transform;
        // Arguments read as position then drag delta. One unit of drag to the right turns the view
        // 100 / 30 ≈ 3.33° the other way, and large drags stop at ±60°, read as 60 and 300.
        Run.Do("mouse 100 100 1 0");
        Assert.Equal(360 - 100 / 30f, view.eulerAngles.y, 0.01);
        Run.Do("mouse 100 100 -100 0");
        Assert.Equal(60, view.eulerAngles.y, 0.01);
        Run.Do("mouse 100 100 100 0");
        Assert.Equal(300, view.eulerAngles.y, 0.01);
        // Once the mouse is released, a touch does not turn the view.
        Run.Do("release", "touch -100 0");
        Assert.Equal(300, view.eulerAngles.y, 0.01);

        // The view keeps its tilt and turns within the train, whatever the train's heading.
        Run.Obj("Train").transform.rotation = Quaternion.Euler(0, 90, 0);
        view.localRotation = Quaternion.Euler(10, 0, 0);
        Run.Do("mouse 100 100 0 0");
        // The turn is applied within the train's frame and keeps the 10° tilt set just before it.
        Assert.Equal(0, Quaternion.Angle(Quaternion.Euler(10, 300, 0), view.localRotation), 0.01);
    }

    [Fact]
    public void FollowCamerasEaseBehindAndAboveTheTrainLookingAtIt() {
        Run.Start();
        Transform train = Run.Obj("Train").transform;
        // Facing +x, behind means −x. After 5 s FollowCamera rests 10 back and 5 up and
        // SmoothCamera 6 back and 3 up, each looking at the train, with these numbers taking the
        // train's position as given.
        train.rotation = Quaternion.Euler(0, 90, 0);
        Run.Do("wait 5");
        foreach ((string name, Vector3 expected) in new[] { ("FollowCamera", new Vector3(-10, 5, 0)), ("SmoothCamera", new Vector3(-6, 3, 0)) }) {
            Transform cam = Run.Obj(name).transform;
            Assert.Equal(0, Vector3.Distance(expected, cam.position), 0.01);
            Assert.Equal(0, Vector3.Distance(cam.forward, (train.position - cam.position).normalized), 0.001);
        }
    }
}
