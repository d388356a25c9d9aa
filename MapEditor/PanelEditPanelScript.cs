/*
 * Assigns an inverter index and a string index to all selected map panels through one modal
 * dialog. EditSelected opens it only when something is selected and no other modal is up. Start
 * binds the controls, and LoadValues builds both dropdowns from the map's counts and preselects
 * the shared value, or a placeholder when the selection disagrees. OK writes any chosen value to
 * each selected panel, marks the project unsaved and refreshes the wiring tree view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelEditPanelScript : MonoBehaviour
{
    private Text Text_Name;
    private Dropdown Dropdown_Inverter;
    private Dropdown Dropdown_String;

    public static void EditSelected()
    {
        Debug.Log("PanelEditPanelScript.ShowDialog");

        // An empty selection opens nothing, which also keeps LoadValues from reading
        // mPanelsSelected[0] on an empty list.
        if (Data.mApp.mMap.mPanelsSelected.Count == 0)
        {
            return;
        }
        if (Data.mApp.mCurrentModalDialog != null)
        {
            //already showing a modal dialog
            return;
        }

        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelEditPanel/PanelEditPanel")) as GameObject;

        // The parent is always the app's main canvas, not a caller-supplied object.
        Data.mApp.mCurrentModalDialog.transform.SetParent(Data.mApp.mMainCanvas.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
    }

    void Start()
    {
        Debug.Log("PanelEditPanelScript.Start");

        Button buttonOK = GameObject.Find("Button_OK").GetComponent<Button>();
        Button buttonCancel = GameObject.Find("Button_Cancel").GetComponent<Button>();

        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);

        Text_Name = GameObject.Find("Text_Name").GetComponent<Text>();
        Dropdown_Inverter = GameObject.Find("Dropdown_Inverter").GetComponent<Dropdown>();
        Dropdown_String = GameObject.Find("Dropdown_String").GetComponent<Dropdown>();

        LoadValues();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelEditPanelScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("PanelEditPanelScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    void LoadValues()
    {
        Debug.Log("PanelEditPanelScript.LoadValues Inverter");

        // A single panel shows its own name, while several show a count, e.g. 3 selected gives "3
        // panels selected".
        if (Data.mApp.mMap.mPanelsSelected.Count == 1)
        {
            Text_Name.text = Data.mApp.mMap.mPanelsSelected[0].mName;
        }
        else
        {
            Text_Name.text = string.Format("{0} panels selected", Data.mApp.mMap.mPanelsSelected.Count);
        }

        List<string> inverterOptions = new List<string>();

        // Option 0 is a placeholder, so option i + 1 stands for inverter i; with 3 inverters the
        // list is the placeholder, Inverter 0, Inverter 1, Inverter 2.
        if(Data.mApp.mMap.mPanelsSelected.Count > 1)
        {
            inverterOptions.Add("(varies)");
        }
        else
        {
            inverterOptions.Add("(undefined)");
        }

        for (int i = 0; i < Data.mApp.mMap.mNumInverters; i++)
        {
            inverterOptions.Add("Inverter " + i);
        }
        Dropdown_Inverter.ClearOptions();
        Dropdown_Inverter.AddOptions(inverterOptions);

        int common_inverter = Data.mApp.mMap.mPanelsSelected[0].mInverter;
        bool is_common_inverter = true;

        // Scanning starts at the second panel and stops at the first inverter that differs from
        // the first panel's; a single selection always counts as common.
        for (int i = 1; i < Data.mApp.mMap.mPanelsSelected.Count; i++)
        {
            if (Data.mApp.mMap.mPanelsSelected[i].mInverter != common_inverter)
            {
                is_common_inverter = false;
                break;
            }
        }
        if (!is_common_inverter)
        {
            Dropdown_Inverter.SetValueWithoutNotify(0);
        }
        else
        {
            // The +1 skips the placeholder, so a common inverter 1 selects option 2.
            Dropdown_Inverter.SetValueWithoutNotify(common_inverter + 1);
        }




        Debug.Log("PanelEditPanelScript.LoadValues String");
        // The string dropdown is built exactly like the inverter one, with mNumStringsPerInverter
        // options after the placeholder and the same +1 offset.
        List<string> stringOptions = new List<string>();

        if (Data.mApp.mMap.mPanelsSelected.Count > 1)
        {
            stringOptions.Add("(varies)");
        }
        else
        {
            stringOptions.Add("(undefined)");
        }

        for (int i = 0; i < Data.mApp.mMap.mNumStringsPerInverter; i++)
        {
            stringOptions.Add("String " + i);
        }
        Dropdown_String.ClearOptions();
        Dropdown_String.AddOptions(stringOptions);

        int common_string = Data.mApp.mMap.mPanelsSelected[0].mString;
        bool is_common_string = true;

        for (int i = 1; i < Data.mApp.mMap.mPanelsSelected.Count; i++)
        {
            if (Data.mApp.mMap.mPanelsSelected[i].mString != common_string)
            {
                is_common_string = false;
                break;
            }
        }
        if (!is_common_string)
        {
            Dropdown_String.SetValueWithoutNotify(0);
        }
        else
        {
            Dropdown_String.SetValueWithoutNotify(common_string + 1);
        }
    }

    void onButtonOKClick()
    {
        Debug.Log("PanelEditPanelScript.onButtonOKClick");

        // Option 0 means leave as is, so a mixed selection keeps each panel's own inverter unless
        // the user picks one; the inverter and string choices apply independently.
        if (Dropdown_Inverter.value != 0)
        {
            for (int i = 0; i < Data.mApp.mMap.mPanelsSelected.Count; i++)
            {
                // Subtracting 1 undoes the placeholder offset, so option 2 assigns inverter 1 to
                // each selected panel.
                Data.mApp.mMap.mPanelsSelected[i].setInverter(Dropdown_Inverter.value - 1);
            }
        }
        if (Dropdown_String.value != 0)
        {
            for (int i = 0; i < Data.mApp.mMap.mPanelsSelected.Count; i++)
            {
                Data.mApp.mMap.mPanelsSelected[i].setString(Dropdown_String.value - 1);
            }
        }

        Data.mApp.mMap.mProjectSaved = false;
        // The tree view is rebuilt after the panels change so it reads the new assignments.
        Data.mApp.mToolbarWiring.pupulateTreeview();

        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }

    void onButtonCancelClick()
    {
        Debug.Log("PanelEditPanelScript.onButtonCancelClick");
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
