/*
 * Plays levels through GameScene in FrameTime steps and checks what the game scripts show: timer
 * text and color, passenger counts, dialogs, the car's enabled flag, saved progress and lights.
 * Every test calls Load first. Load resets the static state that outlives a scene (PlayerPrefs,
 * Time and two CustomController flags), rebuilds the scene and plays one frame so Awake and Start
 * have run. That state and the engine are shared statics, so test parallelization is turned off
 * for the assembly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    const float FrameTime = GameScene.FrameTime;
    GameScene scene;
    CustomController c;
    RCCCarControllerV2 car;

    void Load(int time, params PickPosition[] picks)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Time.time = 0;
        CustomController.isComplete = false;
        CustomController.isUpdatePassengers = false;
        scene = GameScene.Load(new Level { position = PlayerPosition.Position1, dPosition = DestinationPosition.DPposition1, PPosition = picks, Time = time }, 0);
        c = scene.controller;
        car = scene.bus.GetComponent<RCCCarControllerV2>();
        Engine.Frame(FrameTime);
    }

    [Fact]
    public void LevelStartsAtItsSpots()
    {
        Load(90, PickPosition.Position3, PickPosition.Position7);
        Assert.Equal(new Vector3(407.1505f, 2.26f, 346.9f), scene.bus.transform.position);
        Assert.Equal(new Vector3(69.52f, 0, 307.9f), c.DestinationObject.transform.position);
        Assert.False(c.DestinationObject.activeSelf);
        Assert.Equal(new Vector3(700f, 0, 270f), c.PickTarget.transform.position);
        foreach (string tag in new[] { "particals", "passenger", "passenger1", "passenger2" })
            Assert.Same(c.PickTarget.transform, GameObject.FindWithTag(tag).transform.parent);
        // Two picks give 0/6. After one 0.05 s frame of a 90 s level the timer reads 01 : 29, so
        // the shown seconds are rounded down (89.95 to 89).
        Assert.Equal("0/6", c.passengers.text);
        Assert.Equal("01 : 29", c.timeText.text);
    }

    [Theory]
    [InlineData("Steering", false, true)]
    [InlineData("Accelerometer", true, false)]
    [InlineData("LeftRight", false, false)]
    public void SteeringModeSetsTheCarFlagsAndRestartsTheClock(string mode, bool accelerometer, bool wheel)
    {
        Load(90, PickPosition.Position1);
        GameScene.Run(5);
        typeof(CustomController).GetMethod(mode).Invoke(c, null);
        Assert.True(car.mobileController);
        Assert.Equal(accelerometer, car.useAccelerometerForSteer);
        Assert.Equal(wheel, car.steeringWheelControl);
        Assert.False(c.setting.activeSelf);
        Engine.Frame(FrameTime);
        // Five seconds were played before, yet one frame later the timer reads 01 : 29 again, so
        // choosing a mode restarts the clock.
        Assert.Equal("01 : 29", c.timeText.text);
    }

    [Fact]
    public void CountdownTurnsRedThenRunsOutOnce()
    {
        Load(70, PickPosition.Position1);
        Assert.Equal("01 : 09", c.timeText.text);
        Assert.Equal(Color.white, c.timeText.color);
        Assert.False(c.ScreenTimerGameObject.activeSelf);
        GameScene.Run(60.5f);
        // After 0.05 + 60.5 s of a 70 s level, about 9.45 s remain: the timer shows 00 : 09 in
        // red, and the on-screen timer shows two spaces and 9.
        Assert.Equal("00 : 09", c.timeText.text);
        Assert.Equal(Color.red, c.timeText.color);
        Assert.Equal("  9", c.screenTimer.text);
        Assert.True(c.ScreenTimerGameObject.activeSelf && c.VideoButton.activeSelf);
        GameScene.Run(10);
        // Ten more seconds run the time out: the out-of-time dialog shows, the car is disabled and
        // timeScale is 0.
        Assert.True(c.VideoDialog.activeSelf);
        Assert.False(car.enabled);
        Assert.Equal(0, Time.timeScale);
        c.VideoDialog.SetActive(false);
        // With the dialog closed and another second played, it does not reopen, so running out
        // fires once.
        GameScene.Run(1);
        Assert.False(c.VideoDialog.activeSelf);
    }

    [Fact]
    public void VideoAddsTwoMinutes()
    {
        Load(12, PickPosition.Position1);
        GameScene.Run(4);
        Assert.True(c.VideoButton.activeSelf);
        c.video();
        Engine.Frame(FrameTime);
        // About 7.9 s were left (12 − 4.1). The video adds 120, giving 127.9 s, shown as 02 : 07
        // in white with the button hidden.
        Assert.Equal("02 : 07", c.timeText.text);
        Assert.Equal(Color.white, c.timeText.color);
        Assert.False(c.VideoButton.activeSelf);
        GameScene.Run(128);
        Assert.True(c.VideoDialog.activeSelf);
        c.video();
        Assert.False(c.VideoDialog.activeSelf);
        Assert.True(car.enabled);
        GameScene.Run(1.5f);
        // From the out-of-time dialog the video again grants two minutes and re-enables the car,
        // so 1.5 s later the timer shows 01 : 58.
        Assert.Equal("01 : 58", c.timeText.text);
    }

    [Fact]
    public void LossDialogFreezesTheGame()
    {
        Load(90, PickPosition.Position1);
        c.ShowLossDialog();
        Assert.True(c.loseDialog.activeSelf);
        Assert.False(car.enabled);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseFreezesTheClockAndThePickStopUntilResume()
    {
        Load(90, PickPosition.Position1);
        scene.DriveTo(c.PickTarget);
        Engine.Frame(FrameTime);
        c.paused();
        Assert.True(c.pauseDialog.activeSelf);
        Assert.False(car.enabled);
        string shown = c.timeText.text;
        // Ten paused seconds change neither the timer nor the count; with one pick the count stays
        // 0/3.
        GameScene.Run(10);
        Assert.Equal(shown, c.timeText.text);
        Assert.Equal("0/3", c.passengers.text);
        c.Resume();
        Assert.False(c.pauseDialog.activeSelf);
        Assert.True(car.enabled);
        Assert.All(c.Names.Concat(c.Tick).Concat(c.Cross), o => Assert.False(o.activeSelf));
        GameScene.Run(7.5f);
        Assert.Equal("3/3", c.passengers.text);
    }

    [Fact]
    public void LeavingTheLevelLoadsItsScene()
    {
        Load(90, PickPosition.Position1);
        // Restart is expected to set timeScale back to 1. Each of these calls loads a level, which
        // clears the engine, so Load rebuilds the scene before the next call.
        Time.timeScale = 0;
        c.Restart();
        Assert.True(c.Loading.activeSelf);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        Load(90, PickPosition.Position1);
        c.MainMenu();
        Assert.Equal(0, Application.loadedLevel);
        Load(90, PickPosition.Position1);
        c.Next();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void PickPointStopsTheBusThenPlacesTheNext()
    {
        Load(90, PickPosition.Position3, PickPosition.Position7);
        scene.bus.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        scene.DriveTo(c.PickTarget);
        Engine.Frame(FrameTime);
        // Within one frame the stop zeroes the bus velocity and disables the car.
        Assert.Equal(Vector3.zero, scene.bus.GetComponent<Rigidbody>().velocity);
        Assert.False(car.enabled);
        GameScene.Run(3);
        // A second contact during boarding adds nothing: about 6.5 s after the stop the count is
        // still 0/6, and at about 7.5 s it is 3/6.
        scene.DriveTo(c.PickTarget);
        GameScene.Run(3.5f);
        Assert.Equal("0/6", c.passengers.text);
        GameScene.Run(1);
        Assert.Equal("3/6", c.passengers.text);
        // Once boarding is done, PickTarget moves to the second pick spot with the passengers
        // under it, and the car is enabled again.
        Assert.Equal(new Vector3(1053.36f, 0, 445.57f), c.PickTarget.transform.position);
        Assert.Same(c.PickTarget.transform, GameObject.FindWithTag("passenger").transform.parent);
        Assert.True(car.enabled);
        GameScene.Run(3);
        Assert.True(c.PickTarget.activeSelf);

        scene.DriveTo(c.PickTarget);
        // The last pick fills 6/6, shows the destination, hides PickTarget and frees the car. With
        // no drop-off, the 90 s still run out.
        GameScene.Run(7.5f);
        Assert.Equal("6/6", c.passengers.text);
        Assert.True(c.DestinationObject.activeSelf);
        Assert.False(c.PickTarget.activeSelf);
        Assert.True(car.enabled);
        GameScene.Run(75);
        Assert.True(c.VideoDialog.activeSelf);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(5, 5)]
    public void DropOffWinsAndScoresTheSecondsLeft(int openLevels, int openLevelsAfter)
    {
        // On a win of level number 0, a saved OpenLevels of 1 rises to 2, while 5 stays 5.
        Load(100, PickPosition.Position1);
        PlayerPrefs.SetInt("OpenLevels", openLevels);
        PlayerPrefs.SetInt("YourTotalScore", 100);
        scene.DriveTo(c.PickTarget);
        GameScene.Run(7.5f);
        scene.DriveTo(c.DestinationObject);
        Engine.Frame(FrameTime);
        Assert.All(c.dropPassengers, o => Assert.True(o.activeSelf));
        Assert.Null(GameObject.FindWithTag("DestinationPartical"));
        // There is no win dialog 5.5 s after the drop-off; the loop then steps single frames until
        // it appears.
        GameScene.Run(5.5f);
        Assert.False(c.winDialog.activeSelf);
        while (!c.winDialog.activeSelf) Engine.Frame(FrameTime);
        // Substring(5) takes what follows "MM : ", the two seconds digits: 01 : 25 gives 25, a
        // score of 300.
        int score = 12 * int.Parse(c.timeText.text.Substring(5));
        GameScene.Run(30);
        Assert.Equal(1, scene.ads.interstitialRequests);
        Assert.Equal(openLevelsAfter, PlayerPrefs.GetInt("OpenLevels"));
        Assert.Equal(" " + score, c.scoreText.text);
        // The score is added to the saved total of 100, and both texts lead with a space.
        Assert.Equal(100 + score, PlayerPrefs.GetInt("YourTotalScore"));
        Assert.Equal(" " + (100 + score), c.TotalScoreText.text);
    }

    [Fact]
    public void DroppedPassengersWalkToTheDropTarget()
    {
        Load(90, PickPosition.Position1);
        c.DestinationObject.SetActive(true);
        GameObject walker = c.dropPassengers[0];
        DropPassengers drop = walker.GetComponent<DropPassengers>();
        walker.SetActive(true);
        GameScene.Run(1);
        Assert.Equal("walking", walker.GetComponent<Animator>().stateName);
        // The walker starts at the destination and the drop target is 10 units away along z. Eight
        // units left after one second means about 2 units a second, and six more seconds reach the
        // target exactly.
        Assert.Equal(8, (drop.DropTarget.position - walker.transform.position).magnitude, 2);
        GameScene.Run(6);
        Assert.Equal(drop.DropTarget.position, walker.transform.position);
    }

    [Fact]
    public void LightButtonsToggleAndIndicatorsBlink()
    {
        Load(90, PickPosition.Position1);
        ExtraControls e = scene.extraControls;
        e.HeadLightsControls();
        Assert.True(e.headlights.activeSelf);
        Assert.Equal(Color.yellow, e.headLightsButton.GetComponent<UnityEngine.UI.Image>().color);
        e.HeadLightsControls();
        Assert.False(e.headlights.activeSelf);
        Assert.Equal(Color.white, e.headLightsButton.GetComponent<UnityEngine.UI.Image>().color);
        e.LeftIndicatorControls();
        Assert.True(e.leftIndicator.activeSelf);
        // Indicators exclude each other: turning one on disables the other's button, and turning
        // it off enables that button again.
        Assert.False(e.rightIndicatorButton.GetComponent<UnityEngine.UI.Button>().enabled);
        e.LeftIndicatorControls();
        Assert.True(e.rightIndicatorButton.GetComponent<UnityEngine.UI.Button>().enabled);
        e.RightIndicatorControls();
        Assert.False(e.leftIndicatorButton.GetComponent<UnityEngine.UI.Button>().enabled);
        e.ReverseLightsControls();
        Assert.True(e.reverseLightParent.activeSelf);
        e.HornControls();
        Assert.True(e.hornSound.GetComponent<AudioSource>().isPlaying);

        // Blinking shows in the Light components' enabled flags, not in the objects' active state.
        GameScene.Run(0.75f);
        Assert.False(e.leftIndicator.GetComponent<Light>().enabled);
        Assert.True(e.reverseLight1.GetComponent<Light>().enabled);
        GameScene.Run(0.75f);
        Assert.True(e.rightIndicator.GetComponent<Light>().enabled);
        Assert.False(e.reverseLight2.GetComponent<Light>().enabled);
    }
}
