/*
 * Builds and keeps a scrollable list of the map's obstacles in the obstacles toolbar, with one
 * button per entry of Data.mApp.mMap.mObstacles, plus add, edit and delete buttons. Start finds
 * the UI objects by scene path, wires the click handlers and builds the list one frame later
 * through the Init coroutine. Clicking a list entry passes that obstacle to
 * Data.mApp.mTopMenu.SelectObstacle, and the three toolbar buttons send fixed command strings to
 * on_miClick. ArrangeSelected then recolours the entries and enables edit and delete from
 * mObstacleSelected, using the buttons array that pupulateTreeview filled in step with mObstacles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//-------------------------------------------------------
using Debug = UnityEngine.Debug;
//-------------------------------------------------------
//-------------------------------------------------------
/* ToolbarObstaclesScript */
//-------------------------------------------------------
public class ToolbarObstaclesScript : MonoBehaviour
{
    /// <summary>
    /// Scroll view content object that parents every list entry; all its children are destroyed and
    /// recreated on each rebuild.
    /// </summary>
    private GameObject mContainer;
    //-------------------------------------------------------
    private Button Button_add;
    private Button Button_edit;
    private Button Button_delete;
    //-------------------------------------------------------
    private Button[] buttons;
    /// <summary>
    /// Colour given back to unselected entries; it starts gray and pupulateTreeview overwrites it
    /// with the image colour of the last entry button it creates.
    /// </summary>
    private Color mButtonColorDefault = Color.gray;
    //-------------------------------------------------------
    //-------------------------------------------------------
    // Start is called before the first frame update
    //-------------------------------------------------------
    void Start()
    {
        Debug.Log("ToolbarObstaclesScript.Start");
        mContainer = GameObject.Find("ToolbarObstacles/ScrollView/Viewport/Content");
        //-------------------------------------------------------
        Button_add = GameObject.Find("ToolbarObstacles/Button_add").GetComponent<Button>();
        Button_edit = GameObject.Find("ToolbarObstacles/Button_edit").GetComponent<Button>();
        Button_delete = GameObject.Find("ToolbarObstacles/Button_delete").GetComponent<Button>();
        Button_add.onClick.AddListener(Button_add_onClick);
        Button_edit.onClick.AddListener(Button_edit_onClick);
        Button_delete.onClick.AddListener(Button_delete_onClick);
        // Edit and delete stay disabled until ArrangeSelected finds a selected obstacle.
        Button_edit.interactable = false;
        Button_delete.interactable = false;
        //-------------------------------------------------------
        StartCoroutine(Init());
    }
    //-------------------------------------------------------
    public void ArrangeSelected()
    {
        // Index i of buttons must match index i of mObstacles, so this must run only after
        // pupulateTreeview has built the list for the current obstacles; the selected obstacle is
        // matched by reference and its entry turns yellow.
        Button_edit.interactable = (Data.mApp.mMap.mObstacleSelected != null);
        Button_delete.interactable = (Data.mApp.mMap.mObstacleSelected != null);
        //-------------------------------------------------------
        for (int i = 0; i < Data.mApp.mMap.mObstacles.Count; i++)
        {
            if (Data.mApp.mMap.mObstacles[i] == Data.mApp.mMap.mObstacleSelected)
            {
                Debug.Log("ToolbarObstaclesScript.ArrangeSelected selected obstacle:" + i.ToString());
                buttons[i].image.color = Color.yellow;
            }
            else
            {
                buttons[i].image.color = mButtonColorDefault;
            }
        }
    }
    //-------------------------------------------------------
    IEnumerator Init()
    {
        // Waits one frame before building the list, so the list is not built during Start itself.
        yield return 0;
        pupulateTreeview();
    }
    //-------------------------------------------------------
    public void pupulateTreeview()
    {
        Debug.Log("ToolbarObstaclesScript.pupulateTreeview");
        int i;
        // Walks the children from last to first because each DestroyImmediate removes a child at
        // once and shifts the later indices; destroying at once also keeps old entries from
        // staying in the container while the new ones are added.
        for (i = mContainer.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(mContainer.transform.GetChild(i).gameObject);
        }
        //-------------------------------------------------------
        buttons = new Button[Data.mApp.mMap.mObstacles.Count];
        //-------------------------------------------------------
        float yC = 0;
        for (i = 0; i < Data.mApp.mMap.mObstacles.Count; i++)
        {
            // Per-iteration copy for the click delegate; i is declared outside the loop, so
            // capturing it would make every entry report its final value, the obstacle count.
            int iObstacle = i;
            MapObstacleScript mo = Data.mApp.mMap.mObstacles[i];
            //-------------------------------------------------------
            GameObject listEntry = Instantiate(Resources.Load("Prefabs/ButtonList/ListEntryL0") as GameObject);
            listEntry.transform.SetParent(mContainer.transform, false);
            listEntry.transform.localPosition = new Vector2(0, yC);
            // Entries stack downward 20 units apart; with 3 obstacles they sit at 0, -20 and -40,
            // and yC ends at -60.
            yC -= 20;
            //-------------------------------------------------------
            Button button = listEntry.transform.Find("Button").gameObject.GetComponent<Button>();
            button.onClick.AddListener(delegate () { onObstacleClick(iObstacle); });
            listEntry.transform.Find("Button/Text").gameObject.GetComponent<Text>().text = mo.mName;
            buttons[i] = button;
            mButtonColorDefault = button.image.color;
        }
        // Sets the content height to -yC, 60 in the 3-obstacle case, so the scroll view spans all
        // entries; with no obstacles it becomes 0.
        mContainer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -yC);
    }
    //-------------------------------------------------------
    void onObstacleClick(int aObstacle)
    {
        Debug.Log("ToolbarObstaclesScript.onObstacleClick " + aObstacle.ToString());
        // Selection is handed to the top menu; this script only recolours the entries when
        // ArrangeSelected is called.
        Data.mApp.mTopMenu.SelectObstacle(Data.mApp.mMap.mObstacles[aObstacle]);
    }
    //-------------------------------------------------------
    //-------------------------------------------------------
    //-------------------------------------------------------
    void Button_add_onClick()
    {
        Debug.Log("ToolbarObstaclesScript.Button_add_onClick");
        // The toolbar buttons only forward a fixed command string; the add, edit or delete itself
        // is carried out by on_miClick.
        Data.mApp.mTopMenu.on_miClick("obstacles_add");
    }
    //-------------------------------------------------------
    void Button_edit_onClick()
    {
        Debug.Log("ToolbarObstaclesScript.Button_edit_onClick");
        Data.mApp.mTopMenu.on_miClick("obstacles_edit");
    }
    //-------------------------------------------------------
    void Button_delete_onClick()
    {
        Debug.Log("ToolbarObstaclesScript.Button_delete_onClick");
        Data.mApp.mTopMenu.on_miClick("obstacles_delete");
    }
    //-------------------------------------------------------
    //-------------------------------------------------------
    //-------------------------------------------------------
    //-------------------------------------------------------
}
//-------------------------------------------------------
//-------------------------------------------------------
//-------------------------------------------------------
