/*
 * Runs one bus level. On wake it picks a steering mode, places the bus and the drop-off target,
 * and builds the first pick-up stop from the current level's settings in LevelManager; each stop
 * gets a particle marker and three passengers. Each frame Update counts down the level time and
 * reacts to public static flags (isPickPoint, isTargetPoint, isComplete), which this class reads
 * and clears. Reaching a stop halts the bus, and seven seconds later Succes either builds the next
 * stop or, after the last one, reveals the destination. Reaching the destination shows the dropped
 * passengers and then the win dialog, whose score count-up is added to a total saved in
 * PlayerPrefs. When time runs out, a dialog offers 120 extra seconds through video().
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CustomController : MonoBehaviour
{
    public GameObject DestinationCamera;
    /// <summary>
    /// Update activates the first lenght*3 entries at the destination, so this needs three entries
    /// per pick-up stop; two stops need six.
    /// </summary>
    public GameObject[] dropPassengers;
    public Text passengers;
    public GameObject vihecal;
    public GameObject setting;
    /// <summary>
    /// While true, Update hides the low-time overlay and skips Timer; in this class it is only ever
    /// set to false, in Succes.
    /// </summary>
    bool stopTimer;

    public string[] address;
    /// <summary>
    /// Resume hides the first four entries of Names, Tick and Cross, so each of these arrays needs
    /// at least four elements.
    /// </summary>
    public GameObject[] Names;
    public GameObject[] Tick;
    public GameObject[] Cross;
    /// <summary>
    /// SetPickPotion spawns indexes 0, 1 and 2 at every stop, so at least three prefabs are
    /// required.
    /// </summary>
    public GameObject[] PassengerPrefab;
    /// <summary>
    /// Spawned under PickTarget as the stop marker on every SetPickPotion call; CameraSwich and
    /// Succes destroy the object tagged "particals".
    /// </summary>
    public GameObject paricals;
    public GameObject PickTarget;
    public GameObject DestinationObject;
    public Animator santaAnimator;
    public static bool isSantaAnimation = false;
    public bool isFinishedLevel;

    //Timer
    public Text timeText, screenTimer;
    public GameObject ScreenTimerGameObject, VideoButton;
    /// <summary>
    /// sec holds only the seconds part of the remaining time as Timer last formatted it;
    /// ScoreController derives score from it.
    /// </summary>
    int min, sec,score;
    string minsString;
    string secString;

    /// <summary>
    /// These flags are static, so they outlive a scene reload; Start clears isPickPoint and
    /// isTargetPoint, ScoreController or Succes clears isComplete, and Update clears
    /// isPassengerPicked.
    /// </summary>
    public static bool isPassengerPicked;
    public static bool isPickPoint;
    public static bool isComplete;
    public static bool isTargetPoint;

    [Space(20)]
    public GameObject winDialog;
    public GameObject loseDialog;
    public GameObject pauseDialog, VideoDialog;
    public bool isScoreUpdate;
    /// <summary>
    /// During the score count-up ScoreCounter climbs to score and RemainingTime falls from sec;
    /// PickedPassenger counts stops recorded by updatePassengers.
    /// </summary>
    int updateCounter, ScoreCounter, RemainingTime, PickedPassenger;
    /// <summary>
    /// While isVihecalStop is true, Update zeroes the bus velocity and disables its controller
    /// every frame.
    /// </summary>
    bool isVihecalStop, isTotalScore = true;
    public static bool isUpdatePassengers;
    public Text scoreText, TimeText, TotalScoreText;
    public int animationIndex = 2;
    float timer=900;
    /// <summary>
    /// Start copies this into timer, but the level time overrides it right after; Update then
    /// stores the truncated remaining seconds here each frame.
    /// </summary>
    public int TotalSeconds = 70;
    public GameObject Loading;
    public static bool PlayAnimation;
    [HideInInspector]
    public static int PickPostion;
    public static int lenght;
    /// <summary>
    /// Lets Timer open the time-up dialog once per expiry; CameraSwich clears it during boarding,
    /// and video and Succes set it again.
    /// </summary>
    bool isVideoDialog = true;
    void Awake()
    {
        #region Turnning

        // Starts in left/right button mode like LeftRight, but without hiding the settings panel
        // or restarting the timer.
        vihecal.GetComponent<RCCCarControllerV2>().mobileController = true;
        vihecal.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
        vihecal.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;

        #endregion
        #region PickTarget
        // These are static, so values from an earlier play would survive a reload; they must be
        // zero before SetPickPotion reads PickPostion.
        PickPostion = 0;
        lenght = 0;
        SetPickPotion();
        #endregion

        #region StartPosition
        // Places the object named "Bus" from the level's start enum; any value other than
        // Position1 to Position5 gets Position3's pose, facing 270 degrees.
        if (LevelManager.Instance.currentLevel.position == PlayerPosition.Position1)
        {
            GameObject.Find("Bus").transform.position = new Vector3(407.1505f, 2.26f, 346.9f);
            GameObject.Find("Bus").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }

        else if (LevelManager.Instance.currentLevel.position == PlayerPosition.Position2)
        {
            GameObject.Find("Bus").transform.position = new Vector3(1141.8f, 2.26f, 346.9f);
            GameObject.Find("Bus").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (LevelManager.Instance.currentLevel.position == PlayerPosition.Position3)
        {
            GameObject.Find("Bus").transform.position = new Vector3(932f, 2.26f, 152.3f);
            GameObject.Find("Bus").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
        else if (LevelManager.Instance.currentLevel.position == PlayerPosition.Position4)
        {
            GameObject.Find("Bus").transform.position = new Vector3(2.3f, 2.26f, 210);
            GameObject.Find("Bus").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (LevelManager.Instance.currentLevel.position == PlayerPosition.Position5)
        {
            GameObject.Find("Bus").transform.position = new Vector3(654.3f, 2.26f, 602.2f);
            GameObject.Find("Bus").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        else 
        {
            GameObject.Find("Bus").transform.position = new Vector3(932f, 2.26f, 152.3f);
            GameObject.Find("Bus").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
        #endregion

        #region EndPosition
        // Places the object tagged "DestinationTarget" with zero rotation in every branch;
        // unlisted values fall to the else pose.
        if (LevelManager.Instance.currentLevel.dPosition == DestinationPosition.DPposition1)
        {
            GameObject.FindWithTag("DestinationTarget").transform.position = new Vector3(69.52f, 0, 307.9f);
            GameObject.FindWithTag("DestinationTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }

        else if (LevelManager.Instance.currentLevel.dPosition == DestinationPosition.Position2)
        {
            GameObject.FindWithTag("DestinationTarget").transform.position = new Vector3(662.9f, 0, 458f);
            GameObject.FindWithTag("DestinationTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (LevelManager.Instance.currentLevel.dPosition == DestinationPosition.Position3)
        {
            GameObject.FindWithTag("DestinationTarget").transform.position = new Vector3(1057.51f,0,157f);
            GameObject.FindWithTag("DestinationTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (LevelManager.Instance.currentLevel.dPosition == DestinationPosition.Position4)
        {
            GameObject.FindWithTag("DestinationTarget").transform.position = new Vector3(813.1f, 0, 6.1f);
            GameObject.FindWithTag("DestinationTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (LevelManager.Instance.currentLevel.dPosition == DestinationPosition.Position5)
        {
            GameObject.FindWithTag("DestinationTarget").transform.position = new Vector3(492, 0, 8.9f);
            GameObject.FindWithTag("DestinationTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            GameObject.FindWithTag("DestinationTarget").transform.position = new Vector3(475.8f, 0, 8.9f);
            GameObject.FindWithTag("DestinationTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        #endregion
    }
    #region PickTarget
    /// <summary>
    /// Builds the current stop: spawns the marker and three passengers under PickTarget, then moves
    /// the object tagged "PickTarget" to PPosition[PickPostion] and advances PickPostion. Awake
    /// calls it for the first stop and NextTarget for each later one.
    /// </summary>
    void SetPickPotion()
    {
        //instantiate particals at pickpoint
        GameObject a = Instantiate(paricals, new Vector3(0, 0.27f, 0), Quaternion.identity) as GameObject;
        a.transform.SetParent(PickTarget.transform);
        a.transform.localPosition = new Vector3(2.5f, 0.27f, 0);
        a.transform.localRotation = Quaternion.Euler(0, 90, 0);
        

        for (int i=0;i<3;i++)
        {
            if(i == 0)
            {
                GameObject pp1 = Instantiate(PassengerPrefab[0], new Vector3(0, 0.27f, 0), Quaternion.identity) as GameObject;
                pp1.transform.SetParent(PickTarget.transform);
                pp1.transform.localPosition = new Vector3(-4.95f, 0, -0.5f);
                // Rotate starts from the identity rotation the passenger was spawned with, and
                // SetParent keeps that world rotation, so passengers face 90 degrees in world
                // space whichever way the stop faces.
                pp1.transform.Rotate(new Vector3(0, 90, 0));
            }
            else if (i == 1)
            {
                GameObject pp2 = Instantiate(PassengerPrefab[1], new Vector3(0, 0.27f, 0), Quaternion.identity) as GameObject;
                pp2.transform.SetParent(PickTarget.transform);
                pp2.transform.localPosition = new Vector3(-3.97f, 0, 3.03f);
                pp2.transform.Rotate(new Vector3(0, 90, 0));
            }
            else if (i == 2)
            {
                GameObject pp3 = Instantiate(PassengerPrefab[2], new Vector3(0, 0.27f, 0), Quaternion.identity) as GameObject;
                pp3.transform.SetParent(PickTarget.transform);
                pp3.transform.localPosition = new Vector3(-4.37f, 0, 1.1f);
                pp3.transform.Rotate(new Vector3(0, 90, 0));
            }           
        }
        //Set picktarget position
        lenght = LevelManager.Instance.currentLevel.PPosition.Length;
        // The unconditional break makes this an if: one stop per call, and once PickPostion equals
        // lenght nothing moves. With two entries, Awake places entry 0 and sets PickPostion to 1,
        // then NextTarget places entry 1 and sets it to 2.
        while (PickPostion < lenght)
        {
            if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position1)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(98.58f, 0, 527f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position2)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(100f, 0, 89.8f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position3)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(700f, 0, 270f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position4)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(907.2121f, 0, 550f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position5)
            {
                GameObject.FindWithTag("PickTarget").transform.position =new Vector3( 768f, 0, 294f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position6)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(938.84f, 0, 143.45f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position7)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(1053.36f, 0, 445.57f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position8)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(1112.5f, 0, 145f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position9)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(767.2f, 0, 155.54f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position10)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(761.9f, 0, 456.82f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position11)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(523, 0, 608.4f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position12)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(28.6f, 0, 159.26f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position13)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(499, 0, 324.3f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            }
            else if (LevelManager.Instance.currentLevel.PPosition[PickPostion] == PickPosition.Position14)
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(1152.2f, 0, 601);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
            else 
            {
                GameObject.FindWithTag("PickTarget").transform.position = new Vector3(1112.5f, 0, 141f);
                GameObject.FindWithTag("PickTarget").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
            }

            PickPostion++;
            CollisionController.isTriger = false;
            break;
        }
        #endregion
    }
    void Start()
    {
        // Clears static arrival flags that may still be set from an earlier play of the scene.
        isPickPoint = false;
        isTargetPoint = false;
        DestinationObject.SetActive(false);
        setting.SetActive(true);
        PlayerPrefs.SetInt("CameraTarget", 0);
        timer = TotalSeconds;
        // Time.timeScale is global and survives scene loads, and pause, loss, time-up and scoring
        // leave it at 0.
        Time.timeScale = 1;

        #region LevelTime
        // Overrides the TotalSeconds copy above, so the countdown starts from the level's Time.
        timer = LevelManager.Instance.currentLevel.Time;
        #endregion
    }
    /// <summary>
    /// Each control-mode button sets the controller flags for one mode, hides the object tagged
    /// "Setting" and restarts the countdown, so time spent choosing is not counted. Tag lookup
    /// finds only active objects, so these work while the panel is shown.
    /// </summary>
    public void Steering()
    {
        vihecal.GetComponent<RCCCarControllerV2>().mobileController = true;
        vihecal.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
        vihecal.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
        GameObject.FindWithTag("Setting").SetActive(false);

        #region LevelTime
        timer = LevelManager.Instance.currentLevel.Time;
        #endregion
    }
    public void Accelerometer()
    {
        vihecal.GetComponent<RCCCarControllerV2>().mobileController = true;
        vihecal.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
        vihecal.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
        GameObject.FindWithTag("Setting").SetActive(false);

        #region LevelTime
        timer = LevelManager.Instance.currentLevel.Time;
        #endregion
    }
    public void LeftRight()
    {
        vihecal.GetComponent<RCCCarControllerV2>().mobileController = true;
        vihecal.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
        vihecal.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
        GameObject.FindWithTag("Setting").SetActive(false);

        #region LevelTime
        timer = LevelManager.Instance.currentLevel.Time;
        #endregion
    }

    /// <summary>
    /// Grants extra time after the time-up dialog: restores the clock, hides the dialog and
    /// overlay, resumes time and the bus, and re-arms isVideoDialog. A timer of -0.3 becomes 119.7,
    /// which Timer shows as "01 : 59".
    /// </summary>
    public void video()
    {
        Debug.Log("Play Video");
        timeText.color = Color.white;
        timeText.GetComponent<Animation>().Stop();
        ScreenTimerGameObject.SetActive(false);
        VideoButton.SetActive(false);
        isVideoDialog = true;
        Time.timeScale = 1;
        VideoDialog.SetActive(false);
        vihecal.GetComponent<RCCCarControllerV2>().enabled = true;
        timer = timer + 120;
    }
    /// <summary>
    /// A timeScale of 0 also halts the countdown, since Update subtracts Time.deltaTime, which is
    /// then 0.
    /// </summary>
    public void paused()
    {
        pauseDialog.SetActive(true);
        vihecal.GetComponent<RCCCarControllerV2>().enabled = false;
        Time.timeScale = 0;
    }
    public void Resume()
    {
        vihecal.GetComponent<RCCCarControllerV2>().enabled = true;
        Time.timeScale = 1;
        for (int i = 0; i < 4; i++)
        {
            Names[i].SetActive(false);
            Tick[i].SetActive(false);
            Cross[i].SetActive(false);
        }
        pauseDialog.SetActive(false);
    }
    public void Restart()
    {
        // Scale is restored before loading build index 2, and Awake and Start reset the statics
        // there.
        Time.timeScale = 1;        
        Loading.SetActive(true);
        Application.LoadLevel(2);        
    }
    public void MainMenu()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
    public void Next()
    {
        vihecal.GetComponent<RCCCarControllerV2>().enabled = true;
        Time.timeScale = 1;
        Application.LoadLevel(1);
    }

    // Update is called once per frame
    void Update()
    {
        // Counts three passengers per stop: with one of three stops done this shows "3/9".
        passengers.text = PickedPassenger * 3 + "/" + lenght * 3;
        if(stopTimer)
        {
            ScreenTimerGameObject.SetActive(false);
            VideoButton.SetActive(false);
        }

        // The countdown keeps running below zero, but Timer formats only positive values, so the
        // clock stays at "00 : 00".
        if (!isFinishedLevel)
        {
            timer -= Time.deltaTime;
            TotalSeconds = (int)timer;
        }
        if (!isComplete && !stopTimer)
        {         
            Timer();
        }      
        // Arrival at a stop: stops the bus and schedules StopVehical and CameraSwich; clearing the
        // flag makes this run once per arrival.
        if (isPickPoint)
        {
            isVihecalStop = true;
            Invoke("StopVehical", 0);
            Invoke("CameraSwich", 0);
            isPickPoint = false;
        }
        // Succes and NextTarget clear the flag; destination arrival leaves it set.
        if(isVihecalStop)
        {
            vihecal.GetComponent<Rigidbody>().velocity = Vector3.zero;
            vihecal.GetComponent<RCCCarControllerV2>().enabled = false;
        }
        if(isPassengerPicked)
        {    
            isPassengerPicked = false;
        }
        // Arrival at the destination: switches cameras, removes the destination particle, keeps
        // the bus stopped, shows lenght*3 drop passengers, and six seconds later sets isComplete
        // for the block below.
        if (isTargetPoint)
        {
            //camera switch
            DestinationCamera.SetActive(true);
            Destroy(GameObject.FindWithTag("DestinationPartical"));
            Debug.Log("Drop Passengers in Party");
          
            isVihecalStop = true;
            isTargetPoint = false;
            for(int i=0;i<(lenght*3);i++)
            {
                dropPassengers[i].SetActive(true);               
            }
            Invoke("ShowCompleteDialog", 6);            
        }
        if (isComplete && !isFinishedLevel)
        {
            // isComplete stays set until ScoreController clears it 0.2 s later; isFinishedLevel keeps
            // this to one frame, so OpenLevels goes up by one and the interstitial is requested once,
            // and halts the countdown at the seconds the score is taken from.
            isFinishedLevel = true;
            isVihecalStop = true;
            // Needs an active object named "Ad Controller" with this component, since
            // GameObject.Find returns null otherwise.
            GameObject.Find("Ad Controller").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
            winDialog.SetActive(true);
            vihecal.GetComponent<RCCCarControllerV2>().enabled = false;
            Invoke("ScoreController", 0.2f);
            // Unlocks a level only while OpenLevels is at most LevelNumber + 1: with LevelNumber 3
            // a stored 4 becomes 5, and a replay then leaves 5.
            if (PlayerPrefs.GetInt("OpenLevels") <= LevelManager.Instance.LevelNumber + 1)
            {
                Debug.Log("next Level Open");
                PlayerPrefs.SetInt("OpenLevels", PlayerPrefs.GetInt("OpenLevels") + 1);

            }

        }
    }

    void StopVehical()
    {
        ScreenTimerGameObject.SetActive(false);
        VideoButton.SetActive(false);
        isPickPoint = false;
    }

    /// <summary>
    /// Starts the boarding pause: removes the stop marker, blocks the time-up dialog so an expiry
    /// now opens nothing, and calls Succes seven seconds later.
    /// </summary>
    void CameraSwich()
    {
        Debug.Log("Start Animation");
        Destroy(GameObject.FindWithTag("particals"));
        isVideoDialog = false;             
        Invoke("Succes", 7f);
    }

    /// <summary>
    /// Only sets the flag; Update opens the win dialog on its next frame.
    /// </summary>
    void ShowCompleteDialog()
    {        
        isComplete = true;
    }
    public void ShowLossDialog()
    {
        VideoDialog.SetActive(false);
        vihecal.GetComponent<RCCCarControllerV2>().enabled = false;
        loseDialog.SetActive(true);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Counts one stop only when isUpdatePassengers was set, then clears it.
    /// </summary>
    void updatePassengers()
    {
        Debug.Log("inside updatePassengers");
        if (isUpdatePassengers)
        {
            PickedPassenger++;
            isUpdatePassengers = false;
        }
    }
    /// <summary>
    /// SetPickPotion has already moved PickPostion past the stop just served, so equality with
    /// lenght means it was the last: with two stops, PickPostion is 2 after the second. The last
    /// stop reveals the destination; any other leads to NextTarget.
    /// </summary>
    void Succes()
    {
        Debug.Log("Inside Succes");
        if (lenght == PickPostion)
        {
            Debug.Log("Condition True");
            Destroy(GameObject.FindWithTag("particals"));
            GameObject.Find("Camera").GetComponent<AudioListener>().enabled = false;
            DestinationObject.SetActive(true);
            PickTarget.transform.position = DestinationObject.transform.position;
            updatePassengers();
            PickTarget.SetActive(false);            
            isVihecalStop = false;
            isVideoDialog = true;
            vihecal.GetComponent<RCCCarControllerV2>().enabled = true;
        }
        else
        {
            Debug.Log("Condition False");
            // Resets the arrival and animation flags and the timer gate before NextTarget builds
            // the next stop.
            PlayAnimation = false;
            isSantaAnimation = false;
            isComplete = false;
            isPickPoint = false;
            updatePassengers();
            stopTimer = false;
            isVideoDialog = true;
            Invoke("NextTarget", 0);
        }
    }

    /// <summary>
    /// Destroy on FindWithTag removes at most one object per tag, one each for "passenger",
    /// "passenger1" and "passenger2", before SetPickPotion spawns three new passengers and the bus
    /// is released.
    /// </summary>
    void NextTarget()
    {
        Debug.Log("Inside NextTarget");
        Destroy(GameObject.FindWithTag("passenger"));
        Destroy(GameObject.FindWithTag("passenger1"));
        Destroy(GameObject.FindWithTag("passenger2"));
        SetPickPotion();       
        isVihecalStop = false;
        vihecal.GetComponent<RCCCarControllerV2>().enabled = true;
    }
    /// <summary>
    /// Scores only the seconds part of the remaining time, at 12 points each: with 1:37 left, sec
    /// is 37 and score 444, and the minute adds nothing. It then counts the display up every 0.005
    /// s of scaled time.
    /// </summary>
    void ScoreController()
    {
        isComplete = false;
        score = sec * 12;
        RemainingTime = sec;
        isScoreUpdate = true;
        InvokeRepeating("updateTime", 0f, 0.005f);
    }
    /// <summary>
    /// Each call raises ScoreCounter by one and lowers RemainingTime until it reaches -1, so the
    /// time shows 0 after sec + 1 calls while the score takes score + 1; then the total is shown
    /// and time is frozen.
    /// </summary>
    void updateTime()
    {       
        if (ScoreCounter <= score)
        {
            if (RemainingTime >= 0)
            {
                TimeText.text = " " + RemainingTime;
                RemainingTime--;
            }
            scoreText.text = " " + ScoreCounter;
            TotalScoreText.text = " " + PlayerPrefs.GetInt("YourTotalScore");
            ScoreCounter++;
        }
        else
        {
            Invoke("DisplayTotalScore", 0);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Adds this level's score to the saved "YourTotalScore"; isTotalScore keeps the add to once
    /// even if this runs again.
    /// </summary>
    void DisplayTotalScore()
    {
        if (isTotalScore)
        {
            isTotalScore = false;
            Debug.Log("DisplayTotalScore");
            PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + score);
            TotalScoreText.text = " " + PlayerPrefs.GetInt("YourTotalScore");
        }
    }
    /// <summary>
    /// Formats the remaining time as zero-padded "MM : SS", so 65.4 gives "01 : 05". In the last
    /// ten seconds the clock turns red and the overlay shows bare seconds, so 7.8 gives "  7". At
    /// zero or below it opens the extra-time dialog once, if isVideoDialog allows, and freezes
    /// time.
    /// </summary>
    void Timer()
    {       
        if (timer > 0)
        {
            min = (int)timer / 60;
            sec = (int)timer % 60;
            minsString = min.ToString();
            secString = sec.ToString();
            if (sec < 10)
            {
                secString = "0" + secString;
            }
            if (sec < 10 && min == 0)
            {
                timeText.color = Color.red;
                ScreenTimerGameObject.SetActive(true);
                VideoButton.SetActive(true);
                screenTimer.text = "  " + sec;
                Debug.Log("Time is :" + secString);
            }
            if (min < 10)
            {
                minsString = "0" + minsString;
            }
            timeText.text = minsString + " : " + secString;

        }
        else
        {
            if (isVideoDialog)
            {
                isVideoDialog = false;
                Debug.Log("Video Dialog");
                VideoDialog.SetActive(true);
                vihecal.GetComponent<RCCCarControllerV2>().enabled = false;
                ScreenTimerGameObject.SetActive(false);
                VideoButton.SetActive(false);
                Time.timeScale = 0;
            }
        }
    }
}
