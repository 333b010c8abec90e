/*
 * Drives the launcher with scripted start and frame commands, then checks the loading splash, the
 * additive load of main held back from activation, and the spinner's turn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : LauncherTest
{
    [Fact]
    public void SplashShowsAtOnceWhileMainLoadsAndGoesAfterFourSeconds()
    {
        Run("start");
        Assert.True(Shown("Loading/LoadingUI"));
        Run("frame 3");
        var load = Assert.Single(EngineHost.sceneLoads);
        Assert.Equal(("main", LoadSceneMode.Additive), (load.name, load.mode));
        Assert.False(load.op.allowSceneActivation);
        // After 41 frames in all the splash is still shown; four more frames hide it and let main
        // activate.
        Run("frame 38");
        Assert.True(Shown("Loading/LoadingUI"));
        Run("frame 4");
        Assert.False(Shown("Loading/LoadingUI"));
        Assert.True(load.op.allowSceneActivation);
    }

    [Fact]
    public void SpinnerTurnsFiveDegreesAFrame()
    {
        Run("start", "frame 10");
        // Ten frames at minus five degrees each give -50.
        Assert.Equal(-50f, At("Loading/LoadingUI/Spinner").transform.rotation.eulerAngles.z);
    }
}
