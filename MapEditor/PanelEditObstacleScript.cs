/*
 * Opens a modal editor for the selected obstacle and writes the edits back. EditSelected checks
 * that an obstacle is selected and that no other modal is open, then creates the prefab under the
 * main canvas and claims the shared modal slot. On a later frame Start binds the buttons and
 * fields by name, and LoadValues fills them from the obstacle in map axes and the invariant
 * culture. OK, by button or Return, parses and applies the values, marks the project unsaved and
 * refreshes the obstacle tree. Cancel or Escape only closes; both paths free the slot, hide the
 * dialog and destroy it two seconds later.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Dialog for the selected obstacle's name, position and size.
/// </summary>
public class PanelEditObstacleScript : MonoBehaviour
{
    private InputField InputField_Name;
    private InputField InputField_X;
    private InputField InputField_Y;
    private InputField InputField_Z;
    private InputField InputField_SizeX;
    private InputField InputField_SizeY;
    private InputField InputField_SizeZ;

    /// <summary>
    /// Takes no parent argument and always attaches the dialog to the main canvas.
    /// </summary>
    public static void EditSelected()
    {
        Debug.Log("PanelEditObstacleScript.EditObstacle");

        // Without a selected obstacle there is nothing to edit, so no dialog opens.
        if (Data.mApp.mMap.mObstacleSelected == null)
        {
            return;
        }
        if (Data.mApp.mCurrentModalDialog != null)
        {
            //already showing a modal dialog
            return;
        }

        // While the slot holds this instance, every other dialog's ShowDialog or EditSelected
        // returns early, until OK or Cancel sets it back to null.
        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelEditObstacle/PanelEditObstacle")) as GameObject;

        Data.mApp.mCurrentModalDialog.transform.SetParent(Data.mApp.mMainCanvas.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
        Debug.Log("PanelEditObstacleScript.Start");

        Button buttonOK = GameObject.Find("Button_OK").GetComponent<Button>();
        Button buttonCancel = GameObject.Find("Button_Cancel").GetComponent<Button>();

        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);

        InputField_Name = GameObject.Find("InputField_Name").GetComponent<InputField>();
        InputField_X = GameObject.Find("InputField_X").GetComponent<InputField>();
        InputField_Y = GameObject.Find("InputField_Y").GetComponent<InputField>();
        InputField_Z = GameObject.Find("InputField_Z").GetComponent<InputField>();
        InputField_SizeX = GameObject.Find("InputField_SizeX").GetComponent<InputField>();
        InputField_SizeY = GameObject.Find("InputField_SizeY").GetComponent<InputField>();
        InputField_SizeZ = GameObject.Find("InputField_SizeZ").GetComponent<InputField>();

        // Called last because it needs every field bound above; it assumes the obstacle checked in
        // EditSelected is still selected.
        LoadValues();
    }

    // Update is called once per frame
    void Update()
    {
        // Each handler deactivates the object, which stops Update, so one key press closes the
        // dialog only once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelEditObstacleScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("PanelEditObstacleScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    void LoadValues()
    {
        Debug.Log("PanelEditObstacleScript.LoadValues Inverter");
        // SetTextWithoutNotify fills the field without firing its change listeners.
        InputField_Name.SetTextWithoutNotify(Data.mApp.mMap.mObstacleSelected.mName);

        // The position comes from the obstacle's own local transform, while the size comes from
        // its cube child.
        Vector3 posHCS = Map.POS_U2H(Data.mApp.mMap.mObstacleSelected.gameObject.transform.localPosition);
        // The cube's scale goes through the same axis conversion as positions, so sizes line up
        // with the X, Y and Z fields.
        Vector3 scaleHCS = Map.POS_U2H(Data.mApp.mMap.mObstacleSelected.mGameObject_cube.transform.localScale);

        InputField_X.SetTextWithoutNotify(posHCS[0].ToString(CultureInfo.InvariantCulture));
        InputField_Y.SetTextWithoutNotify(posHCS[1].ToString(CultureInfo.InvariantCulture));
        InputField_Z.SetTextWithoutNotify(posHCS[2].ToString(CultureInfo.InvariantCulture));
        InputField_SizeX.SetTextWithoutNotify(scaleHCS[0].ToString(CultureInfo.InvariantCulture));
        InputField_SizeY.SetTextWithoutNotify(scaleHCS[1].ToString(CultureInfo.InvariantCulture));
        InputField_SizeZ.SetTextWithoutNotify(scaleHCS[2].ToString(CultureInfo.InvariantCulture));
    }

    void onButtonOKClick()
    {
        Debug.Log("PanelEditObstacleScript.onButtonOKClick");
        // All six values are parsed before anything is assigned, so a bad entry throws before the
        // obstacle changes.
        float lx = float.Parse(InputField_X.text, CultureInfo.InvariantCulture.NumberFormat);
        float ly = float.Parse(InputField_Y.text, CultureInfo.InvariantCulture.NumberFormat);
        float lz = float.Parse(InputField_Z.text, CultureInfo.InvariantCulture.NumberFormat);
        float lsx = float.Parse(InputField_SizeX.text, CultureInfo.InvariantCulture.NumberFormat);
        float lsy = float.Parse(InputField_SizeY.text, CultureInfo.InvariantCulture.NumberFormat);
        float lsz = float.Parse(InputField_SizeZ.text, CultureInfo.InvariantCulture.NumberFormat);

        // The name is taken as typed, with no check for empty text, and only after all six parses
        // succeed.
        Data.mApp.mMap.mObstacleSelected.mName = InputField_Name.text;
        // Values go to setParams in the map axes shown by LoadValues; nothing checks that sizes
        // are positive or non-zero.
        Data.mApp.mMap.mObstacleSelected.setParams(lx, ly, lz, lsx, lsy, lsz);

        // Set even when no value changed.
        Data.mApp.mMap.mProjectSaved = false;

        // The obstacle tree is rebuilt so a renamed obstacle shows its new name.
        Data.mApp.mToolbarObstacles.pupulateTreeview();

        // Freed only after the update, so a parse exception leaves the dialog open and the slot
        // held.
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }

    void onButtonCancelClick()
    {
        Debug.Log("PanelEditObstacleScript.onButtonCancelClick");
        // Nothing is written back, so the obstacle keeps its values.
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
