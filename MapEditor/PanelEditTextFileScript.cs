/*
 * Modal dialog that shows a text file's name and contents in an input field and writes the edited
 * text back to the same path on OK. ShowDialog instantiates the prefab, registers it as
 * Data.mApp.mCurrentModalDialog and sets mFilename before Start runs, so LoadValues can read the
 * file. Both closing paths clear the modal field, hide the dialog and destroy it two seconds
 * later.
 */
using System.IO;

using UnityEngine;
using UnityEngine.UI;


public class PanelEditTextFileScript : MonoBehaviour
{
    private Text Text_header;
    private InputField InputField_text;

    public string mFilename;

    /**
     * @brief Static function to load the dialog panel from Resources
     */
    public static void ShowDialog(GameObject aParent, string aFilename)
    {
        Debug.Log("PanelEditTextFileScript.ShowDialog");
        // Only one modal dialog may exist at a time; a second request is ignored.
        if (Data.mApp.mCurrentModalDialog != null)
            return;
        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelEditTextFile/PanelEditTextFile") as GameObject);
        Data.mApp.mCurrentModalDialog.transform.SetParent(aParent.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
        // Set right after Instantiate, before Start runs on the new object, so LoadValues sees the
        // path.
        Data.mApp.mCurrentModalDialog.GetComponent<PanelEditTextFileScript>().mFilename = aFilename;
    }

    // Use this for initialization
    private void Start()
    {
        Debug.Log("PanelEditTextFileScript.Start");

        // GameObject.Find searches the whole scene by name, so these names must be unique among
        // active objects.
        Button
            button_ok = GameObject.Find("Button_OK").GetComponent<Button>(),
            button_cancel = GameObject.Find("Button_Cancel").GetComponent<Button>();
        button_ok.onClick.AddListener(onButtonOKClick);
        button_cancel.onClick.AddListener(onButtonCancelClick);

        Text_header = GameObject.Find("Header").GetComponent<Text>();
        InputField_text = GameObject.Find("InputField_Text").GetComponent<InputField>();

        LoadValues();
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelEditTextFileScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        // Return saves and closes only while the input field is not focused; in the focused field
        // it types a line break.
        else if (Input.GetKeyDown(KeyCode.Return) && !InputField_text.isFocused)
        {
            Debug.Log("PanelEditTextFileScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    private void LoadValues()
    {
        Debug.Log("PanelEditTextFileScript.LoadValues Inverter");

        // The header shows only the file name, without its directory.
        Text_header.text = Path.GetFileName(mFilename);
        InputField_text.text = File.ReadAllText(mFilename);
    }
    private void onButtonOKClick()
    {
        Debug.Log("PanelEditTextFileScript.onButtonOKClick");

        File.WriteAllText(mFilename, InputField_text.text);

        // Clearing the field lets the scripts that return early while a dialog is open handle
        // input again.
        Data.mApp.mCurrentModalDialog = null;
        // Hidden at once, and the object is destroyed after a two-second delay.
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
    private void onButtonCancelClick()
    {
        Debug.Log("PanelEditTextFileScript.onButtonCancelClick");
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
