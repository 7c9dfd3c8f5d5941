// Does the engine's part for the game scene, which is not written: loads scene 2 and creates the
// objects that the scripts look up by name and tag, with their fields wired as the inspector would.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the objects the game's scripts expect and returns handles to the bus, the game
/// controller, the extra controls and the ad script. Load calls LoadLevel first, which empties the
/// engine's lists, then makes named and tagged objects, adds components and fills the controllers'
/// fields. No Awake or Start runs until the first Engine.Frame, so every field set here is in place
/// before any script starts. Run plays frames, and DriveTo delivers a trigger contact directly;
/// both act on the objects of the latest Load, because any later load clears them.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Seconds per frame for Run and the tests. One simulated second is about 20 frames, give or
    /// take one where float sums of 0.05 fall just short.
    /// </summary>
    public const float FrameTime = 0.05f;
    public CustomController controller;
    public ExtraControls extraControls;
    public GameObject bus;
    public GoogleMobileAdsDemoScript ads;

    public static GameScene Load(Level level, int levelNumber)
    {
        // This must come first: LoadLevel empties every object, behaviour, pending Invoke and
        // coroutine, so anything made earlier would be lost to Find and to frames.
        Application.LoadLevel(2);
        GameScene scene = new GameScene();
        LevelManager levelManager = Make("Level Manager").AddComponent<LevelManager>();
        levelManager.currentLevel = level;
        levelManager.LevelNumber = levelNumber;

        scene.bus = Make("Bus");
        scene.bus.AddComponent<RCCCarControllerV2>();
        scene.bus.AddComponent<Rigidbody>();
        scene.bus.AddComponent<CollisionController>();
        Make("Camera").AddComponent<AudioListener>();
        scene.ads = Make("Ad Controller").AddComponent<GoogleMobileAdsDemoScript>();

        CustomController c = Make("Game Controller").AddComponent<CustomController>();
        scene.controller = c;
        c.vihecal = scene.bus;
        // CollisionController compares this tag, and DriveTo passes it the Collider added next.
        c.PickTarget = Make("Pick Target", true, "PickTarget");
        c.PickTarget.AddComponent<Collider>();
        c.DestinationObject = Make("Destination", true, "DestinationTarget");
        c.DestinationObject.AddComponent<Collider>();
        Make("Destination Partical", true, "DestinationPartical");
        c.setting = Make("Setting", true, "Setting");
        // Find and FindWithTag skip inactive objects, so inactive objects like this one are
        // reachable only through the fields set here.
        c.DestinationCamera = Make("Destination Camera", false);

        // Prefabs stays inactive, so the templates under it are not activeInHierarchy. FindWithTag
        // skips them and their behaviours never run, while an Instantiate copy keeps activeSelf
        // true and starts with no parent.
        Transform prefabs = Make("Prefabs", false).transform;
        c.paricals = Make("Particals", true, "particals", prefabs);
        c.PassengerPrefab = new GameObject[3];
        for (int i = 0; i < 3; i++)
            c.PassengerPrefab[i] = Make("Passenger" + i, true, i == 0 ? "passenger" : "passenger" + i, prefabs);

        c.passengers = MakeText("Passengers");
        c.timeText = MakeText("Time");
        c.timeText.gameObject.AddComponent<Animation>();
        c.screenTimer = MakeText("Screen Timer");
        c.scoreText = MakeText("Score");
        c.TimeText = MakeText("Remaining Time");
        c.TotalScoreText = MakeText("Total Score");
        c.ScreenTimerGameObject = Make("Screen Timer Panel", false);
        c.VideoButton = Make("Video Button", false);
        c.winDialog = Make("Win Dialog", false);
        c.loseDialog = Make("Lose Dialog", false);
        c.pauseDialog = Make("Pause Dialog", false);
        c.VideoDialog = Make("Video Dialog", false);
        c.Loading = Make("Loading", false);
        c.Names = new GameObject[4];
        c.Tick = new GameObject[4];
        c.Cross = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            c.Names[i] = Make("Name" + i);
            c.Tick[i] = Make("Tick" + i);
            c.Cross[i] = Make("Cross" + i);
        }

        // Positions add up through parents, so this target always sits 10 units along z from the
        // destination. It stays inactive in the hierarchy until the destination is shown.
        Transform dropTarget = Make("Drop Target", true, "Untagged", c.DestinationObject.transform).transform;
        dropTarget.localPosition = new Vector3(0, 0, 10);
        // There are three drop passengers per pick position, six for two picks, each one unit
        // further along x from the destination.
        c.dropPassengers = new GameObject[level.PPosition.Length * 3];
        for (int i = 0; i < c.dropPassengers.Length; i++)
        {
            c.dropPassengers[i] = Make("Drop Passenger" + i, false, "Untagged", c.DestinationObject.transform);
            c.dropPassengers[i].transform.localPosition = new Vector3(i, 0, 0);
            c.dropPassengers[i].AddComponent<Animator>();
            c.dropPassengers[i].AddComponent<DropPassengers>().DropTarget = dropTarget;
        }

        ExtraControls e = Make("Extra Controls").AddComponent<ExtraControls>();
        scene.extraControls = e;
        // A light made without a parent starts inactive. The two reverse lights start active
        // themselves but sit under an inactive parent, so toggling that parent alone shows or
        // hides both.
        e.headlights = MakeLight("Headlights", null);
        e.leftIndicator = MakeLight("Left Indicator", null);
        e.rightIndicator = MakeLight("Right Indicator", null);
        e.reverseLightParent = Make("Reverse Lights", false);
        e.reverseLight1 = MakeLight("Reverse Light1", e.reverseLightParent.transform);
        e.reverseLight2 = MakeLight("Reverse Light2", e.reverseLightParent.transform);
        e.headLightsButton = MakeButton("Headlights Button");
        e.leftIndicatorButton = MakeButton("Left Indicator Button");
        e.rightIndicatorButton = MakeButton("Right Indicator Button");
        e.reverseLightsButton = MakeButton("Reverse Lights Button");
        e.hornSound = MakeButton("Horn Button");
        e.hornSound.AddComponent<AudioSource>();
        return scene;
    }

    /// <summary>Steps frames of FrameTime until the seconds have been played.</summary>
    public static void Run(float seconds)
    {
        // With seconds at zero or below, no frame runs. Frames still run at timeScale 0, but
        // Engine.Frame then adds nothing to Time.time.
        for (float played = 0; played < seconds; played += FrameTime) Engine.Frame(FrameTime);
    }

    /// <summary>Puts the bus on the target and sends OnTriggerEnter with its Collider, as physics would.</summary>
    public void DriveTo(GameObject target)
    {
        // SendMessage runs at once, outside any frame, so the flags OnTriggerEnter sets are in
        // place before the next Engine.Frame.
        bus.transform.position = target.transform.position;
        bus.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
    }

    /// <summary>
    /// SetParent keeps the world position, which is zero for a new object. Every parent used here
    /// is also new and at the origin, so local positions start at zero.
    /// </summary>
    static GameObject Make(string name, bool active = true, string tag = "Untagged", Transform parent = null)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.SetActive(active);
        o.transform.SetParent(parent);
        return o;
    }

    static Text MakeText(string name)
    {
        return Make(name).AddComponent<Text>();
    }

    static GameObject MakeLight(string name, Transform parent)
    {
        GameObject o = Make(name, parent != null, "Untagged", parent);
        o.AddComponent<Light>();
        return o;
    }

    static GameObject MakeButton(string name)
    {
        GameObject o = Make(name);
        o.AddComponent<Image>();
        o.AddComponent<Button>();
        return o;
    }
}
