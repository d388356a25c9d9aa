/*
 * Lets the user edit the map's inverter count and strings per inverter in a modal panel.
 * ShowDialog claims the shared modal slot and places the prefab, and Start binds the buttons and
 * fields and preloads the current map values. OK parses both fields, applies them with SetConfig
 * and rebuilds the wiring tree view, while Cancel and Escape discard the edits.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelEditElectricScript : MonoBehaviour
{
    private InputField InputField_Inverters;
    private InputField InputField_Strings;

    public static void ShowDialog(GameObject aParent)
    {
        Debug.Log("PanelEditElectricScript.ShowDialog");

        if (Data.mApp.mCurrentModalDialog != null)
        {
            //already showing a modal dialog
            return;
        }

        // The slot is set before the prefab's Start runs, so any other ShowDialog call is refused
        // until this panel is closed.
        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelEditElectric/PanelEditElectric")) as GameObject;

        // False keeps the prefab's local layout rather than its world placement, and the zeroed
        // local position puts it at the parent's origin.
        Data.mApp.mCurrentModalDialog.transform.SetParent(aParent.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
        Debug.Log("PanelEditElectricScript.Start");

        Button buttonOK = GameObject.Find("Button_OK").GetComponent<Button>();
        Button buttonCancel = GameObject.Find("Button_Cancel").GetComponent<Button>();

        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);

        InputField_Inverters = GameObject.Find("InputField_Inverters").GetComponent<InputField>();
        InputField_Strings = GameObject.Find("InputField_Strings").GetComponent<InputField>();

        LoadValues();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelEditElectricScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("PanelEditElectricScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    void LoadValues()
    {
        Debug.Log("PanelEditElectricScript.LoadValues Inverter");
        // SetTextWithoutNotify fills the fields without raising their change events.
        InputField_Inverters.SetTextWithoutNotify(Data.mApp.mMap.mNumInverters.ToString());
        InputField_Strings.SetTextWithoutNotify(Data.mApp.mMap.mNumStringsPerInverter.ToString());
    }

    void onButtonOKClick()
    {
        Debug.Log("PanelEditElectricScript.onButtonOKClick");
        // Empty or non-numeric text throws FormatException, and values outside the int range throw
        // OverflowException, ending the handler before the map changes.
        int numInv = int.Parse(InputField_Inverters.text, CultureInfo.InvariantCulture);
        int numStr = int.Parse(InputField_Strings.text, CultureInfo.InvariantCulture);

        // The slot is freed after parsing, so a parse failure leaves this dialog the open modal.
        Data.mApp.mCurrentModalDialog = null;

        Data.mApp.mMap.SetConfig(numInv, numStr);
        // The tree view is rebuilt after SetConfig so it reads the updated configuration.
        Data.mApp.mToolbarWiring.pupulateTreeview();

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
