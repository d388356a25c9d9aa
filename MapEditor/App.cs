/*
 * App is a persistent MonoBehaviour that builds the shared Options, SensorMaster, DeviceDrone and
 * Map objects in Awake, hands itself to each Init, and then loads the "main" scene. When a scene
 * loads in Single mode, OnSceneLoaded looks up the canvas, top menu, toolbars and info text by
 * object name, applies the scale factor, creates the map's game objects and loads the default
 * project. Update then drives three cadences: DeviceDrone.Check every frame, SensorMaster.Step
 * about once a second, and a drone start attempt about every five seconds. Other scripts reach all
 * of these fields through Data.mApp.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class App : MonoBehaviour
{
    /// <summary>
    /// Time.time stamps of the last one-second and five-second ticks. Awake backdates both by five
    /// seconds, so the one-second tick runs on the first Update and the five-second tick as soon as
    /// Time.time has moved past its Awake value.
    /// </summary>
    double Last1SecUpdate;
    double Last5SecUpdate;

    [HideInInspector] public bool isAndroid;
    /// <summary>
    /// The initial true is overwritten in Awake from Application.platform.
    /// </summary>
    [HideInInspector] public bool isIOS = true;
    [HideInInspector] public bool isWindows;
    [HideInInspector] public bool isMacOS;
    [HideInInspector] public bool isLinux;
    [HideInInspector] public bool isEditor;
    public const int SCALEDDIMENSION = 0;
    /// <summary>
    /// Read once in Awake and not updated on resize or rotation. The scaled size equals the screen
    /// size because mScaleFactor stays 1; the factor is pushed to the canvas scaler in
    /// OnSceneLoaded.
    /// </summary>
    [HideInInspector] public int mScreenWidth;
    [HideInInspector] public int mScreenHeight;
    [HideInInspector] public int mScaledWidth;
    [HideInInspector] public int mScaledHeight;
    [HideInInspector] public bool mIsPortrait;
    [HideInInspector] public float mScaleFactor;

    [HideInInspector] public Options mOptions = null;
    [HideInInspector] public SensorMaster mSensorMaster = null;
    [HideInInspector] public DeviceDrone mDeviceDrone = null;

    [HideInInspector] public Map mMap = null;

    [HideInInspector] public Canvas mMainCanvas;
    [HideInInspector] public TopMenuScript mTopMenu;
    [HideInInspector] public ToolbarNavScript mToolbarNav;
    [HideInInspector] public ToolbarWiringScript mToolbarWiring;
    [HideInInspector] public ToolbarObstaclesScript mToolbarObstacles;


    [HideInInspector] public Text mTextInfo;

    /// <summary>
    /// Non-null while a modal dialog is open; TopMenuScript ignores menu clicks and outside-click
    /// closing until it is cleared.
    /// </summary>
    [HideInInspector] public GameObject mCurrentModalDialog;


    void OnEnable()
    {
        Debug.Log("App.OnEnable");

        // Paired with the removal in OnDisable so the handler is not left registered on a disabled
        // App.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable()
    {
        Debug.Log("App.OnDisable");

        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public void Awake()
    {
        Debug.Log("App.Awake");
        // Keeps App and the global objects it owns alive when LoadScene("main") replaces the
        // current scene.
        DontDestroyOnLoad(this.gameObject);

        // get the OS we are running on
        isAndroid = (Application.platform == RuntimePlatform.Android);
        isIOS = (Application.platform == RuntimePlatform.IPhonePlayer);
        // Editor platforms count both for their OS and for isEditor, so in the Windows editor
        // isWindows and isEditor are both true.
        isWindows = (Application.platform == RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.WindowsEditor);
        isMacOS = (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor);
        isLinux = (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor);
        isEditor = (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor);
        Debug.Log(string.Format("App.Awake OS: {0} {1} {2} {3} {4} {5}", isAndroid?"Android":"",isIOS ? "IOS" : "", isWindows ? "Windows" : "", isMacOS?"MacOS":"", isLinux?"Linux":"", isEditor?"Editor":""));

        // evaluate screen size and orientation
        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;
        // The comparison is strict, so a square screen is reported as landscape.
        mIsPortrait = (mScreenWidth < mScreenHeight);
        mScaleFactor = 1f;
        mScaledWidth = mScreenWidth;
        mScaledHeight = mScreenHeight;

        Debug.Log(string.Format("App.Awake Screen Size={0}x{1}  Orientation={2}", mScreenWidth, mScreenHeight, mIsPortrait ? "Portrait" : "Landscape"));
        Debug.Log(string.Format("App.Awake Scaled Size={0}x{1}  ScaleFactor={2}", mScaledWidth, mScaledHeight, mScaleFactor));


        // initialize all our global classes
        Debug.Log("App.Awake - Initializing global classes...");
        // All four objects are constructed before any Init runs, so every field is already set
        // when the first Init receives this App.
        mOptions = new Options();
        mSensorMaster = new SensorMaster();
        mDeviceDrone = new DeviceDrone();
        mMap = new Map();

        // initialize all our global classes
        mOptions.Init(this);
        mSensorMaster.Init(this);
        mDeviceDrone.Init(this);
        mMap.Init(this);

        // load the first scene
        Debug.Log("App.Awake - Loading first scene...");
        // The scene finishes loading later; the UI wiring continues in OnSceneLoaded.
        SceneManager.LoadScene("main");

        Last1SecUpdate = Time.time - 5;
        Last5SecUpdate = Time.time - 5;

    }




    void OnSceneLoaded(Scene scene,LoadSceneMode mode)
    {
        Debug.Log("App.OnSceneLoaded name:"+scene.name + "  mode="+mode.ToString());

        // The preload scene carries none of the named UI objects, so wiring is skipped for it.
        if(scene.name=="preload")
        {
            Debug.Log("App.OnSceneLoaded - preload scene loaded");

            return;

        }

        // load first view
        if (mode == LoadSceneMode.Single)
        {
            Debug.Log("App.OnSceneLoaded - main scene loaded in single mode");

            // assign frequently used UI objects to utiliy
            mMainCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            mTopMenu = GameObject.Find("TopMenu").GetComponent<TopMenuScript>();
            mToolbarNav = GameObject.Find("ToolbarNav").GetComponent<ToolbarNavScript>();
            mToolbarWiring = GameObject.Find("ToolbarWiring").GetComponent<ToolbarWiringScript>();
            mToolbarObstacles = GameObject.Find("ToolbarObstacles").GetComponent<ToolbarObstaclesScript>();
            mTextInfo = GameObject.Find("TextInfo").GetComponent<Text>();

            CanvasScaler cs = mMainCanvas.GetComponent<CanvasScaler>();
            cs.scaleFactor = mScaleFactor;

            Debug.Log("App.InitFirstFrame scalefactor=" + cs.scaleFactor);

            // init all GameObjects
            mMap.InitGameObjects();

            // load default project
            mMap.LoadProject(null);

            // do not add any code in OnsceneLoaded methods unless an await is absolutely neccesary
            StartCoroutine(InitFirstFrame());

        }
        else
        {
            Debug.Log("App.OnSceneLoaded - not single mode");
        }
    }

    /*coroutines can only be started by monobehaviors, cannot be done for pure c# classes*/
    IEnumerator InitFirstFrame()
    {
        // Yielding 0 resumes the coroutine on the next frame.
        yield return 0;
        Debug.Log("App.InitFirstFrame after first frame");
    }

    void Update()
    {
        double ts=Time.time;

        UpdateFrame();
        // The stamp is reset to the current time rather than advanced by one, so late frames push
        // later ticks back: a tick at 1.02 s makes the next one wait for a frame past 2.02 s.
        if (ts > Last1SecUpdate + 1)
        {
            Last1SecUpdate = ts;
            Update1Sec();
        }
        // Update5Sec only starts the drone while it is not yet started.
        if (ts > Last5SecUpdate + 5)
        {
            Last5SecUpdate = ts;
            Update5Sec();
        }


    }

    void UpdateFrame()
    {
        mDeviceDrone.Check();
    }

    void Update1Sec()
    {
        mSensorMaster.Step();
    }

    void Update5Sec()
    {
        // The flag check stops the five-second tick from calling Start again once the drone
        // reports started.
        if (mDeviceDrone.mIsStarted == false)
        {
            mDeviceDrone.Start();
        }

    }
}
