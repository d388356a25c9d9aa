/*
 * Builds and maintains a selectable rectangular panel: a thin glass cube over a slightly larger
 * frame cube, tagged with an inverter index and a string index. The factory places the root with
 * Map.POS_H2U and Map.ROT_H2U, stores the indices and the owning Map, and calls arrange_material,
 * the only code that gives the glass a material. Every setter funnels into arrange_material, which
 * picks a colour from the selection and from whether both indices fit the Map's inverter and
 * string counts.
 */
using UnityEngine;

public class MapPanelScript : MonoBehaviour
{
    public Map mMap;

    private static Material mMaterial_glass =
        Resources.Load("Materials/Material_panel_glass", typeof(Material)) as Material;
    private static Material mMaterial_glass_selected =
        Resources.Load("Materials/Material_panel_glass_selected", typeof(Material)) as Material;
    private static Material mMaterial_glass_unassigned =
        Resources.Load("Materials/Material_panel_glass_unassigned", typeof(Material)) as Material;
    private static Material mMaterial_frame =
        Resources.Load("Materials/Material_panel_frame", typeof(Material)) as Material;

    public string mName = "";
    public bool mSelected;

    /// <summary>
    /// -1 marks no assignment; any negative or too-large index renders with the unassigned
    /// material.
    /// </summary>
    public int mInverter = -1;
    public int mString = -1;

    public GameObject mGameObject_glass;

    public static MapPanelScript InstatiateMapPanel
        (GameObject aParent, Map aMap, string aName, Vector3 aPos, Vector3 aRot, float aWidth, float aHeight, int aInverter, int aString)
    {

        GameObject mGameObject = new GameObject(aName);
        mGameObject.transform.SetParent(aParent.transform, false);
        mGameObject.transform.localPosition = Map.POS_H2U(aPos);
        mGameObject.transform.localEulerAngles = Mathf.Rad2Deg * Map.ROT_H2U(aRot);

        GameObject mGameObject_glass = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_glass.name = "panel_glass";
        mGameObject_glass.transform.SetParent(mGameObject.transform, false);
        // The glass is 0.05 smaller than the panel in each direction and the frame 0.01 smaller.
        // For a 1.0 × 1.6 panel that gives glass 0.95 × 1.55 and frame 0.99 × 1.59. With the frame
        // lowered by 0.01, the glass top stands 0.01 above the frame's top.
        mGameObject_glass.transform.localScale = new Vector3(aWidth - 0.05f, 0.05f, aHeight - 0.05f);

        GameObject mGameObject_frame = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_frame.name = "panel_frame";
        mGameObject_frame.transform.SetParent(mGameObject.transform, false);
        mGameObject_frame.GetComponent<MeshRenderer>().material = mMaterial_frame;
        mGameObject_frame.transform.localScale = new Vector3(aWidth - 0.01f, 0.05f, aHeight - 0.01f);
        mGameObject_frame.transform.localPosition = new Vector3(0, -0.01f, 0);

        MapPanelScript mMapPanel = mGameObject.AddComponent<MapPanelScript>();
        mMapPanel.mMap = aMap;
        mMapPanel.mName = aName;
        mMapPanel.mInverter = aInverter;
        mMapPanel.mString = aString;
        mMapPanel.mGameObject_glass = mGameObject_glass;

        // Needed here because the glass cube has no assigned material until this runs.
        mMapPanel.arrange_material();

        return mMapPanel;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetSelected(bool aSelected)
    {
        mSelected = aSelected;
        arrange_material();
    }

    public void setInverter(int aInverter)
    {
        mInverter = aInverter;
        arrange_material();
    }

    public void setString(int aString)
    {
        mString = aString;
        arrange_material();
    }

    /// <summary>
    /// Sets both indices before a single refresh, so the material never reflects a half-updated
    /// pair.
    /// </summary>
    public void setInverterString(int aInverter, int aString)
    {
        mInverter = aInverter;
        mString = aString;
        arrange_material();
    }

    public void arrange_material()
    {
        // Selection wins over assignment. Otherwise both indices must lie in [0, count) of mMap,
        // which needs mMap set and is read only when this runs. With 2 inverters, mInverter = 2
        // falls to the unassigned material. Changing the Map's counts does not recolour panels
        // until this is called again.
        if (mSelected)
        {
            mGameObject_glass.GetComponent<MeshRenderer>().material = mMaterial_glass_selected;
        }
        else if ((mInverter >= 0) && (mString >= 0) && (mInverter < mMap.mNumInverters) && (mString < mMap.mNumStringsPerInverter))
        {
            mGameObject_glass.GetComponent<MeshRenderer>().material = mMaterial_glass;
        }
        else
        {
            mGameObject_glass.GetComponent<MeshRenderer>().material = mMaterial_glass_unassigned;
        }
    }

}
