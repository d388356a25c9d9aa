/*
 * Builds a two-level wiring list in the wiring toolbar: one row per inverter, each followed by one
 * row per string of that inverter, sized by mNumInverters and mNumStringsPerInverter. Start finds
 * the UI by scene path, wires the edit and config buttons and builds the list one frame later
 * through Init. Clicking a row calls Data.mApp.mTopMenu.SelectInverter or SelectString, and the
 * toolbar buttons send command strings to on_miClick. ArrangeSelected counts assigned and selected
 * panels per inverter and per string, then colours each row to show whether its panels are fully,
 * partly or not selected, using the button arrays that pupulateTreeview fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//-------------------------------------------------------
using Debug = UnityEngine.Debug;
//-------------------------------------------------------
//-------------------------------------------------------
/* ToolbarWiringScript */
//-------------------------------------------------------
public class ToolbarWiringScript : MonoBehaviour
{
    /// <summary>
    /// Content object holding every inverter and string row; it is emptied and refilled on each
    /// rebuild.
    /// </summary>
    private GameObject mContainer;
    //-------------------------------------------------------
    private Button Button_edit;
    private Button Button_config;
    //-------------------------------------------------------
    private Button[] buttons_inv;
    private Button[,] buttons_str;
    /// <summary>
    /// Colour for rows with no selected panels; pupulateTreeview overwrites it with the image
    /// colour of the last row it creates.
    /// </summary>
    private Color mButtonColorDefault = Color.gray;
    //-------------------------------------------------------
    void Start()
    {
        Debug.Log("ToolbarWiringScript.Start");
        //-------------------------------------------------------
        mContainer = GameObject.Find("ToolbarWiring/ScrollView/Viewport/Content");
        //-------------------------------------------------------
        Button_edit = GameObject.Find("ToolbarWiring/Button_edit").GetComponent<Button>();
        Button_config = GameObject.Find("ToolbarWiring/Button_config").GetComponent<Button>();
        //-------------------------------------------------------
        Button_edit.onClick.AddListener(Button_edit_onClick);
        Button_config.onClick.AddListener(Button_config_onClick);
        //-------------------------------------------------------
        Button_edit.interactable = false;
        //-------------------------------------------------------
        StartCoroutine(Init());
    }
    //-------------------------------------------------------    
    void Update()
    {
    }
    //-------------------------------------------------------
    //-------------------------------------------------------
    public void ArrangeSelected()
    {
        Button_edit.interactable = (Data.mApp.mMap.mPanelsSelected.Count > 0);
        //-------------------------------------------------------
        int[] numPanels = new int[Data.mApp.mMap.mNumInverters];
        int[,] numPanelsStr = new int[Data.mApp.mMap.mNumInverters, Data.mApp.mMap.mNumStringsPerInverter];
        int[] numPanelsS = new int[Data.mApp.mMap.mNumInverters];
        int[,] numPanelsStrS = new int[Data.mApp.mMap.mNumInverters, Data.mApp.mMap.mNumStringsPerInverter];

        for (int i = 0; i < Data.mApp.mMap.mNumInverters; i++)
        {
            numPanels[i] = 0;
            numPanelsS[i] = 0;
            for (int j = 0; j < Data.mApp.mMap.mNumStringsPerInverter; j++)
            {
                numPanelsStr[i, j] = 0;
                numPanelsStrS[i, j] = 0;
            }
        }
        //-------------------------------------------------------
        for (int p = 0; p < Data.mApp.mMap.mPanels.Count; p++)
        {
            MapPanelScript mps = Data.mApp.mMap.mPanels[p];
            // Panels with an out-of-range inverter index are skipped; a panel with a valid
            // inverter but an out-of-range string counts toward its inverter only.
            if (mps.mInverter >= 0 && mps.mInverter < Data.mApp.mMap.mNumInverters)
            {
                numPanels[mps.mInverter]++;
                if (mps.mString >= 0 && mps.mString < Data.mApp.mMap.mNumStringsPerInverter)
                {
                    numPanelsStr[mps.mInverter, mps.mString]++;
                }
            }
        }
        //-------------------------------------------------------
        for (int p = 0; p < Data.mApp.mMap.mPanelsSelected.Count; p++)
        {
            MapPanelScript mps = Data.mApp.mMap.mPanelsSelected[p];
            if (mps.mInverter >= 0 && mps.mInverter < Data.mApp.mMap.mNumInverters)
            {
                numPanelsS[mps.mInverter]++;
                if (mps.mString >= 0 && mps.mString < Data.mApp.mMap.mNumStringsPerInverter)
                {
                    numPanelsStrS[mps.mInverter, mps.mString]++;
                }
            }
        }
        //-------------------------------------------------------
        for (int i = 0; i < Data.mApp.mMap.mNumInverters; i++)
        {
            // Yellow when every panel of the inverter is selected, pale yellow (1, 1, 0.75) when
            // only some are; for example 5 panels on inverter 0 with 2 selected gives 5 != 2 and
            // pale yellow, and 0 selected restores the default colour.
            if (numPanelsS[i] != 0)
            {
                if (numPanels[i] == numPanelsS[i])
                    buttons_inv[i].image.color = Color.yellow;
                else
                    buttons_inv[i].image.color = new Color(1, 1, 0.75f);
            }
            else
            {
                buttons_inv[i].image.color = mButtonColorDefault;
            }
            //-------------------------------------------------------
            for (int j = 0; j < Data.mApp.mMap.mNumStringsPerInverter; j++)
            {
                // Same rule per string: with 4 panels on string 1.2 and all 4 selected the counts
                // are equal, so the row turns yellow.
                if (numPanelsStrS[i, j] != 0)
                {
                    if (numPanelsStr[i, j] == numPanelsStrS[i, j])
                        buttons_str[i, j].image.color = Color.yellow;
                    else
                        buttons_str[i, j].image.color = new Color(1, 1, 0.75f);
                }
                else
                {
                    buttons_str[i, j].image.color = mButtonColorDefault;
                }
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
        int i;
        //-------------------------------------------------------
        Debug.Log("ToolbarWiringScript.pupulateTreeview.Start");
        // Walks the children backwards because each DestroyImmediate removes a child at once and
        // shifts the later indices.
        for (i = mContainer.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(mContainer.transform.GetChild(i).gameObject);
        }
        //-------------------------------------------------------
        buttons_inv = new Button[Data.mApp.mMap.mNumInverters];
        buttons_str = new Button[Data.mApp.mMap.mNumInverters, Data.mApp.mMap.mNumStringsPerInverter];
        //-------------------------------------------------------
        float yC = 0;
        for (i = 0; i < Data.mApp.mMap.mNumInverters; i++)
        {
            // Copies of the loop indices for the click delegates; i and j would be read at click
            // time, after the loops have finished, so every row would report the final values.
            int tmpinv = i;
            GameObject listEntry = Instantiate(Resources.Load("Prefabs/ButtonList/ListEntryL0") as GameObject);
            listEntry.transform.SetParent(mContainer.transform, false);
            listEntry.transform.localPosition = new Vector2(0, yC);
            // Every row, inverter or string, takes 20 units in the order inverter 0, its strings,
            // inverter 1 and so on; with 2 inverters of 3 strings each there are 8 rows and yC
            // ends at -160.
            yC -= 20;
            Button button = listEntry.transform.Find("Button").gameObject.GetComponent<Button>();
            button.onClick.AddListener(delegate () { onInverterClick(tmpinv); });
            listEntry.transform.Find("Button/Text").gameObject.GetComponent<Text>().text = "Inverter " + i.ToString();
            buttons_inv[i] = button;
            mButtonColorDefault = button.image.color;
            //-------------------------------------------------------
            for (int j = 0; j < Data.mApp.mMap.mNumStringsPerInverter; j++)
            {
                int tmpstr = j;
                // listEntry and button are reused for the string rows, since the inverter row's
                // button is already stored in buttons_inv[i].
                listEntry = Instantiate(Resources.Load("Prefabs/ButtonList/ListEntryL1") as GameObject);
                listEntry.transform.SetParent(mContainer.transform, false);
                listEntry.transform.localPosition = new Vector2(0, yC);
                yC -= 20;
                button = listEntry.transform.Find("Button").gameObject.GetComponent<Button>();
                button.onClick.AddListener(delegate () { onStringClick(tmpinv, tmpstr); });
                // Labels name a string as inverter.string, for example String 1.2 for string 2 on
                // inverter 1, the same pair that onStringClick receives.
                listEntry.transform.Find("Button/Text").gameObject.GetComponent<Text>().text = "String " + i.ToString() + "." + j.ToString();
                buttons_str[i,j] = button;
                mButtonColorDefault = button.image.color;
            }
        }
        // Content height becomes the total height of all rows, 160 in the example above, or 0 with
        // no inverters.
        mContainer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -yC);
    }
    //-------------------------------------------------------
    void onInverterClick(int aInverter)
    {
        Debug.Log("ToolbarWiringScript.onInverterClick " + aInverter.ToString());
        Data.mApp.mTopMenu.SelectInverter(aInverter);
    }
    //-------------------------------------------------------
    void onStringClick(int aInverter, int aString)
    {
        Debug.Log("ToolbarWiringScript.onStringClick " + aInverter.ToString() + "." + aString.ToString());
        // Selection by string is handed to the top menu; this script only reflects it when
        // ArrangeSelected is called.
        Data.mApp.mTopMenu.SelectString(aInverter, aString);
    }
    //-------------------------------------------------------
    void Button_edit_onClick()
    {
        Debug.Log("ToolbarWiringScript.Button_edit_onClick");
        // Sends a fixed command string; the editing itself is carried out by on_miClick.
        Data.mApp.mTopMenu.on_miClick("wiring_edit");
    }
    //-------------------------------------------------------
    void Button_config_onClick()
    {
        Debug.Log("ToolbarWiringScript.Button_config_onClick");
        Data.mApp.mTopMenu.on_miClick("wiring_config");
    }
    //-------------------------------------------------------
} 
