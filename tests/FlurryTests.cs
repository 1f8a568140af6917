/*
 * Starts the example in its event mode and presses the six on-screen buttons by position. It
 * checks the console line each press prints, in order, and then expects Escape to request
 * quitting.
 */
using UnityEngine;
using Xunit;

public class FlurryTests {
    [Fact]
    public void EachButtonSendsItsEventAndTheTimedPairsMeet() {
        Run.Start("flurry");
        // Buttons sit three to a row on a 1080-wide screen: (1080 − 40) / 3 ≈ 346.67 each. The x
        // points are 20, about 376.67 and about 733.33, one per column, on rows at y 130 and 230.
        float width = (1080 - 40) / 3f;
        // Output swaps the console writer only for these lines and restores it even if a press
        // throws, so only what the presses print is captured.
        string output = Run.Output(
            "gui 20 130", $"gui {30 + width} 130", $"gui {40 + 2 * width} 130",
            "gui 20 230", $"gui {30 + width} 230", $"gui {40 + 2 * width} 230");
        // The last two presses close the timed events begun by the third and fourth presses, and
        // the end call carries its own parameters.
        Assert.Equal(new[] {
            "Flurry event TEST_EVENT_NO_PARAMS_LinuxPlayer",
            "Flurry event TEST_EVENT_WITH_PARAMS_LinuxPlayer {key0=val0, key1=val1, key2=val2}",
            "Flurry timed event TEST_EVENT_TIMED_LinuxPlayer",
            "Flurry timed event TEST_EVENT_TIMED_WITH_PARAMS_LinuxPlayer {key0=val0, key1=val1, key2=val2}",
            "Flurry end timed event TEST_EVENT_TIMED_LinuxPlayer",
            "Flurry end timed event TEST_EVENT_TIMED_WITH_PARAMS_LinuxPlayer {end_key0=end_val0, end_key1=end_val1, end_key2=end_val2}",
        }, output.TrimEnd().Split('\n'));
        Run.Do("key Escape");
        Assert.True(Application.quitRequested);
    }
}
