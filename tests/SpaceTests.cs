/*
 * Checks the space scene's moving parts after a default start. These are an animal walking a path
 * back and forth, a helper that sets an Animator bool and clears it after some loops, time-driven
 * rotators and a comet, and a lever camera pinned to the screen. Each test starts fresh, advances
 * time with wait commands and compares transforms or Animator state within tolerances.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SpaceTests {
    [Fact]
    public void TheAnimalWalksThePathAndTurnsBackAtEachEnd() {
        Run.Start();
        Transform animal = Run.Obj("Animal").transform;
        Assert.Equal(Run.Obj("PathPoint1").transform.position, animal.position);
        // Every 5 seconds the animal reaches the next point, going 1 → 2 → 3, then turning back 3
        // → 2 → 1 and heading out to 2 again.
        foreach (string point in new[] { "PathPoint2", "PathPoint3", "PathPoint2", "PathPoint1", "PathPoint2" }) {
            Run.Do("wait 5");
            // A half-unit tolerance allows for frame steps that do not land exactly on a point.
            Assert.Equal(0, Vector3.Distance(animal.position, Run.Obj(point).transform.position), 0.5);
        }
    }

    [Fact]
    public void AnimationControlSetsItsBoolAndClearsItAfterItsLoops() {
        Run.Start();
        Animator animator = Run.Get<Animator>("Astronaut");
        Assert.True(animator.GetBool("Wave"));
        // Two loop events leave Wave set and the third clears it, so the helper counts three
        // loops.
        Run.Do("call Astronaut FinishedAnimLoop", "call Astronaut FinishedAnimLoop");
        Assert.True(animator.GetBool("Wave"));
        Run.Do("call Astronaut FinishedAnimLoop");
        Assert.False(animator.GetBool("Wave"));
        // StartAnim sets the named bool, and FinishedSplRing clears it at once without any loop
        // count.
        Run.Do("call Astronaut StartAnim Scale");
        Assert.True(animator.GetBool("Scale"));
        Run.Do("call Astronaut FinishedSplRing");
        Assert.False(animator.GetBool("Scale"));

        // A second scene sets the private parameterName to empty by reflection. After one frame
        // the Animator still has no parameters.
        Run.Boot(i => {
            GameObject idle = new GameObject("Idle");
            idle.AddComponent<Animator>();
            typeof(AnimatonControlScript).GetField("parameterName", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(idle.AddComponent<AnimatonControlScript>(), "");
        });
        Engine.Frame(0.1f);
        Assert.Empty(Run.Get<Animator>("Idle").parameters);
    }

    [Fact]
    public void WheelsPlanetsMoonCometAndStarsMoveAtTheirSpeeds() {
        Run.Start();
        Transform wheel = Run.Obj("Wheel1").transform, planet = Run.Obj("Planet").transform, moon = Run.Obj("Moon").transform;
        Transform comet = Run.Obj("Comet").transform, stars = Run.Obj("Stars").transform;
        Quaternion wheel0 = wheel.localRotation, planet0 = planet.rotation;
        Vector3 moon0 = moon.position, stars0 = stars.localPosition;
        Run.Do("wait 0.5");
        // Half a second of game time gives these turns: the wheel 180° about x, the planet 10°
        // about world up, the moon 5° around the planet, and the stars 5° about z.
        Assert.Equal(0, Quaternion.Angle(wheel0 * Quaternion.Euler(180, 0, 0), wheel.localRotation), 0.05);
        Assert.Equal(0, Quaternion.Angle(Quaternion.AngleAxis(10, Vector3.up) * planet0, planet.rotation), 0.05);
        Assert.Equal(0, Vector3.Distance(planet.position + Quaternion.AngleAxis(5, Vector3.up) * (moon0 - planet.position), moon.position), 0.01);
        Assert.Equal(0, Vector3.Distance(Quaternion.AngleAxis(5, Vector3.forward) * stars0, stars.localPosition), 0.01);
        // The comet is still travelling at 0.5 s and has reached its target by 10.5 s.
        Assert.NotEqual(Run.Obj("CometTarget").transform.position, comet.position);
        Run.Do("wait 10");
        Assert.Equal(Run.Obj("CometTarget").transform.position, comet.position);
    }

    [Fact]
    public void TheLeverIsPinnedToTheScreensRightEdge() {
        Run.Start();
        Vector3 screen = Run.Get<Camera>("LeverCamera").WorldToScreenPoint(Run.Obj("meter500").transform.position);
        // The lever's anchor sits 256 / 2 = 128 pixels in from the right edge and 216 pixels up,
        // 10 units in front of the lever camera.
        Assert.Equal(Screen.width - 256 * 1f / 2, screen.x, 0.01);
        Assert.Equal(216, screen.y, 0.01);
        Assert.Equal(10, screen.z, 0.01);
    }
}
