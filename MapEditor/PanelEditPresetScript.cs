/*
 * Opens a modal editor for the selected preset's name, position and rotation, and writes the edits
 * back. EditSelected refuses to open without a selection or while another modal holds the shared
 * slot; otherwise it creates the prefab under the main canvas and claims the slot. Start binds the
 * buttons and seven fields by name and then calls LoadValues, which shows the preset's position
 * and rotation in map axes in the invariant culture. OK, by button or Return, parses the fields,
 * converts the angles and passes everything to setParams, then marks the project unsaved. Cancel
 * or Escape only closes, and both paths free the slot before the delayed Destroy.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Dialog for the selected preset's name, position and rotation.
/// </summary>
public class PanelEditPresetScript : MonoBehaviour
{
    private InputField InputField_Name;
    private InputField InputField_X;
    private InputField InputField_Y;
    private InputField InputField_Z;
    private InputField InputField_rX;
    private InputField InputField_rY;
    private InputField InputField_rZ;

    /// <summary>
    /// Like the obstacle dialog, this always parents to the main canvas instead of taking a parent.
    /// </summary>
    public static void EditSelected()
    {
        Debug.Log("PanelEditPresetScript.EditSelected");

        // Without a selected preset there is nothing to edit, so no dialog opens.
        if (Data.mApp.mMap.mPresetSelected == null)
        {
            return;
        }
        if (Data.mApp.mCurrentModalDialog != null)
        {
            //already showing a modal dialog
            return;
        }

        // Holding the slot blocks every other dialog from opening until this one sets it back to
        // null.
        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelEditPreset/PanelEditPreset")) as GameObject;

        Data.mApp.mCurrentModalDialog.transform.SetParent(Data.mApp.mMainCanvas.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
        Debug.Log("PanelEditPresetScript.Start");

        Button buttonOK = GameObject.Find("Button_OK").GetComponent<Button>();
        Button buttonCancel = GameObject.Find("Button_Cancel").GetComponent<Button>();

        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);

        InputField_Name = GameObject.Find("InputField_Name").GetComponent<InputField>();
        InputField_X = GameObject.Find("InputField_X").GetComponent<InputField>();
        InputField_Y = GameObject.Find("InputField_Y").GetComponent<InputField>();
        InputField_Z = GameObject.Find("InputField_Z").GetComponent<InputField>();
        InputField_rX = GameObject.Find("InputField_rX").GetComponent<InputField>();
        InputField_rY = GameObject.Find("InputField_rY").GetComponent<InputField>();
        InputField_rZ = GameObject.Find("InputField_rZ").GetComponent<InputField>();

        // Runs after all fields are bound and reads the preset that EditSelected found selected.
        LoadValues();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is checked first, so pressing both keys in one frame cancels.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelEditPresetScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("PanelEditPresetScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    void LoadValues()
    {
        Debug.Log("PanelEditPresetScript.LoadValues Inverter");
        // Filling without notify keeps the field's change listeners from firing during setup.
        InputField_Name.SetTextWithoutNotify(Data.mApp.mMap.mPresetSelected.mName);

        // The position is read from the preset's local transform, so it is relative to the
        // preset's parent.
        Vector3 posHCS = Map.POS_U2H(Data.mApp.mMap.mPresetSelected.gameObject.transform.localPosition);
        // Rotations are shown in degrees in map axes and converted back to radians on OK.
        Vector3 rotHCS = Map.ROT_U2H(Data.mApp.mMap.mPresetSelected.gameObject.transform.localEulerAngles);

        InputField_X.SetTextWithoutNotify(posHCS[0].ToString(CultureInfo.InvariantCulture));
        InputField_Y.SetTextWithoutNotify(posHCS[1].ToString(CultureInfo.InvariantCulture));
        InputField_Z.SetTextWithoutNotify(posHCS[2].ToString(CultureInfo.InvariantCulture));
        // The rotation fields show ROT_U2H's result in the same X, Y, Z order that OK reads them
        // back.
        InputField_rX.SetTextWithoutNotify(rotHCS[0].ToString(CultureInfo.InvariantCulture));
        InputField_rY.SetTextWithoutNotify(rotHCS[1].ToString(CultureInfo.InvariantCulture));
        InputField_rZ.SetTextWithoutNotify(rotHCS[2].ToString(CultureInfo.InvariantCulture));
    }

    void onButtonOKClick()
    {
        Debug.Log("PanelEditPresetScript.onButtonOKClick");
        // All six values are parsed before assignment, so a bad entry throws before the preset
        // changes.
        float lx = float.Parse(InputField_X.text, CultureInfo.InvariantCulture.NumberFormat);
        float ly = float.Parse(InputField_Y.text, CultureInfo.InvariantCulture.NumberFormat);
        float lz = float.Parse(InputField_Z.text, CultureInfo.InvariantCulture.NumberFormat);
        float lrx = float.Parse(InputField_rX.text, CultureInfo.InvariantCulture.NumberFormat);
        float lry = float.Parse(InputField_rY.text, CultureInfo.InvariantCulture.NumberFormat);
        float lrz = float.Parse(InputField_rZ.text, CultureInfo.InvariantCulture.NumberFormat);

        // The name is assigned as typed, with no empty check, only after every number has parsed.
        Data.mApp.mMap.mPresetSelected.mName = InputField_Name.text;
        // Each angle is converted from degrees to radians, e.g. 180 becomes about 3.1416.
        Data.mApp.mMap.mPresetSelected.setParams(lx, ly, lz, 
            lrx * Mathf.PI / 180.0f, 
            lry * Mathf.PI / 180.0f, 
            lrz * Mathf.PI / 180.0f);

        // Set even if nothing changed; unlike the obstacle dialog, no tree view is refreshed here.
        Data.mApp.mMap.mProjectSaved = false;

        // Freed after setParams, so a parse exception leaves the dialog open and the slot held.
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }

    void onButtonCancelClick()
    {
        Debug.Log("PanelEditPresetScript.onButtonCancelClick");
        // The preset is left untouched.
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
