/*
 * Builds and updates a selectable pose marker: an empty root placed and turned through Map.POS_H2U
 * and Map.ROT_H2U. The root holds a cube, a pyramid and three coloured indicators made by
 * MyGraphUtils. Only the cube and pyramid are kept in fields, so selection recolours just those
 * two while the indicators keep their colours. setParams later rewrites the root's position and
 * rotation, carrying every child along.
 */
using UnityEngine;

public class MapPresetScript : MonoBehaviour
{
    /* Reference to its Map */
    public Map mMap;

    /// <summary>
    /// Shared materials, loaded once when the class is first initialised.
    /// </summary>
    private static Material mMaterial_preset =
        Resources.Load("Materials/Material_preset", typeof(Material)) as Material;
    private static Material mMaterial_preset_selected =
        Resources.Load("Materials/Material_preset_selected", typeof(Material)) as Material;

    public string mName = "";

    /* Property for outline of Material */
    public bool mSelected;

    /* GameObject's of Preset (components) */
    public GameObject mGameObject_cube;
    public GameObject mGameObject_pyramid;

    /* GameObject of the Preset defined at runtime by Unity */
    public static MapPresetScript InstatiateMapPreset
        (GameObject aParent, Map aMap, string aName, Vector3 aPos, Vector3 aRot)
    {
        /* 
        Unity scene:

        -Parent
          -> mGameObject (preset)
            -> mGameObject_cube (preset)
            -> mGameObject_pyr  (preset)
            -> mGameObjectX     (heading dir)
            -> mGameObjectY
            -> mGameObjectZ
         */

        /* Root node of Preset */
        GameObject mGameObject = new GameObject(aName);
        // The preset root is parented without keeping its world transform, so the parent's
        // transform applies straight away.
        mGameObject.transform.SetParent(aParent.transform, false);
        mGameObject.transform.localPosition = Map.POS_H2U(aPos);
        // ROT_H2U's result is scaled by Rad2Deg, so it is taken as radians and applied as local
        // Euler angles.
        mGameObject.transform.localEulerAngles = Mathf.Rad2Deg * Map.ROT_H2U(aRot);

        GameObject mGameObject_cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_cube.name = "preset_cube";
        mGameObject_cube.transform.SetParent(mGameObject.transform, false);
        // A 0.20 × 0.30 × 0.20 box centred on the root, spanning y from -0.15 to 0.15; shadows are
        // turned off for it and for the pyramid.
        mGameObject_cube.transform.localScale = new Vector3(0.20f, 0.30f, 0.20f);
        mGameObject_cube.transform.localPosition = new Vector3(0, 0, 0);
        mGameObject_cube.GetComponent<MeshRenderer>().material = mMaterial_preset;
        mGameObject_cube.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        /* create GameObject for pyramid */
        GameObject mGameObject_pyr = MyGraphUtils.DrawPyramyd(mGameObject, 0.15f, 0.4f, Color.gray);
        // The pyramid is raised to y = 0.30 and turned 180 degrees about x, which flips it
        // relative to how the helper built it. Its material is then replaced by mMaterial_preset.
        mGameObject_pyr.transform.localPosition = new Vector3(0, 0.30f, 0);
        mGameObject_pyr.transform.localEulerAngles = new Vector3(-180, 0, 0);
        mGameObject_pyr.GetComponent<MeshRenderer>().material = mMaterial_preset;
        mGameObject_pyr.name = "preset_pyramid";
        mGameObject_pyr.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        /* orientation indicator */
        GameObject mGameObject_X = MyGraphUtils.DrawVelos(mGameObject, 0.05f, 1.0f, Color.red);
        // Transform.Rotate works in the object's own space by default. Red is turned -90 degrees
        // about z, green 90 degrees about x, and blue is left as drawn, so the three differ from
        // one shared drawing direction by these turns.
        mGameObject_X.transform.Rotate(new Vector3(0, 0, -90));
        GameObject mGameObject_Y = MyGraphUtils.DrawVelos(mGameObject, 0.05f, 1.0f, Color.green);
        mGameObject_Y.transform.Rotate(new Vector3(90, 0, 0));
        GameObject mGameObject_Z = MyGraphUtils.DrawVelos(mGameObject, 0.05f, 1.0f, Color.blue);

        // The component is added after the children exist, and both part fields are filled before
        // arrange_material, which reads mGameObject_cube and mGameObject_pyramid.
        MapPresetScript mMapPreset = mGameObject.AddComponent<MapPresetScript>();
        mMapPreset.mMap = aMap;
        mMapPreset.mName = aName;

        mMapPreset.mGameObject_cube = mGameObject_cube;
        mMapPreset.mGameObject_pyramid = mGameObject_pyr;

        mMapPreset.arrange_material();


        return mMapPreset;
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

    public void setParams(float ax, float ay, float az, float arotx, float aroty, float arotz)
    {
        transform.localPosition = Map.POS_H2U(new Vector3(ax, ay, az));
        // Only the root changes; the cube, pyramid and indicators follow as its children.
        transform.localEulerAngles = Mathf.Rad2Deg * Map.ROT_H2U(new Vector3(arotx, aroty, arotz));
    }

    public void arrange_material()
    {
        // Both parts always take the same material, so the marker never shows half selected.
        if (mSelected)
        {
            mGameObject_cube.GetComponent<MeshRenderer>().material = mMaterial_preset_selected;
            mGameObject_pyramid.GetComponent<MeshRenderer>().material = mMaterial_preset_selected;
        }
        else
        {
            mGameObject_cube.GetComponent<MeshRenderer>().material = mMaterial_preset;
            mGameObject_pyramid.GetComponent<MeshRenderer>().material = mMaterial_preset;
        }


    }

}
