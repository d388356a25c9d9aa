/*
 * Each frame, unless a modal dialog is open, turns keyboard shortcuts and left clicks in the map
 * view into selection and edit actions on the top menu. F frames the current selection from above,
 * while E/Return and D/Delete/Backspace send a menu item id chosen by what is selected, checked in
 * the order panels, then obstacle, then preset. A left click raycasts into the scene and picks
 * what to select from the name prefix of the hit object. Selection state is read from
 * Data.mApp.mMap but never written here; every change goes through mTopMenu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainCanvasScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.Log("MainCanvasScript.Start");

    }

    // Update is called once per frame
    void Update()
    {
        // Check mCurrentModalDialog
        if (Data.mApp.mCurrentModalDialog != null)
            return;

        // Places the camera 10 units above the chosen point and looks straight down. With nothing
        // selected, v_avg stays at the origin, so the camera goes to (0, 10, 0).
        if (Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log("MainCanvasScript.Update GetKeyDown F");

            Vector3
                v_avg = new Vector3();
            // Panels use the mean of their world positions. For example, two panels at (0,0,0) and
            // (4,0,2) sum to (4,0,2), which divided by 2 gives (2,0,1), so the camera ends at
            // (2,10,1).
            if (Data.mApp.mMap.mPanelsSelected.Count > 0)
            {
                // Get average mid-point of panels
                for (int i = 0; i < Data.mApp.mMap.mPanelsSelected.Count; i++)
                    v_avg += Data.mApp.mMap.mPanelsSelected[i].transform.position;
                v_avg.x = v_avg.x / Data.mApp.mMap.mPanelsSelected.Count;
                v_avg.y = v_avg.y / Data.mApp.mMap.mPanelsSelected.Count;
                v_avg.z = v_avg.z / Data.mApp.mMap.mPanelsSelected.Count;
            }
            else if (Data.mApp.mMap.mObstacleSelected != null)
            {
                // Get mid-point of obstacle
                v_avg = Data.mApp.mMap.mObstacleSelected.gameObject.transform.localPosition;
            }
            else if (Data.mApp.mMap.mPresetSelected != null)
            {
                // Get mid-point of preset
                v_avg = Data.mApp.mMap.mPresetSelected.gameObject.transform.localPosition;
            }

            // Use that
            Camera.main.transform.position =
                new Vector3(v_avg.x, v_avg.y + 10, v_avg.z);
            // Pitch 90 about X turns the camera's forward axis to point down the world -Y axis.
            Camera.main.transform.eulerAngles = new Vector3(90, 0, 0);
        }


        // Check for edit key e/enter
        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return))
        {
            // Same priority as the F key: a panel selection wins over an obstacle, which wins over
            // a preset.
            if (Data.mApp.mMap.mPanelsSelected.Count > 0)
            {
                Data.mApp.mTopMenu.on_miClick("wiring_edit");
            }
            else if (Data.mApp.mMap.mObstacleSelected != null)
            {
                Data.mApp.mTopMenu.on_miClick("obstacles_edit");
            }
            else if (Data.mApp.mMap.mPresetSelected != null)
            {
                Data.mApp.mTopMenu.on_miClick("presets_edit");
            }
            else
            {
                MyToast.Show(Data.mApp, "Nothing selected");
            }
        }
        // Check for delete key d/delete/backspace
        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace))
        {
            // There is no panel branch here, so with only panels selected the toast reports
            // nothing to delete.
            if (Data.mApp.mMap.mObstacleSelected != null)
            {
                Data.mApp.mTopMenu.on_miClick("obstacles_delete");
            }
            else if (Data.mApp.mMap.mPresetSelected != null)
            {
                Data.mApp.mTopMenu.on_miClick("presets_delete");
            }
            else
            {
                MyToast.Show(Data.mApp, "Nothing to delete");
            }
        }

        // Returning when the pointer is over a UI element keeps a button click from also clearing
        // or changing the selection.
        if (Input.GetMouseButtonDown(0))
        {
            // Check if mouse over button somehow
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            Debug.Log("MainCanvasScript.GetMouseButtonDown 0");

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // A ray that hits nothing leaves the selection unchanged; only a hit on an
            // unrecognised object clears it.
            if (Physics.Raycast(ray, out hit))
            {
                // Check if object clicked
                GameObject hitObject = hit.transform.gameObject;

                if (hitObject == null)
                {
                    // Nothing selected
                    Data.mApp.mTopMenu.SelectNothing();
                    return;
                }

                // If mouse over a panel
                if (hitObject.name.StartsWith("panel_"))
                {
                    // Found a new panel
                    MapPanelScript newPanel = hitObject.transform.parent.gameObject.GetComponent<MapPanelScript>();

                    // Render selected panel
                    Data.mApp.mTopMenu.SelectPanel(
                        newPanel,
                        (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand)),
                        (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)));

                    return; // stop checking obstacles, not possible to click those
                }

                // If mouse over an obstacle
                if (hitObject.name.StartsWith("obstacle_"))
                {
                    // Found a new obstacle
                    MapObstacleScript newObstacle = hitObject.transform.parent.gameObject.GetComponent<MapObstacleScript>();

                    // Render selected obstacle
                    Data.mApp.mTopMenu.SelectObstacle(newObstacle);

                    return;
                }

                // If mouse over a preset
                if (hitObject.name.StartsWith("preset_"))
                {
                    // Found a new preset
                    MapPresetScript newPreset = hitObject.transform.parent.gameObject.GetComponent<MapPresetScript>();

                    // Render selected preset
                    Data.mApp.mTopMenu.SelectPreset(newPreset);

                    return;
                }

                // Unselect everything
                Data.mApp.mTopMenu.SelectNothing();
            }
        }

    }
}
