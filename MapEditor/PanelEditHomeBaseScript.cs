/*
 * Edits the home base's position and its rotation about the third axis through a modal panel.
 * ShowDialog claims the shared modal slot. Start binds the buttons and four input fields, and then
 * LoadValues reads the home base transform, converts it with Map.POS_U2H and Map.ROT_U2H and
 * writes the numbers into the fields. OK parses them back and hands them to Map.SetHomeBase, and
 * Cancel or Escape closes without touching the map.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelEditHomeBaseScript : MonoBehaviour
{
    private InputField InputField_X;
    private InputField InputField_Y;
    private InputField InputField_Z;
    private InputField InputField_EZ;

    public static void ShowDialog(GameObject aParent)
    {
        Debug.Log("PanelEditHomeBaseScript.ShowDialog");

        if (Data.mApp.mCurrentModalDialog != null)
        {
            //already showing a modal dialog
            return;
        }

        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelEditHomeBase/PanelEditHomeBase")) as GameObject;

        Data.mApp.mCurrentModalDialog.transform.SetParent(aParent.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
        Debug.Log("PanelEditHomeBaseScript.Start");

        Button buttonOK = GameObject.Find("Button_OK").GetComponent<Button>();
        Button buttonCancel = GameObject.Find("Button_Cancel").GetComponent<Button>();

        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);

        InputField_X = GameObject.Find("InputField_X").GetComponent<InputField>();
        InputField_Y = GameObject.Find("InputField_Y").GetComponent<InputField>();
        InputField_Z = GameObject.Find("InputField_Z").GetComponent<InputField>();
        // The field kept as InputField_EZ is found under the object name InputField_Ez.
        InputField_EZ = GameObject.Find("InputField_Ez").GetComponent<InputField>();

        LoadValues();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelEditHomeBaseScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("PanelEditHomeBaseScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    void LoadValues()
    {
        Debug.Log("PanelEditHomeBaseScript.LoadValues Inverter");

        // Local, not world, coordinates are read, so the values are relative to the home base's
        // parent.
        Vector3 pos = Map.POS_U2H(Data.mApp.mMap.mGOParentHomeBase.transform.localPosition);
        Vector3 rot = Map.ROT_U2H(Data.mApp.mMap.mGOParentHomeBase.transform.localEulerAngles);
        // Only the third component of the converted rotation is shown; the other two are not
        // edited here.
        float rz = rot[2];

        // Shown in the invariant culture, the one that OK parses with.
        InputField_X.SetTextWithoutNotify(pos[0].ToString(CultureInfo.InvariantCulture));
        InputField_Y.SetTextWithoutNotify(pos[1].ToString(CultureInfo.InvariantCulture));
        InputField_Z.SetTextWithoutNotify(pos[2].ToString(CultureInfo.InvariantCulture));
        InputField_EZ.SetTextWithoutNotify(rz.ToString(CultureInfo.InvariantCulture));
    }

    void onButtonOKClick()
    {
        Debug.Log("PanelEditHomeBaseScript.onButtonOKClick");
        // A field that does not parse throws before anything is written, leaving the map unchanged
        // and this dialog still holding the modal slot.
        float lx = float.Parse(InputField_X.text, CultureInfo.InvariantCulture);
        float ly = float.Parse(InputField_Y.text, CultureInfo.InvariantCulture);
        float lz = float.Parse(InputField_Z.text, CultureInfo.InvariantCulture);
        float lez = float.Parse(InputField_EZ.text, CultureInfo.InvariantCulture);

        // The rotation is entered in degrees but passed in radians, for example 90 becomes 90 × π
        // / 180 ≈ 1.5708.
        Data.mApp.mMap.SetHomeBase(lx, ly, lz, lez * Mathf.PI / 180.0f);
        // Any OK marks the project unsaved, even when the values were not changed.
        Data.mApp.mMap.mProjectSaved = false;
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }

    void onButtonCancelClick()
    {
        Debug.Log("PanelEditHomeBaseScript.onButtonCancelClick");
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
