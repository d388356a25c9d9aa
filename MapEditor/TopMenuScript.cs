/*
 * Drives the top menu from child object names: Button_mm children open their matching Panel_mm
 * drop-down, Button_mi children are menu items, and Panel_mm children are the drop-down panels.
 * Start wires every button, activates panels so path lookups succeed, caches check marks and item
 * buttons, syncs the scene's view objects to the marks, then hides all panels. Item clicks are
 * routed by name suffix to project load, reload, save and exit, view toggles, edit dialogs and
 * obstacle or preset changes. The Select methods forward to Map and then call ArrangeSelected,
 * which refreshes item enablement, both toolbars and the info text.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using SimpleFileBrowser;
using System.Collections;
using System;

public class TopMenuScript : MonoBehaviour
{
    private Transform[] mAllChildren;
    private GameObject mi_view_axes_check, mi_view_info_check, mi_view_ground_check, mi_view_toolbarnav_check, mi_view_toolbarwiring_check, mi_view_toolbarobstacles_check;
    private Button Button_mi_wiring_edit, Button_mi_obstacles_edit, Button_mi_obstacles_delete, Button_mi_presets_edit, Button_mi_presets_delete;

    void Start()
    {
        Debug.Log("TopMenuScript.Start");

        // Passing true includes inactive children, so buttons inside closed panels are wired too.
        mAllChildren = GetComponentsInChildren<Transform>(true);
        foreach (Transform child in mAllChildren)
        {
            if (child.name.StartsWith("Button_mm"))
            {
                // this is a menu button
                child.GetComponent<Button>().onClick.AddListener(() => { on_mmClick(child.name); });
            }

            if (child.name.StartsWith("Button_mi"))
            {
                // this is a menu item
                child.GetComponent<Button>().onClick.AddListener(() => { on_miClick(child.name); });
            }

            if (child.name.StartsWith("Panel_mm"))
            {
                // make sure all menu panels are active at the scene stats
                // this must be done because find on a non acrive Gameobject will fail
                child.gameObject.SetActive(true);
            }
        }

        // GameObject Find seems to be restricted to root Gameobjects only, se we use paths in main scene
        mi_view_axes_check = GameObject.Find("Button_mi_view_axes/Text_check");
        mi_view_ground_check = GameObject.Find("Button_mi_view_ground/Text_check");
        mi_view_info_check = GameObject.Find("Button_mi_view_info/Text_check");
        mi_view_toolbarnav_check = GameObject.Find("Button_mi_view_toolbarnav/Text_check");
        mi_view_toolbarwiring_check = GameObject.Find("Button_mi_view_toolbarwiring/Text_check");
        mi_view_toolbarobstacles_check = GameObject.Find("Button_mi_view_toolbarobstacles/Text_check");

        // fine obstacle on/off button references
        Button_mi_obstacles_edit = GameObject.Find("Button_mi_obstacles_edit").GetComponent<Button>();
        Button_mi_obstacles_delete = GameObject.Find("Button_mi_obstacles_delete").GetComponent<Button>();

        // find presets on/off button references
        Button_mi_presets_edit = GameObject.Find("Button_mi_presets_edit").GetComponent<Button>();
        Button_mi_presets_delete = GameObject.Find("Button_mi_presets_delete").GetComponent<Button>();

        // find wiring on/off button references
        Button_mi_wiring_edit = GameObject.Find("Button_mi_wiring_edit").GetComponent<Button>();

        // disable buttons in menu if not applicable
        Button_mi_obstacles_edit.interactable = false;
        Button_mi_obstacles_delete.interactable = false;

        Button_mi_presets_edit.interactable = false;
        Button_mi_presets_delete.interactable = false;

        Button_mi_wiring_edit.interactable = false;


        // set initial checkmarks videvility
        mi_view_axes_check.SetActive(true);
        mi_view_ground_check.SetActive(true);
        mi_view_info_check.SetActive(true);
        mi_view_toolbarnav_check.SetActive(true);
        mi_view_toolbarwiring_check.SetActive(true);
        mi_view_toolbarobstacles_check.SetActive(true);

        // update view/checkmarks in scene
        Data.mApp.mMap.mGOParentAxes.SetActive(mi_view_axes_check.activeSelf);
        Data.mApp.mMap.mGOParentGround.SetActive(mi_view_ground_check.activeSelf);
        Data.mApp.mTextInfo.gameObject.SetActive(mi_view_info_check.activeSelf);
        Data.mApp.mToolbarNav.gameObject.SetActive(mi_view_toolbarnav_check.activeSelf);
        Data.mApp.mToolbarWiring.gameObject.SetActive(mi_view_toolbarwiring_check.activeSelf);
        Data.mApp.mToolbarObstacles.gameObject.SetActive(mi_view_toolbarobstacles_check.activeSelf);

        // The argument matches no panel name, so every panel is hidden.
        CloseAll("no exceptions");
    }

    void Update()
    {
        if (Data.mApp.mCurrentModalDialog != null) // if modal dialog is open just return
            return;

        // check for mouse down outside menu area, and close menu
        if (Input.GetMouseButtonDown(0) ||Input.GetMouseButtonDown(1)||Input.GetMouseButtonDown(2))
        {
            Debug.Log("TopMenuScript.Update MouseDown");
            foreach (Transform child in mAllChildren)
            {
                if (child.name.StartsWith("Panel_mm") && child.gameObject.activeSelf && RectTransformUtility.RectangleContainsScreenPoint(child.GetComponent<RectTransform>(), Input.mousePosition)==false)
                {
                    Debug.Log("TopMenuScript.Update MouseDown outside " + child.name);
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each Panel_mm child is shown only if its name equals aException exactly; any other string
    /// hides every panel.
    /// </summary>
    void CloseAll(string aException)
    {
        Debug.Log("TopMenuScript.CloseAll Exception: " + aException);
        // hide all menu panels
        foreach (Transform child in mAllChildren)
        {
            if(child.name.StartsWith("Panel_mm"))
            {
                /* active / deactive child panel */
                child.gameObject.SetActive(child.name.Equals(aException));
            }
        }

    }

    public void on_mmClick(string aWhat)
    {
        Debug.Log("TopMenuScript.on_mmClick aWhat=" + aWhat);
        if (Data.mApp.mCurrentModalDialog != null) // if modal dialog is open just return
            return;

        // toggle menu panel visibility
        CloseAll(aWhat.Replace("Button", "Panel"));
    }

    public void on_miClick(string aWhat)
    {
        Debug.Log("TopMenuScript.on_miClick aWhat=" + aWhat);
        if (Data.mApp.mCurrentModalDialog != null) // if modal dialog is open just return
            return;

        // Items are matched by name suffix and the first matching branch runs; a name matching
        // none still reaches CloseAll at the end.
        if (aWhat.EndsWith("file_open"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_file_open");

            // Only .csv and .txt files are listed, with .csv preselected, although the dialog
            // below picks folders.
            FileBrowser.SetFilters(true, new FileBrowser.Filter("Hyperion map files", new string[] {".csv",".txt"}));
            FileBrowser.SetDefaultFilter( ".csv");
            Debug.Log("AddQuickLink result:" + FileBrowser.AddQuickLink("Projects", "/Users/jdoe/Documents/projects/hyperion_desktop/projects/", null));

            // The dialog runs in a coroutine, so this click returns at once and the project loads
            // only when the dialog completes.
            StartCoroutine(ShowLoadDialogCoroutine());
        } 
        else if (aWhat.EndsWith("file_reload"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_file_reload");

            // Reloads from the current project folder, then rebuilds both tree views so they list
            // the reloaded items.
            Data.mApp.mMap.LoadProject(Data.mApp.mMap.mProjectFolder);
            Data.mApp.mToolbarObstacles.pupulateTreeview();
            Data.mApp.mToolbarWiring.pupulateTreeview();
        }
        else if (aWhat.EndsWith("file_save"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_file_save");
            Data.mApp.mMap.SaveProject();
        } else if (aWhat.EndsWith("file_exit"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_file_exit");

            // ShowDialog returns without waiting for an answer, so its callbacks quit: OK saves
            // first, Cancel does not. Application.Quit has no effect in the editor.
            if (Data.mApp.mMap.mProjectSaved == false)
            {
                PanelConfirmScript.ShowDialog(Data.mApp.mMainCanvas.gameObject, "Unsaved changes", "Save project before exiting?", () => { Data.mApp.mMap.SaveProject(); Application.Quit(); }, Application.Quit);
            }
            else
            {
                Application.Quit();
            }
        }
        else if (aWhat.EndsWith("view_axes"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_view_axes");
            // Each view item flips its check mark and then copies the mark's state to the scene
            // object, so mark and view never disagree; the toast reports the new state.
            mi_view_axes_check.SetActive(!mi_view_axes_check.activeSelf);
            Data.mApp.mMap.mGOParentAxes.SetActive(mi_view_axes_check.activeSelf);
            MyToast.Show(Data.mApp, "Coordinate system visible: " + mi_view_axes_check.activeSelf);
        }
        else if (aWhat.EndsWith("view_ground"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_view_ground");
            mi_view_ground_check.SetActive(!mi_view_ground_check.activeSelf);
            Data.mApp.mMap.mGOParentGround.SetActive(mi_view_ground_check.activeSelf);
            MyToast.Show(Data.mApp, "Ground visible: " + mi_view_ground_check.activeSelf);
        }
        else if (aWhat.EndsWith("view_info"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_view_info");
            mi_view_info_check.SetActive(!mi_view_info_check.activeSelf);
            Data.mApp.mTextInfo.gameObject.SetActive(mi_view_info_check.activeSelf);
            MyToast.Show(Data.mApp, "Selection info visible: " + mi_view_info_check.activeSelf);
        }
        else if (aWhat.EndsWith("view_toolbarnav"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_view_toolbarnav");
            mi_view_toolbarnav_check.SetActive(!mi_view_toolbarnav_check.activeSelf);
            Data.mApp.mToolbarNav.gameObject.SetActive(mi_view_toolbarnav_check.activeSelf);
            MyToast.Show(Data.mApp, "Navigation toolbar visible: " + mi_view_toolbarnav_check.activeSelf);
        }
        else if (aWhat.EndsWith("view_toolbarwiring"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_view_toolbarwiring");
            mi_view_toolbarwiring_check.SetActive(!mi_view_toolbarwiring_check.activeSelf);
            Data.mApp.mToolbarWiring.gameObject.SetActive(mi_view_toolbarwiring_check.activeSelf);
            MyToast.Show(Data.mApp, "Wiring toolbar visible: " + mi_view_toolbarwiring_check.activeSelf);
        }
        else if (aWhat.EndsWith("view_toolbarobstacles"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_view_toolbarobstacles");
            mi_view_toolbarobstacles_check.SetActive(!mi_view_toolbarobstacles_check.activeSelf);
            Data.mApp.mToolbarObstacles.gameObject.SetActive(mi_view_toolbarobstacles_check.activeSelf);
            MyToast.Show(Data.mApp, "Obstacles toolbar visible: " + mi_view_toolbarobstacles_check.activeSelf);
        }
        else if (aWhat.EndsWith("project_homebase"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_project_homebase");
            PanelEditHomeBaseScript.ShowDialog(Data.mApp.mMainCanvas.gameObject);
        }
        else if (aWhat.EndsWith("wiring_editfile"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_wiring_editfile");
            // The file path is the current project folder combined with the wiring file name; the
            // other edit-file items follow the same pattern.
            PanelEditTextFileScript.ShowDialog(Data.mApp.mMainCanvas.gameObject, Path.Combine(Data.mApp.mMap.mProjectFolder, Map.FILENAME_WIRING));
        }
        else if (aWhat.EndsWith("wiring_edit"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_wiring_edit");
            PanelEditPanelScript.EditSelected();
        }
        else if (aWhat.EndsWith("wiring_config"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_wiring_config");
            PanelEditElectricScript.ShowDialog(Data.mApp.mMainCanvas.gameObject);
        }
        else if (aWhat.EndsWith("obstacles_editfile"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_obstacles_editfile");
            PanelEditTextFileScript.ShowDialog(Data.mApp.mMainCanvas.gameObject, Path.Combine(Data.mApp.mMap.mProjectFolder, Map.FILENAME_OBSTACLES));
        }
        else if (aWhat.EndsWith("obstacles_add"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_obstacles_add");
            // A new obstacle is created at (0, 0, 0.5) with unit size, added to the map's list and
            // tree view, and selected before EditSelected is called without arguments.
            MapObstacleScript ms = MapObstacleScript.InstatiateMapObstacle(Data.mApp.mMap.mGOParentObstacles, Data.mApp.mMap, "New obstacle", new Vector3(0, 0, 0.5f), new Vector3(1, 1, 1));
            Data.mApp.mMap.mObstacles.Add(ms);
            Data.mApp.mToolbarObstacles.pupulateTreeview();
            SelectObstacle(ms);
            PanelEditObstacleScript.EditSelected();
        }
        else if (aWhat.EndsWith("obstacles_edit"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_obstacles_edit");
            PanelEditObstacleScript.EditSelected();
        }
        else if (aWhat.EndsWith("obstacles_delete"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_obstacles_delete");
            // doDelete runs only on confirmation; null is passed for the cancel action.
            PanelConfirmScript.ShowDialog(Data.mApp.mMainCanvas.gameObject, "Confirmation", "Delete selected obstacle?", doDelete, null);
        }
        else if (aWhat.EndsWith("presets_editfile"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_presets_editfile");
            PanelEditTextFileScript.ShowDialog(Data.mApp.mMainCanvas.gameObject, Path.Combine(Data.mApp.mMap.mProjectFolder, Map.FILENAME_PRESETS));
        }
        else if (aWhat.EndsWith("presets_add"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_presets_add");
            // Unlike obstacles, adding a preset does not rebuild any tree view.
            MapPresetScript mp = MapPresetScript.InstatiateMapPreset(Data.mApp.mMap.mGOParentPresets, Data.mApp.mMap, "New preset", new Vector3(0, 0, 0), new Vector3(0, 0, 0));
            Data.mApp.mMap.mPresets.Add(mp);
            SelectPreset(mp);

            PanelEditPresetScript.EditSelected();
        }
        else if (aWhat.EndsWith("presets_edit"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_presets_edit");
            PanelEditPresetScript.EditSelected();
        }
        else if (aWhat.EndsWith("presets_delete"))
        {
            Debug.Log("TopMenuScript.on_miClick mi_presets_delete");
            // Uses the same doDelete as obstacles, which deletes whatever Map currently has
            // selected.
            PanelConfirmScript.ShowDialog(Data.mApp.mMainCanvas.gameObject, "Confirmation", "Delete selected preset?", doDelete, null);
        }

        // Reached after every item branch, including file open, so panels close while the file
        // dialog is still showing; the modal early return skips it.
        CloseAll("no exceptions");
    }

    public void doDelete()
    {
        // Only the obstacles tree is rebuilt after deletion; the wiring tree is left as it was.
        Data.mApp.mMap.SelectedDelete();
        Data.mApp.mToolbarObstacles.pupulateTreeview();
    }

    IEnumerator ShowLoadDialogCoroutine()
    {
        // Folder pick mode with multiple selection off, so on success Result holds the single
        // chosen folder read below.
        yield return FileBrowser.WaitForLoadDialog(FileBrowser.PickMode.Folders, false, null, null, "Select project folder", "Load");
        Debug.Log(FileBrowser.Success);
        if (FileBrowser.Success)
        {
            Data.mApp.mMap.LoadProject(FileBrowser.Result[0]);
            Data.mApp.mToolbarObstacles.pupulateTreeview();
            Data.mApp.mToolbarWiring.pupulateTreeview();
        }

    }

    /// <summary>
    /// Central refresh after any selection change: item enablement, both toolbars and the info text
    /// are all derived from Map's current selection.
    /// </summary>
    public void ArrangeSelected()
    {
        // refresh buttons to reflect obstacle, preset or panel is selected or not
        Button_mi_obstacles_edit.interactable = Data.mApp.mMap.mObstacleSelected != null;
        Button_mi_obstacles_delete.interactable = Data.mApp.mMap.mObstacleSelected != null;

        Button_mi_presets_edit.interactable = Data.mApp.mMap.mPresetSelected != null;
        Button_mi_presets_delete.interactable = Data.mApp.mMap.mPresetSelected != null;

        // Panel editing needs at least one selected panel; obstacles and presets need a single
        // selected object.
        Button_mi_wiring_edit.interactable = Data.mApp.mMap.mPanelsSelected.Count > 0;

        Data.mApp.mToolbarObstacles.ArrangeSelected();
        Data.mApp.mToolbarWiring.ArrangeSelected();

        Data.mApp.mTextInfo.text = Data.mApp.mMap.GetSelectedStatusString();
    }


    public void SelectNothing()
    { 
        Debug.Log("TopMenuScript.SelectNothing");
        Data.mApp.mMap.SelectClear();
        ArrangeSelected();
    }

    public void SelectPanel(MapPanelScript aWhat, bool aControl, bool aShift)
    {
        // Ctrl takes precedence over Shift; with neither held the plain Select is used. A null
        // panel returns before any refresh.
        Debug.Log("TopMenuScript.SelectPanel ctrl:"+aControl+"shift:"+aShift);
        if (aWhat == null) { return; }
        if (aControl)
        {
            Data.mApp.mMap.SelectControl(aWhat);
        } else if (aShift)
        {
            Data.mApp.mMap.SelectShift(aWhat);
        } else
        {
            Data.mApp.mMap.Select(aWhat);
        }
        ArrangeSelected();

    }

    public void SelectObstacle(MapObstacleScript aWhat)
    {
        Debug.Log("TopMenuScript.SelectObstacle");
        if (aWhat == null) { return; }
        Data.mApp.mMap.Select(aWhat);
        ArrangeSelected();
    }

    public void SelectPreset(MapPresetScript aWhat)
    {
        Debug.Log("TopMenuScript.SelectPreset");
        if (aWhat == null) { return; }
        Data.mApp.mMap.Select(aWhat);
        ArrangeSelected();
    }

    public void SelectInverter(int aInverter)
    {
        Debug.Log("TopMenuScript.SelectInverter " + aInverter);
        // Inverter and string numbers are passed straight to Map without range checks here.
        Data.mApp.mMap.SelectInverter(aInverter);
        ArrangeSelected();
    }

    public void SelectString(int aInverter, int aString)
    {
        Debug.Log("TopMenuScript.SelectString " + aInverter + "." + aString);

        Data.mApp.mMap.SelectString(aInverter, aString);
        ArrangeSelected();

    }
}
