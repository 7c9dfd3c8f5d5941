// Plays one level with two pick points through, stepping the engine stand-in's frames, and prints
// what the screen shows at each step.
using UnityEngine;

public static class Program
{
    static GameScene scene;

    public static void Main()
    {
        // Empties the saved ints, so each run starts with OpenLevels 1 and no saved total score.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("OpenLevels", 1);
        Level level = new Level
        {
            position = PlayerPosition.Position1,
            dPosition = DestinationPosition.Position2,
            PPosition = new[] { PickPosition.Position3, PickPosition.Position7 },
            Time = 100
        };
        scene = GameScene.Load(level, 0);
        // One frame runs Awake and Start of every script Load created.
        Play(GameScene.FrameTime, "Level loaded");
        // Called directly, as the steering button would call it.
        scene.controller.Steering();
        Play(3, "Steering chosen, driving");

        ExtraControls e = scene.extraControls;
        e.HeadLightsControls();
        e.LeftIndicatorControls();
        e.ReverseLightsControls();
        e.HornControls();
        System.Console.WriteLine("Lights and horn: headlights " + e.headlights.activeSelf + ", left indicator " + e.leftIndicator.activeSelf
            + ", right indicator button enabled " + e.rightIndicatorButton.GetComponent<UnityEngine.UI.Button>().enabled
            + ", reverse lights " + e.reverseLightParent.activeSelf + ", horn playing " + e.hornSound.GetComponent<AudioSource>().isPlaying);
        Play(3, "Driving to the first pick point");

        // Both stops use the same PickTarget, which the game moves to the second pick spot after
        // boarding. Eight seconds outlasts boarding, which the tests see finish within about 7.5.
        DriveTo(scene.controller.PickTarget, 8, "Stopped at the first pick point");
        DriveTo(scene.controller.PickTarget, 8, "Stopped at the second pick point");
        DriveTo(scene.controller.DestinationObject, 3, "Passengers getting out at the drop-off");
        Play(3.2f, "Level complete");
        Play(10, "Score counted");
    }

    static void DriveTo(GameObject target, float seconds, string step)
    {
        scene.DriveTo(target);
        Play(seconds, step);
    }

    /// <summary>
    /// Each step plays its seconds of frames before printing.
    /// </summary>
    static void Play(float seconds, string step)
    {
        GameScene.Run(seconds);
        Show(step);
    }

    static void Show(string step)
    {
        CustomController c = scene.controller;
        // Only the first active dialog in this order is named: win, lose, out of time, pause.
        string dialog = c.winDialog.activeSelf ? "win" : c.loseDialog.activeSelf ? "lose" : c.VideoDialog.activeSelf ? "out of time"
            : c.pauseDialog.activeSelf ? "pause" : "none";
        // The score texts carry their own leading space, so none follows "score".
        System.Console.WriteLine("== " + step + ": passengers " + c.passengers.text + " | timer " + c.timeText.text + " | dialog " + dialog
            + " | score" + c.scoreText.text + " | total score" + c.TotalScoreText.text + " | OpenLevels " + PlayerPrefs.GetInt("OpenLevels"));
    }
}
