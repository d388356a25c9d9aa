/*
 * Shows a yes/no confirmation panel from a prefab and reports the choice through one of two
 * parameterless callbacks. ShowDialog creates the panel, claims the app-wide modal slot and stores
 * the texts and callbacks on the new component. Start then wires the buttons and fills the labels,
 * so it sees those stored values. OK, Cancel, Return and Escape all end in one of two handlers
 * that run a callback, free the slot and retire the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelConfirmScript : MonoBehaviour
{
    private string mText_Header = "Confirmation";
    private string mText_Caption = "Are you sure?";
    protected callbackFunction mCallbackOK;
    protected callbackFunction mCallbackCancel;

    public delegate void callbackFunction();

    public static void ShowDialog(
        GameObject aParent,
        string aHeader, string aCaption,
        callbackFunction aCallbackOK, callbackFunction aCallbackCancel)
    {
        Debug.Log("PanelConfirmScript.ShowDialog");

        // Only one modal may exist at a time; a second request is dropped together with its
        // callbacks, and neither of them will run.
        if (Data.mApp.mCurrentModalDialog != null)
        {
            //already showing a modal dialog
            return;
        }

        Data.mApp.mCurrentModalDialog = Instantiate(Resources.Load("Prefabs/PanelConfirm/PanelConfirm")) as GameObject;

        Data.mApp.mCurrentModalDialog.transform.SetParent(aParent.transform, false);
        Data.mApp.mCurrentModalDialog.transform.localPosition = Vector3.zero;
        PanelConfirmScript comp = Data.mApp.mCurrentModalDialog.GetComponent<PanelConfirmScript>();
        comp.mText_Header = aHeader;
        comp.mText_Caption = aCaption;
        comp.mCallbackOK = aCallbackOK;
        comp.mCallbackCancel = aCallbackCancel;
    }

    void Start()
    {
        Debug.Log("PanelConfirmScript.Start");

        // GameObject.Find searches the whole scene by name, so these lookups rely on the named
        // objects being active when Start runs.
        Button buttonOK = GameObject.Find("Button_OK").GetComponent<Button>();
        Button buttonCancel = GameObject.Find("Button_Cancel").GetComponent<Button>();

        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);

        Text textHeader = GameObject.Find("Text_Header").GetComponent<Text>();
        Text textCaption = GameObject.Find("Text_Caption").GetComponent<Text>();

        textHeader.text = mText_Header;
        textCaption.text = mText_Caption;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape wins when both keys go down in one frame, so only the cancel callback runs.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("PanelConfirmScript.Update GetKeyDown Escape");
            onButtonCancelClick();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("PanelConfirmScript.Update GetKeyDown Return");
            onButtonOKClick();
        }
    }

    void onButtonOKClick()
    {
        Debug.Log("PanelConfirmScript.onButtonOKClick");
        // The callback runs while the modal slot is still taken, so a ShowDialog call made from
        // inside it returns without opening anything.
        if (mCallbackOK != null) { mCallbackOK(); }
        Data.mApp.mCurrentModalDialog = null;
        // Deactivating at once hides the panel and stops Update, so a held key cannot fire a
        // handler again during the two-second delay before destruction.
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }

    void onButtonCancelClick()
    {
        Debug.Log("PanelConfirmScript.onButtonCancelClick");
        if (mCallbackCancel != null) { mCallbackCancel(); }
        Data.mApp.mCurrentModalDialog = null;
        gameObject.SetActive(false);
        Destroy(gameObject, 2);
    }
}
