using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
 

public class Map {
  // Filenames
  public static readonly string FILENAME_RESOURCEPATH = "sample_project"; 
  public static readonly string FILENAME_CONFIG  = "config.txt"; 
  public static readonly string FILENAME_PANELS = "panels.csv";
  public static readonly string FILENAME_HOMEBASE = "homebase.txt";
  public static readonly string FILENAME_WIRING = "wiring.txt";
  public static readonly string FILENAME_OBSTACLES = "obstacles.csv";
  public static readonly string FILENAME_PRESETS = "presets.csv";

  // Materials
  private static Material Material_ground        = Resources.Load("Materials/Material_ground", typeof(Material)) as Material;
  private static Material Material_homebase_circle= Resources.Load("Materials/Material_homebase_circle", typeof(Material)) as Material;
  private static Material Material_homebase_h    = Resources.Load("Materials/Material_homebase_h", typeof(Material)) as Material;
  private static Material Material_drone_prop     = Resources.Load("Materials/Material_drone_prop", typeof(Material)) as Material;
  private static Material Material_drone_body     = Resources.Load("Materials/Material_drone_body", typeof(Material)) as Material;
   
  
  // Hyperion <-> Unity position
  public static Vector3 POS_H2U(Vector3 a) { return (new Vector3(a[0], a[2], a[1])); }
  /// <summary>
  /// The swap of the second and third components is its own inverse, so H2U and U2H give the same
  /// result; a round trip returns the input unchanged.
  /// </summary>
  public static Vector3 POS_U2H(Vector3 a) { return (new Vector3(a[0], a[2], a[1])); }

  // Hyperion <-> Unity rotation
  public static Vector3 ROT_H2U(Vector3 a) { return (new Vector3(-a[0], -a[2], -a[1])); }
  /// <summary>
  /// Swaps the second and third components and negates all three, so applying it twice returns the
  /// input; used for both directions.
  /// </summary>
  public static Vector3 ROT_U2H(Vector3 a) { return (new Vector3(-a[0], -a[2], -a[1])); }

  // Project file is saved, all is ok - set false when it needs a save
  public bool mProjectSaved = true;

  /////////////////////////////////////
  /// Project - stored in several files
  /////////////////////////////////////
  //(1) Config.txt - configurations, e.g. number of strings per inverter
  public int mNumInverters = 2; //number of inverters
  public int mNumStringsPerInverter = 2; // number of strings
  //(2) panels.csv - the PVpanels centers and sizes
  public List<MapPanelScript> mPanels = new List<MapPanelScript>();
  public List<MapPanelScript> mPanelsSelected = new List<MapPanelScript>();

  //(3) obstacles.csv - the obstacles and their sizes
  public List<MapObstacleScript> mObstacles = new List<MapObstacleScript>();
  public MapObstacleScript mObstacleSelected = null;

  // (4) Presets in presets.csv
  public List<MapPresetScript> mPresets = new List<MapPresetScript>();
  public MapPresetScript mPresetSelected = null;



  // Parent MonoBehaviour, used e.g. for showing toasts
  private MonoBehaviour mParentMonoBehaviour = null;
  
  // Map GameObjects
  public GameObject mGOParent = null;
  public GameObject mGOParentGround = null;
  public GameObject mGOParentAxes = null;

  public GameObject mGOParentPanels = null;
  public GameObject mGOParentObstacles = null;
  public GameObject mGOParentPresets = null;
  public GameObject mGOParentHomeBase = null;
  public GameObject mGOParentDrone = null; // used for planning preview

  // Path to map project folder
  public string mProjectFolder = null;
    
  public Map() {
    Debug.Log("Map.constructor");
  }

  public void Init(MonoBehaviour aParentMonoBehaviour) {
    Debug.Log("Map.Init");

    //Store the parent to use as a reference
    mParentMonoBehaviour = aParentMonoBehaviour;
  }

  /// <summary>
  /// Init GameObjects, e.g. for the homeBase, the ground, the axes and the drone
  /// </summary>
  public void InitGameObjects() {
    Debug.Log("Map.InitGameObjects");

    // Map parent
    mGOParent = new GameObject("Map");

    // Ground
    mGOParentGround = GameObject.CreatePrimitive(PrimitiveType.Cube);
    mGOParentGround.transform.SetParent(mGOParent.transform, false);
    // The ground is a cube 100 by 100 units and 0.01 thick, centred just below zero so it does not
    // hide items placed at height zero.
    mGOParentGround.transform.localPosition = new Vector3(0, -0.1f, 0); // 10 cm below ground
    mGOParentGround.transform.localScale = new Vector3(100f, 0.01f, 100);
    mGOParentGround.GetComponent<MeshRenderer>().material = Material_ground;


    // Home Base
    mGOParentHomeBase = new GameObject("HomeBase");
    mGOParentHomeBase.transform.SetParent(mGOParent.transform, false);
    mGOParentHomeBase.isStatic = false;
    mGOParentHomeBase.transform.localPosition = new Vector3(0, 0, 0); 
    
    // Home Base - Circle
    GameObject GO_HomeBaseCircle;
    GO_HomeBaseCircle = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
    GO_HomeBaseCircle.transform.SetParent(mGOParentHomeBase.transform, false);
    GO_HomeBaseCircle.transform.localPosition = new Vector3(0, 0, 0); 
    GO_HomeBaseCircle.transform.localScale = new Vector3(1.5f, 0.05f, 1.5f);
    GO_HomeBaseCircle.GetComponent<MeshRenderer>().material = Material_homebase_circle;

    // Home Base - H  bar1
    GameObject GO_HomeBaseH1;
    GO_HomeBaseH1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_HomeBaseH1.transform.SetParent(mGOParentHomeBase.transform, false);
    GO_HomeBaseH1.transform.localPosition = new Vector3(-0.25f, 0.05f, 0); 
    GO_HomeBaseH1.transform.localScale = new Vector3(0.1f, 0.05f, 0.8f);
    GO_HomeBaseH1.GetComponent<MeshRenderer>().material = Material_homebase_h;

    // Home Base - H  bar2
    GameObject GO_HomeBaseH2;
    GO_HomeBaseH2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_HomeBaseH2.transform.SetParent(mGOParentHomeBase.transform, false);
    GO_HomeBaseH2.transform.localPosition = new Vector3(0.25f, 0.05f, 0); 
    GO_HomeBaseH2.transform.localScale = new Vector3(0.1f, 0.05f, 0.8f);
    GO_HomeBaseH2.GetComponent<MeshRenderer>().material = Material_homebase_h;

    // Home Base - H  middle line
    GameObject GO_HomeBaseH3;
    GO_HomeBaseH3 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_HomeBaseH3.transform.SetParent(mGOParentHomeBase.transform, false);
    GO_HomeBaseH3.transform.localPosition = new Vector3(0f, 0.05f, 0); 
    GO_HomeBaseH3.transform.localScale = new Vector3(0.5f, 0.05f, 0.1f);
    GO_HomeBaseH3.GetComponent<MeshRenderer>().material = Material_homebase_h;


    //Panels parent GameObject
    mGOParentPanels = new GameObject("Panels");
    mGOParentPanels.transform.SetParent(mGOParent.transform, false);
    mGOParentPanels.isStatic = false;
    mGOParentPanels.transform.localPosition = new Vector3(0, 0, 0);

    // Obstacles parent GameObject
    mGOParentObstacles = new GameObject("Obstacles");
    mGOParentObstacles.transform.SetParent(mGOParent.transform, false);
    mGOParentObstacles.isStatic = false;
    mGOParentObstacles.transform.localPosition = new Vector3(0, 0, 0);

    // Presets parent GameObject
    mGOParentPresets = new GameObject("Presets");
    mGOParentPresets.transform.SetParent(mGOParent.transform, false);
    mGOParentPresets.isStatic = false;
    mGOParentPresets.transform.localPosition = new Vector3(0, 0, 0);


    //Axes
    mGOParentAxes = new GameObject("Axes");
    mGOParentAxes.transform.SetParent(mGOParent.transform, false);
    mGOParentAxes.isStatic = false;
    mGOParentAxes.transform.localPosition = new Vector3(0, 0, 0);
    // Each axis arrow is drawn along Unity's up axis and then rotated: -90 degrees about z points
    // red along +x, 90 degrees about x points green along +z, and blue stays along y.
    MyGraphUtils.DrawVelos(mGOParentAxes, 0.1f, 1f, Color.red).transform.Rotate(new Vector3(0, 0, -90f));
    MyGraphUtils.DrawVelos(mGOParentAxes, 0.1f, 1f, Color.green).transform.Rotate(new Vector3(90f, 0, 0));
    MyGraphUtils.DrawVelos(mGOParentAxes, 0.1f, 1f, Color.blue);

    // Drone parent
    mGOParentDrone = new GameObject("Drone");
    mGOParentDrone.transform.SetParent(mGOParent.transform, false);
    mGOParentDrone.isStatic = false;
    mGOParentDrone.transform.localPosition = new Vector3(0, 0, 0);

    // Draw the drone - dimensions in Hyperion frame
    float dim_body = 0.3f;
    float thickness = 0.2f;
    float dim_arm = 0.7f;
    float dim_arm_thickness = 0.05f;
    float dim_prop = 0.4f;
    float dim_prop_height = 0.02f;
    // Prop offset is 0.15 + 0.4 = 0.55 along x, and the drone length is 0.25 + 0.4 = 0.65 along z;
    // arms and props are placed from these.
    float dim_prop_offset = 0.15f + dim_prop;
    float dim_drone_length = 0.25f + dim_prop;

    // Main body - this becomes a child of the drone
    GameObject GO_Body;
    GO_Body = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_Body.transform.SetParent(mGOParentDrone.transform, false);
    GO_Body.transform.localPosition = new Vector3(0, thickness / 2, 0);
    GO_Body.transform.localScale = new Vector3(dim_body, thickness, dim_arm);
    GO_Body.GetComponent<MeshRenderer>().material = Material_drone_body;

    // Arm 1
    GameObject GO_Arm1;
    GO_Arm1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    // The position is set before SetParent with worldPositionStays false, so the value is kept as
    // a local position under the drone parent.
    GO_Arm1.transform.localPosition = new Vector3(dim_prop_offset / 2, thickness + dim_arm_thickness / 2, +dim_drone_length - dim_prop_offset / 2);
    GO_Arm1.transform.SetParent(mGOParentDrone.transform, false);
    GO_Arm1.transform.localScale = new Vector3(dim_prop_offset, dim_arm_thickness, dim_arm_thickness);
    GO_Arm1.transform.localEulerAngles = new Vector3(0, -45, 0); 
    GO_Arm1.GetComponent<MeshRenderer>().material = Material_drone_body;

    // Arm 2
    GameObject GO_Arm2;
    GO_Arm2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_Arm2.transform.localPosition = new Vector3(-dim_prop_offset / 2, thickness + dim_arm_thickness / 2, +dim_drone_length - dim_prop_offset / 2); 
    GO_Arm2.transform.SetParent(mGOParentDrone.transform, false);
    GO_Arm2.transform.localScale = new Vector3(dim_prop_offset, dim_arm_thickness, dim_arm_thickness);
    GO_Arm2.transform.localEulerAngles = new Vector3(0, 45, 0);
    GO_Arm2.GetComponent<MeshRenderer>().material = Material_drone_body;

    // Arm 3
    GameObject GO_Arm3;
    GO_Arm3 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_Arm3.transform.localPosition = new Vector3(dim_prop_offset / 2, thickness + dim_arm_thickness / 2, -dim_drone_length + dim_prop_offset / 2);
    GO_Arm3.transform.SetParent(mGOParentDrone.transform, false);
    GO_Arm3.transform.localScale = new Vector3(dim_prop_offset, dim_arm_thickness, dim_arm_thickness);
    GO_Arm3.transform.localEulerAngles = new Vector3(0, 45, 0);
    GO_Arm3.GetComponent<MeshRenderer>().material = Material_drone_body;

    // Arm 4
    GameObject GO_Arm4;
    GO_Arm4 = GameObject.CreatePrimitive(PrimitiveType.Cube);
    GO_Arm4.transform.localPosition = new Vector3(-dim_prop_offset / 2, thickness + dim_arm_thickness / 2, -dim_drone_length + dim_prop_offset / 2);
    GO_Arm4.transform.SetParent(mGOParentDrone.transform, false);
    GO_Arm4.transform.localScale = new Vector3(dim_prop_offset, dim_arm_thickness, dim_arm_thickness);
    GO_Arm4.transform.localEulerAngles = new Vector3(0, -45, 0);
    GO_Arm4.GetComponent<MeshRenderer>().material = Material_drone_body;

    // Prop - 1
    GameObject GO_Prop1;
    GO_Prop1 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
    GO_Prop1.transform.localPosition = new Vector3(dim_prop_offset, thickness + dim_arm_thickness + dim_prop_height / 2, +dim_drone_length);
    GO_Prop1.transform.SetParent(mGOParentDrone.transform, false);
    // A Unity cylinder is 2 units tall, so a y scale of half the prop height gives a disc 0.02
    // thick; x and z scale of 0.8 give a 0.8 diameter.
    GO_Prop1.transform.localScale = new Vector3(dim_prop * 2, dim_prop_height / 2, dim_prop * 2);
    GO_Prop1.GetComponent<MeshRenderer>().material = Material_drone_prop;

    // Prop - 2
    GameObject GO_Prop2;
    GO_Prop2 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
    GO_Prop2.transform.localPosition = new Vector3(dim_prop_offset, thickness + dim_arm_thickness + dim_prop_height / 2, -dim_drone_length);
    GO_Prop2.transform.SetParent(mGOParentDrone.transform, false);
    GO_Prop2.transform.localScale = new Vector3(dim_prop * 2, dim_prop_height / 2, dim_prop * 2);
    GO_Prop2.GetComponent<MeshRenderer>().material = Material_drone_prop;

    // Prop - 3
    GameObject GO_Prop3;
    GO_Prop3 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
    GO_Prop3.transform.localPosition = new Vector3(-dim_prop_offset, thickness + dim_arm_thickness + dim_prop_height / 2, +dim_drone_length);
    GO_Prop3.transform.SetParent(mGOParentDrone.transform, false);
    GO_Prop3.transform.localScale = new Vector3(dim_prop * 2, dim_prop_height / 2, dim_prop * 2);
    GO_Prop3.GetComponent<MeshRenderer>().material = Material_drone_prop;

    // Prop - 4
    GameObject GO_Prop4;
    GO_Prop4 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
    GO_Prop4.transform.localPosition = new Vector3(-dim_prop_offset, thickness + dim_arm_thickness + dim_prop_height / 2, -dim_drone_length);
    GO_Prop4.transform.SetParent(mGOParentDrone.transform, false);
    GO_Prop4.transform.localScale = new Vector3(dim_prop * 2, dim_prop_height / 2, dim_prop * 2);
    GO_Prop4.GetComponent<MeshRenderer>().material = Material_drone_prop;
     
    //Set the drone as inactive by default
    mGOParentDrone.SetActive(false);
  }


  /// <summary>
  /// Loads a project - e.g project/
  /// </summary>
  /// <param name="aProjectFolder"></param>
  public void LoadProject(string aProjectFolder)
  {
    Debug.Log("Map.LoadProject " + aProjectFolder);

    // A non-null folder is used as given without checking that it exists; only a null folder falls
    // back to PlayerPrefs or the default folder.
    mProjectFolder = aProjectFolder;
    
    // If no project folder is specified, check for PlayerPrefs for previously set and loaded project folder
    if (mProjectFolder == null) {

      // Read from PlayerPrefs
      mProjectFolder = PlayerPrefs.GetString("ProjectFolder", "");
      
      // If not exists, start a new directory in persistentDataPath
      if (!Directory.Exists(mProjectFolder)) {
        Debug.Log("Map.LoadProject. Previous project not found: " + mProjectFolder);
        
        // Default project folder
        mProjectFolder = Path.Combine( Application.persistentDataPath, "hyperion_project");
        Debug.Log("Map.LoadProject project folder set to: " + mProjectFolder);
        
        // Create and populate default project folder if not existing
        if (!Directory.Exists(mProjectFolder)) {
          // The default files are copied only when the folder is first created; an existing folder
          // that is missing some files is not filled in.
          Directory.CreateDirectory(mProjectFolder);
          Debug.Log("Map.LoadProject Project folder created");

          //Copy the default, empty files to the user project folder 
          MyUtils.CopyTextFileFromResource(FILENAME_CONFIG   , FILENAME_RESOURCEPATH, mProjectFolder);
          MyUtils.CopyTextFileFromResource(FILENAME_PANELS   , FILENAME_RESOURCEPATH, mProjectFolder);
          MyUtils.CopyTextFileFromResource(FILENAME_HOMEBASE , FILENAME_RESOURCEPATH, mProjectFolder);
          MyUtils.CopyTextFileFromResource(FILENAME_WIRING   , FILENAME_RESOURCEPATH, mProjectFolder);
          MyUtils.CopyTextFileFromResource(FILENAME_OBSTACLES, FILENAME_RESOURCEPATH, mProjectFolder);
          MyUtils.CopyTextFileFromResource(FILENAME_PRESETS  , FILENAME_RESOURCEPATH, mProjectFolder);

          // Project Path
          Debug.Log("Map.LoadProject Project set to " + mProjectFolder);
        } 
      }
    } 

    // Save new project folder to PlayerPrefs
    PlayerPrefs.SetString("ProjectFolder", mProjectFolder);

    //--------------------------------
    // Load the project data files
    LoadConfig();
    // Wiring must load after panels, because LoadWiring finds panels by name in mPanels; panels
    // missing at that point are skipped.
    LoadPanels();
    LoadHomeBase();
    LoadObstacles();
    LoadPresets();
    LoadWiring();

    // Project is now saved; set after the loads, as LoadHomeBase marks it unsaved
    mProjectSaved = true;

    // Message
    MyToast.Show(mParentMonoBehaviour, "Project " + mProjectFolder + " loaded");
  }

  //-----------------------------------------
  /// <summary>
  /// Once again , save the project data files
  /// </summary>
  public void SaveProject() {
    // panels.csv holds the panels' places and sizes; their wiring is stored through wiring.txt.
    SaveConfig();
    SavePanels();
    SaveHomeBase();
    SaveObstacles();
    SavePresets();
    SaveWiring();

    // The flag is set after all writes return; if any writer throws, it keeps its old value.
    mProjectSaved = true;

    // Message
    MyToast.Show(mParentMonoBehaviour, "Project " + mProjectFolder + " saved");
  }

  //------------------------------------------
  // Clear project
  public void ClearProject() {
    
    // No project folder
    mProjectFolder = null;

    // Clear selection just in case
    SelectClear();

    // Set values to zero
    SetHomeBase(0, 0, 0, 0);
    SetConfig(0, 0);

    // Clear lists of scripts and destroy their objects
    foreach (MapPanelScript p in mPanels) UnityEngine.Object.Destroy(p.gameObject);
    mPanels.Clear();
    foreach (MapObstacleScript o in mObstacles) UnityEngine.Object.Destroy(o.gameObject);
    mObstacles.Clear();
    foreach (MapPresetScript p in mPresets) UnityEngine.Object.Destroy(p.gameObject);
    mPresets.Clear();

    // Drone back to zero
    SetDronePose(0, 0, 0, 0, 0, 0);

    // Project is now saved; set after SetHomeBase and SetConfig, which mark it unsaved
    mProjectSaved = true;
  }



  //-------------------------------------------
  // Loads the config file
  public void LoadConfig() {
    
    Debug.Log("Map.LoadConfig");
    // Path.Combine throws when mProjectFolder is null, so a project folder must be set first.
    string path = Path.Combine(mProjectFolder, FILENAME_CONFIG);

    //Check existance of file
    if (!File.Exists(path)) {
      Debug.Log("Map.LoadConfig ERROR: file does not exist: " + path);
      return;
    }

    // Open file   
    using StreamReader SR = new StreamReader(path);
    string line;
    while ((line=SR.ReadLine()) != null) {

      // Ignore comments
      if (line.StartsWith("//")) continue;
      if (line.StartsWith("%")) continue;
      if (line.StartsWith(";")) continue;

      //Parse line by `=`
      List<string> lineparts = new List<string>(line.Split('='));

      // Check arguments
      if (lineparts.Count != 2) { 
        Debug.Log("Map.LoadConfig lineparts.Count !=2"); 
        continue; 
      } 

      // Variable name
      if (lineparts[0].ToLower().StartsWith("numinverters")) { 
        mNumInverters = Int32.Parse(lineparts[1], CultureInfo.InvariantCulture);
        Debug.Log("Map.LoadConfig mNumInverters = " + mNumInverters);
      }

      if (lineparts[0].ToLower().StartsWith("numstringsperinverter")) { 
        mNumStringsPerInverter = Int32.Parse(lineparts[1], CultureInfo.InvariantCulture);
        Debug.Log("Map.LoadConfig mNumStringsPerInverter = " + mNumStringsPerInverter);
      }
    }
    SR.Close();

    MyToast.Show(mParentMonoBehaviour, "Loaded project config file");
  }

  //-----------------------------------------------------------
  // Load Panels   
  public void LoadPanels() {

    Debug.Log("Map.LoadPanels");

    // Clear the selection and the lists
    SelectClear();
    foreach (MapPanelScript p in mPanels) UnityEngine.Object.Destroy(p.gameObject);
    mPanels.Clear();
    mPanelsSelected.Clear();
    
    //Check existance of file
    string path = Path.Combine(mProjectFolder, FILENAME_PANELS);
    if (!File.Exists(path)) {
      Debug.Log("Map.LoadPanels ERROR: file does not exist: " + path);
      return;
    }

    // Open file   
    using StreamReader SR = new StreamReader(path);
    string line;
    while ((line = SR.ReadLine()) != null) {
      // Ignore comments
      if (line.StartsWith("//")) continue;
      if (line.StartsWith("%")) continue;
      if (line.StartsWith(";")) continue;

      //Parse line by `,`
      List<string> lineparts = new List<string>(line.Split(','));

      // Check arguments
      if (lineparts.Count < 9) { Debug.Log("Map.LoadPanels lineparts.Count <9"); continue; }

      //Get values
      string         name = lineparts[0].Trim();
      float x        = MyUtils.ParseMath(lineparts[1]);
      float y        = MyUtils.ParseMath(lineparts[2]);
      float z        = MyUtils.ParseMath(lineparts[3]);
      float rx = MyUtils.ParseMath(lineparts[4]);
      float ry = MyUtils.ParseMath(lineparts[5]);
      float rz = MyUtils.ParseMath(lineparts[6]);
      float width = MyUtils.ParseMath(lineparts[7]);
      float height = MyUtils.ParseMath(lineparts[8]);

      // Instantiate the panel
      MapPanelScript msInstance = MapPanelScript.InstatiateMapPanel(mGOParentPanels, this, name, new Vector3(x,y,z), new Vector3( rx,ry,rz ),width, height, -1, -1);

      //Store in array
      mPanels.Add(msInstance);

    }
    SR.Close();

    Debug.Log("Map.LoadPanels - Loaded " + mPanels.Count + " panels");
    MyToast.Show(mParentMonoBehaviour, "Loaded " + mPanels.Count + " panels");
  }



  //-----------------------------------------------------------
  // Load the Home Base
  public void LoadHomeBase() {

    Debug.Log("Map.LoadHomeBase");

    //Check existance of file
    string path = Path.Combine(mProjectFolder, FILENAME_HOMEBASE);
    if (!File.Exists(path)) {
      Debug.Log("Map.LoadHomeBase ERROR: file does not exist: " + path);
      return;
    }

    // Open file   
    using StreamReader SR = new StreamReader(path);
    string line;
    while ((line = SR.ReadLine()) != null) {
      // Ignore comments
      if (line.StartsWith("//")) continue;
      if (line.StartsWith("%" )) continue;
      if (line.StartsWith(";" )) continue;

      //Parse line by `,`
      List<string> lineparts = new List<string>(line.Split(','));

      // Check arguments
      if (lineparts.Count != 4) { Debug.Log("Map.LoadHomeBase ERROR: line format not correct: "+line); continue; }
      
      //Get values
      float x  = MyUtils.ParseMath(lineparts[0]);
      float y  = MyUtils.ParseMath(lineparts[1]);
      float z  = MyUtils.ParseMath(lineparts[2]);
      // The fourth field is a z rotation in radians; SetHomeBase converts it to degrees.
      float Rz = MyUtils.ParseMath(lineparts[3]);

      SetHomeBase(x, y, z, Rz); 
    }
    SR.Close();

    MyToast.Show(mParentMonoBehaviour, "Loaded home base");
  }


  //-----------------------------------------------------------
  // Load Obstacles
  public void LoadObstacles() {

    Debug.Log("Map.LoadObstacles");

    // Clear the selection and the lists
    SelectClear();
    foreach (MapObstacleScript o in mObstacles) UnityEngine.Object.Destroy(o.gameObject);
    mObstacles.Clear();
    mObstacleSelected = null;
    
    //Check existance of file
    string path = Path.Combine(mProjectFolder, FILENAME_OBSTACLES);
    if (!File.Exists(path)) {
      Debug.Log("Map.LoadObstacles ERROR: file does not exist: " + path);
      return;
    }

    // Open file   
    using StreamReader SR = new StreamReader(path);
    string line;
    while ((line = SR.ReadLine()) != null) {
      // Ignore comments
      if (line.StartsWith("//")) continue;
      if (line.StartsWith("%")) continue;
      if (line.StartsWith(";")) continue;

      //Parse line by `,`
      List<string> lineparts = new List<string>(line.Split(','));

      // Check arguments
      if (lineparts.Count < 7) { Debug.Log("Map.LoadObstacles lineparts.Count <7"); continue; }

      //Get values
      string name = lineparts[0].Trim();
      float  x  = MyUtils.ParseMath(lineparts[1]);
      float  y  = MyUtils.ParseMath(lineparts[2]);
      float  z  = MyUtils.ParseMath(lineparts[3]);
      float  sx = MyUtils.ParseMath(lineparts[4]);
      float  sy = MyUtils.ParseMath(lineparts[5]);
      float  sz = MyUtils.ParseMath(lineparts[6]);

      // Instantiate the obstacle
      MapObstacleScript msInstance = MapObstacleScript.InstatiateMapObstacle(mGOParentObstacles, this, name, new Vector3(x, y, z), new Vector3(sx, sy, sz));

      //Store in array
      mObstacles.Add(msInstance);

    }
    SR.Close();

    Debug.Log("Map.LoadObstacles - Loaded " + mObstacles.Count + " obstacles");
    MyToast.Show(mParentMonoBehaviour, "Loaded " + mObstacles.Count + " obstacles");
  }

  //-----------------------------------------------------------
  // Load Presets
  public void LoadPresets() {

    Debug.Log("Map.LoadPresets");

    // Clear the selection and the lists
    SelectClear();
    foreach (MapPresetScript p in mPresets) UnityEngine.Object.Destroy(p.gameObject);
    mPresets.Clear();
    mPresetSelected = null;
    
    //Check existance of file
    string path = Path.Combine(mProjectFolder, FILENAME_PRESETS);
    if (!File.Exists(path)) {
      Debug.Log("Map.LoadPresets ERROR: file does not exist: " + path);
      return;
    }

    // Open file   
    using StreamReader SR = new StreamReader(path);
    string line;
    while ((line = SR.ReadLine()) != null) {
      // Ignore comments
      if (line.StartsWith("//")) continue;
      if (line.StartsWith("%")) continue;
      if (line.StartsWith(";")) continue;

      //Parse line by `,`
      List<string> lineparts = new List<string>(line.Split(','));

      // Check arguments
      if (lineparts.Count < 7) { Debug.Log("Map.LoadPresets lineparts.Count <7"); continue; }

      //Get values
      string name = lineparts[0].Trim(); // name
      float  x  = MyUtils.ParseMath(lineparts[1]); //pos
      float  y  = MyUtils.ParseMath(lineparts[2]);
      float  z  = MyUtils.ParseMath(lineparts[3]);
      // Rotations are read as they are stored; SavePresets writes them in radians.
      float  rx = MyUtils.ParseMath(lineparts[4]); // euler angs
      float  ry = MyUtils.ParseMath(lineparts[5]);
      float  rz = MyUtils.ParseMath(lineparts[6]);

      // Instantiate the preset
      MapPresetScript mpInstance = MapPresetScript.InstatiateMapPreset(mGOParentPresets, this, name, new Vector3(x, y, z), new Vector3(rx, ry, rz));

      //Store in array
      mPresets.Add(mpInstance);

    }
    SR.Close();

    Debug.Log("Map.LoadPresets - Loaded " + mPresets.Count + " presets");
    MyToast.Show(mParentMonoBehaviour, "Loaded " + mPresets.Count + " presets");
  }

  /// <summary>
  /// Load the wiring file
  /// </summary>
  public void LoadWiring() {

    Debug.Log("Map.LoadWiring");

    //Check existance of file
    string path = Path.Combine(mProjectFolder, FILENAME_WIRING);
    if (!File.Exists(path)) {
      Debug.Log("Map.LoadWiring ERROR: file does not exist: " + path);
      return;
    }

    // Open file   
    using StreamReader SR = new StreamReader(path);
    string line;
    while ((line=SR.ReadLine()) != null) {
      // Ignore comments
      if (line.StartsWith("//")) continue;
      if (line.StartsWith("%")) continue;
      if (line.StartsWith(";")) continue;

      //Parse line by `=`
      List<string> lineparts = new List<string>(line.Split('='));

      // Check arguments
      if (lineparts.Count != 2) { Debug.Log("Map.LoadWiring lineparts.Count !=2"); continue; }

      //Get the panelname
      //Find the panel
      MapPanelScript panelscript = GetPanelbyName(lineparts[0].Trim());

      //If no panel has been found, skip
      if (panelscript == null) continue;

      // Panel found, get the inverter and string
      List<string> lineargs = new List<string>(lineparts[1].Split(','));

      // Check arguments
      if (lineargs.Count != 2) { Debug.Log("Map.LoadWiring lineargs.Count !=2"); continue; }

      //Get the inverter and string numbers
      int inverter = Int32.Parse(lineargs[0], CultureInfo.InvariantCulture);
      int str = Int32.Parse(lineargs[1], CultureInfo.InvariantCulture);

      // Set the inverter and string
      panelscript.setInverterString(inverter, str);
    }
    SR.Close();

    MyToast.Show(mParentMonoBehaviour, "Loaded project electric setup");
  }



  // Configurations must be saved in `config.txt` in the current project directory.
  public void SaveConfig() {

    Debug.Log("Map.SaveConfig");

    // Create a new file   
    StreamWriter SW = new StreamWriter(Path.Combine(mProjectFolder, FILENAME_CONFIG));
    SW.WriteLine("; config.txt");
    SW.WriteLine(string.Format("numInverters = {0}", mNumInverters));
    SW.WriteLine(string.Format("numStringsPerInverter = {0}",mNumStringsPerInverter));
    SW.Close();
  }

  // Save Homebase
  public void SaveHomeBase() {

    Debug.Log("Map.SaveHomeBase");

    // Create a new file
    StreamWriter SW = new StreamWriter(Path.Combine(mProjectFolder, FILENAME_HOMEBASE));

    // Get the gameobject positions and convert to Hyperion convention
    Vector3 homeposLocal = POS_U2H(mGOParentHomeBase.transform.localPosition);

    // Get local eulers and convert to Hyperion convention
    Vector3 homeEuler = ROT_U2H(mGOParentHomeBase.transform.localEulerAngles); //vector
    // The home base file stores only the z rotation, in radians; x and y rotation are dropped.
    // Example: a Unity yaw of 90 degrees becomes -90 here, which is about -1.5708.
    float RzRad = (homeEuler[2] * Mathf.PI / 180f); // keep only the Z rot, in radians


    // Write to file
    SW.WriteLine("; homebase.txt");
    SW.WriteLine("; x,y,z,Rotz");

    // Written in the invariant culture, so a comma decimal sign adds no fields.
    SW.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                               homeposLocal[0], homeposLocal[1], homeposLocal[2], RzRad));
    SW.Close();
  }

  // Save Panels file
  public void SavePanels() {

    Debug.Log("Map.SavePanels");

    // Create a new file
    StreamWriter SW = new StreamWriter(Path.Combine(mProjectFolder, FILENAME_PANELS));

    // Write to file
    SW.WriteLine("; " + FILENAME_PANELS);
    SW.WriteLine("; PanelName, x,y,z, eulerx,eulery,eulerz, width,height");
    for (int i = 0; i < mPanels.Count; i++) {
      MapPanelScript mp = mPanels[i];

      // Pos and euler angles in hyperion coords; the glass is 0.05 smaller than the panel
      Vector3 localPos = POS_U2H(mp.gameObject.transform.localPosition);
      Vector3 localEuler = Mathf.PI / 180f * ROT_U2H(mp.gameObject.transform.localEulerAngles); //radians
      Vector3 glass = mp.mGameObject_glass.transform.localScale;

      SW.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}, {1},{2},{3}, {4},{5},{6}, {7},{8}",
                                 mp.mName, localPos[0], localPos[1], localPos[2], localEuler[0], localEuler[1], localEuler[2], glass.x + 0.05f, glass.z + 0.05f));
    }
    SW.Close();
  }

  // Save Obstacles file
  public void SaveObstacles() {

    Debug.Log("Map.SaveObstacles");

    // Create a new file
    StreamWriter SW = new StreamWriter(Path.Combine(mProjectFolder, FILENAME_OBSTACLES));

    // Write to file
    SW.WriteLine("; " + FILENAME_OBSTACLES);
    SW.WriteLine("; ObstacleName, x,y,z,sizex,sizey,sizez");
    for (int i = 0; i < mObstacles.Count; i++) {
      MapObstacleScript mo = mObstacles[i];

      // Scale and pos in hyperion coords
      Vector3 localPos = POS_U2H(mo.gameObject.transform.localPosition);
      // The scale is reordered like a position because the size uses the same axes as the
      // position.
      Vector3 localScale = POS_U2H(mo.mGameObject_cube.transform.localScale);

      SW.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} , {1},{2},{3} , {4},{5},{6}", 
                                        mo.mName, localPos[0], localPos[1], localPos[2], localScale[0], localScale[1], localScale[2]));
    }
    SW.Close();
  }

  // Save Presets file
  public void SavePresets(){

    Debug.Log("Map.SavePresets");

    // Create a new file
    StreamWriter SW = new StreamWriter(Path.Combine(mProjectFolder, FILENAME_PRESETS));

    // Write to file
    SW.WriteLine("; " + FILENAME_PRESETS);
    SW.WriteLine("; PresetName, x,y,z, eulerx,eulery,eulerz");
    for (int i = 0; i < mPresets.Count; i++) {
      MapPresetScript mpr = mPresets[i];

      // Pos and euler angles in hyperion coords
      Vector3 localPos = POS_U2H(mpr.gameObject.transform.localPosition);
      // The angles are read from the preset's own object, which setParams turns.
      Vector3 localEuler = Mathf.PI / 180f * ROT_U2H(mpr.gameObject.transform.localEulerAngles); //radians

      SW.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} , {1},{2},{3} , {4},{5},{6}",
                                 mpr.mName, localPos[0], localPos[1], localPos[2], localEuler[0], localEuler[1], localEuler[2]));
    }
    SW.Close();
  }

  // Save the electric wiring file
  public void SaveWiring() {

    Debug.Log("Map.SaveWiring");

    // Create a new file
    StreamWriter SW = new StreamWriter(Path.Combine(mProjectFolder, FILENAME_WIRING));

    // Write to file
    SW.WriteLine("; wiring.txt");
    SW.WriteLine("; PanelName = invno, stringno");

    // Go through all panels and write their inverter and string
    for (int i = 0; i < mPanels.Count; i++) {
      MapPanelScript mps = mPanels[i];

      // Unassigned panels are written with -1,-1 and load back as unassigned.
      SW.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} = {1},{2}", mps.mName, mps.mInverter , mps.mString));
    }

    SW.Close();
  }

    //Find a panel by name
    public MapPanelScript GetPanelbyName(string aName)
    {
        //Return the first panel in mPanels with this name, or null
        for (int i = 0; i < mPanels.Count; ++i)
        {
            //Get panel
            MapPanelScript p = mPanels[i];

            // compare
            if (p.mName.Equals(aName))
            {
                return p;
            }
        }
        return null;
    }



  // Clear the panel selection
  public void SelectClear() {

    //Change selected panels material to null, and remove from selected list
    for (int i = 0; i < mPanelsSelected.Count; ++i) mPanelsSelected[i].SetSelected(false);
    // Each SetSelected(false) runs before the list is emptied, so no highlight is left behind.
    mPanelsSelected.Clear();
    
    // Reset the obstacle selection
    if (mObstacleSelected != null) {
      mObstacleSelected.SetSelected(false);
      mObstacleSelected = null;
    }

    // Reset the presets selection
    if (mPresetSelected != null) {
      mPresetSelected.SetSelected(false);
      mPresetSelected = null;
     }

  }

    public void Select(MapPresetScript aPreset)
    {
        Debug.Log("Map.Select " + aPreset.mName);

        // Clear selection
        SelectClear();

        //Change this selected preset material
        aPreset.SetSelected(true);

        // Store it as pres selected
        mPresetSelected = aPreset;
    }


    public void Select(MapObstacleScript aObstacle)
    {
        Debug.Log("Map.Select " + aObstacle.mName);

        // Clear selection
        SelectClear();

        //Change this selected obstacle material
        aObstacle.SetSelected(true);

        // Store it as obstacle selected
        mObstacleSelected = aObstacle;
    }




  // Select panel
  public void Select(MapPanelScript aPanel) {
    Debug.Log("Map.Select " + aPanel.mName);

    // Clear selection
    SelectClear();

    //Change this selected panels material
    aPanel.SetSelected(true);

    // Store it as selected
    mPanelsSelected.Add(aPanel);
  }

  // Select with control/ctrl/cmd modifier key
  public void SelectControl(MapPanelScript aPanel) {
    Debug.Log("Map.SelectControl " + aPanel.mName);

    // Toggle on/off
    aPanel.SetSelected(!aPanel.mSelected);

    //Change this selected panels material
    if (aPanel.mSelected) {
      mPanelsSelected.Add(aPanel);
    } else { //Unselect from the array
      mPanelsSelected.Remove(aPanel);
    }
  }

  // Select with shift modifier key
  public void SelectShift(MapPanelScript aPanel) {

    //If no panel selected, then this is like a normal select
    if (mPanelsSelected.Count == 0) {
      Select(aPanel);
      return;
    }

    //Get the indices of the select panels
    //Get the reference panel
    MapPanelScript Panel0 = mPanelsSelected[0];

    //Get indexes in the list
    int index0 = mPanels.FindIndex( x => x.Equals(Panel0) );
    int index1 = mPanels.FindIndex( x => x.Equals(aPanel) );
    Debug.Log("Map.SelectShift " + index0 + " - " + index1);


    // Clear current selection
    SelectClear();

    // Select between
    if (index0<=index1) {
      // SelectControl toggles, which here always selects because the selection was just cleared. A
      // shift-click above the anchor adds the panels in reverse order, so the anchor stays first.
      for (int i=index0;i<=index1;i++) SelectControl(mPanels[i]);
    } else {
      for (int i = index0; i >= index1; i--) SelectControl(mPanels[i]);
    }
  }

  // Select inverter
  public void SelectInverter(int aInverter) {
    SelectClear();
    for (int i = 0; i < mPanels.Count; i++) {
      MapPanelScript ms = mPanels[i];
      // Only panels with the exact inverter number are selected; -1 selects the unassigned panels.
      if (ms.mInverter != aInverter) continue;
      SelectControl(ms);
    }
  }

  // Select string
  public void SelectString(int aInverter, int aString) {
    SelectClear();
    for (int i = 0; i < mPanels.Count; i++) {
      MapPanelScript ms = mPanels[i];
      if (ms.mInverter != aInverter) continue;
      if (ms.mString != aString) continue;
      SelectControl(ms);
    }
  }

  /// <summary>
  /// Get a human readable status string for the current selection
  /// </summary>
  public string GetSelectedStatusString() {
    
    // If a panel is selected, show panel related data
    if (mPanelsSelected.Count > 0) {
      // Panels take priority, then the obstacle, then the preset; the Select methods keep at most
      // one of these kinds set.
      return GetSelectedPanelStatusString();
    }
    
   // If no pannel
    if (mObstacleSelected!=null) {            
      return GetSelectedObstacleStatusString();
    }

    if (mPresetSelected != null) {
      return GetSelectedPresetStatusString();
    }
    
    // Nothing selected
    return "Nothing selected";
  }

  // Convert int to string
  public static string Value2String(bool aValueSame, int aValue) {
    // Different selected values - show as "Varies"
    if (!aValueSame) return "(varies)";

    // If value is -1, it means it's not assigned
    if (aValue == -1) return "(unassigned)"; 

    // Return
    return aValue.ToString();
  }


  // Convert float to string
  public static string Value2String(bool aValueSame, float aValue) {
    // Different selected values - show as "Varies"
    if (!aValueSame) return "(varies)";

    // Return
    return String.Format("{0:00.00}", aValue);
  }

  // Convert position vector to string
  public static string VectorXYZ2String(bool aValueSame, Vector3 aValue) {
    // Different selected values - show as "Varies"
    if (!aValueSame) return "(varies)";

    // Return
    return aValue.ToString();
  }

  // Convert rotation vector to string
  public static string VectorRot2String(bool aValueSame, Vector3 aValue) {
    // Different selected values - show as "Varies"
    if (!aValueSame) return "(varies)";

    // Correct angles to -180 .. 180
    for (int j = 0; j < 3; j++) {
      while (aValue[j] > 180f) aValue[j] -= 360;
      while (aValue[j] <-180f) aValue[j] += 360;
    }

    // Return
    return aValue.ToString();
  }

  public string GetSelectedPanelStatusString() {

    //Return first, and more as we go
    MapPanelScript mp = mPanelsSelected[0];

    //Number of panels and other checks
    Vector3 Position = POS_U2H( mp.gameObject.transform.localPosition );
    Vector3 Rotation = ROT_U2H( mp.gameObject.transform.localEulerAngles );
    int inverter = mp.mInverter;
    int str      = mp.mString;

    // Do value clashes
    bool isPosSame  = true;
    bool isRotSame  = true;
    bool isInvSame  = true;
    bool isStrSame  = true;


    // Go though the rest of the panels - keep track of value clashes
    for (int i=1; i < mPanelsSelected.Count ; ++i) {
      
      // Get next panel
      MapPanelScript mp2 = mPanelsSelected[i];
      Vector3 Position2  = POS_U2H( mp2.gameObject.transform.localPosition );
      Vector3 Rotation2  = ROT_U2H( mp2.gameObject.transform.localEulerAngles );

      // Check for clashes in position
      if (Vector3.Distance(Position2, Position) > 0.01) isPosSame = false;
      if (Vector3.Distance(Rotation2, Rotation) > 0.01) isRotSame = false;
      if (mp2.mInverter  != inverter) isInvSame = false;
      if (mp2.mString    != str)      isStrSame = false;
    }

    // Message
    string message;
    if (mPanelsSelected.Count==1) { // if one pane return name as well
      message = "Panel name:  "+mPanelsSelected[0].mName;
    } else {
      message = String.Format("{0} panels selected", mPanelsSelected.Count);
    }
    message = message + "\nPosition: " +VectorXYZ2String(isPosSame,Position);
    message = message + "\nRotation: " +VectorRot2String(isRotSame,Rotation);
    message = message + "\nInv.Str: "  +Value2String(isInvSame,inverter) +"."+Value2String(isStrSame,str);

    return message;
  }

  public string GetSelectedObstacleStatusString() {

    //check
    MapObstacleScript mo = mObstacleSelected;
    if (mo == null) return null;

    // Position and size
    Vector3 Position = POS_U2H( mo.gameObject.transform.localPosition );
    Vector3 Size = POS_U2H( mo.mGameObject_cube.transform.localScale);

    // Message
    string message;
    message = "Obstacle name:  " + mo.mName;
    message = message + "\nPosition: " + VectorXYZ2String(true,Position);
    message = message + "\nSize: " + VectorXYZ2String(true,Size);

    return message;
  }


  public string GetSelectedPresetStatusString() {

    //check
    MapPresetScript mpr = mPresetSelected;
    if (mpr == null) return null;

    // Position and rotation
    Vector3 Position = POS_U2H( mpr.gameObject.transform.localPosition );
    Vector3 Rotation = ROT_U2H( mpr.gameObject.transform.localEulerAngles );

    // Message
    string message;
    message = "Preset name:  " + mpr.mName;
    message = message + "\nPosition: " + VectorXYZ2String(true,Position);
    message = message + "\nRotation: " + VectorRot2String(true,Rotation);

    return message;
  }


  // Used for the delete button
  public void SelectedDelete()
  {
    
    Debug.Log("TopMenuScript.SelectedDelete");

    //Remove all panels selected from the list
    if (mPanelsSelected.Count > 0) { 
      //Go through all panels and delete the selected ones
      int count = 0;
      // The loop runs backwards so that removing items does not shift the ones still to visit.
      for (int i = mPanelsSelected.Count - 1; i >= 0; i--) {
        //Find the panel
        MapPanelScript ms = mPanelsSelected[i];
        Debug.Log("TopMenuScript.SelectedDelete removing " + ms.mName );

        //Remove from selected panels list
        mPanelsSelected.Remove(ms);

        //Remove this panel from the list   & destroy game object
        mPanels.Remove(ms);
        // Destroy is deferred to the end of the frame; the object is gone from both lists at once,
        // so no later code here reaches it.
        UnityEngine.Object.Destroy(ms.gameObject);
        count++;
      }

      //Messages
      MyToast.Show(mParentMonoBehaviour, "Deleted " + count + " panels");
      mProjectSaved = false;

    } else if (mObstacleSelected != null) {

      // Delete the one selected
      mObstacles.Remove(mObstacleSelected);
      UnityEngine.Object.Destroy(mObstacleSelected.gameObject);
      // The reference is cleared after Destroy is called on its GameObject, so no later selection
      // call uses it.
      mObstacleSelected = null;

      // Project not saved
      mProjectSaved = false;

      //Messages
      MyToast.Show(mParentMonoBehaviour, "Deleted 1 obstacle");

    } else if (mPresetSelected != null) {

      // Delete the one selected
      mPresets.Remove(mPresetSelected);
      UnityEngine.Object.Destroy(mPresetSelected.gameObject);
      mPresetSelected = null;

      // Project not saved
      mProjectSaved = false;

      //Messages
      MyToast.Show(mParentMonoBehaviour, "Deleted 1 preset");
    }




    else {
      //Nothing to delete
      MyToast.Show(mParentMonoBehaviour, "Nothing selected");
    }
  }

  // Set the home base position and Z rotation (radians)
  public void SetHomeBase(float ax, float ay, float az, float aEz) 
  {

    //Set
    mGOParentHomeBase.transform.localPosition = POS_H2U( new Vector3(ax, ay, az) );
    // aEz is in radians. Example: 1.5708 rad becomes 90 degrees, and ROT_H2U puts -90 on Unity's y
    // axis.
    mGOParentHomeBase.transform.localEulerAngles = ROT_H2U( new Vector3(0,0,aEz*180f/Mathf.PI) );

    Debug.Log("Map.LoadHomeBase  position = "+ mGOParentHomeBase.transform.localPosition);
    Debug.Log("Map.LoadHomeBase  euler    = "+ mGOParentHomeBase.transform.localEulerAngles);

    // Message
    MyToast.Show(mParentMonoBehaviour, "Home base set to " + new Vector3(ax,ay,az).ToString() + "  / "+(aEz*180f/Mathf.PI).ToString() + " degrees");
    // Every call marks the project unsaved; LoadProject and ClearProject set it saved afterwards.
    mProjectSaved = false;
  }

  // Set the number of inverters and strings per inverter
  public void SetConfig(int aNumInverters, int aNumStringsPerinverter) {

    mNumInverters = aNumInverters;
    mNumStringsPerInverter = aNumStringsPerinverter;

    // The values are not checked; ClearProject passes 0, 0.
    mProjectSaved = false;
  }

  // Set drone pose
  public void SetDronePose(float ax, float ay, float az, float af0, float af1, float af2)
  {

    // Check if GO is active, if not make it active
    if (!mGOParentDrone.activeSelf) mGOParentDrone.SetActive(true);

    // Set position
    mGOParentDrone.transform.localPosition = POS_H2U(new Vector3(ax, ay, az));

    // Set eulers
    mGOParentDrone.transform.eulerAngles = Mathf.Rad2Deg * ROT_H2U(new Vector3(af0, af1, af2));
  }
  

}
