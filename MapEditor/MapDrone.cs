/*
 * Builds a model from a cube body, four thin cube rods and four flat cylinder discs under a given
 * parent, then moves it to poses given in Map's frame. CreateGameObjects must run first, because
 * it assigns the root mGameObject that SetPose writes. Every part is a child of that root, so
 * moving the root carries the whole model. SetPose keeps the last requested pose in posH and rotH
 * and converts it with Map.POS_H2U and Map.ROT_H2U, treating the rotation result as radians.
 */
using UnityEngine;

public class MapDrone
{
    /// <summary>
    /// Root of the model; it stays null until CreateGameObjects runs, and SetPose depends on it
    /// being set.
    /// </summary>
    GameObject mGameObject;

    GameObject mGameObject_body;
    GameObject mGameObject_prop1;
    GameObject mGameObject_prop2;
    GameObject mGameObject_prop3;
    GameObject mGameObject_prop4;

    /* Prop holders */
    GameObject mGameObject_prophold1;
    GameObject mGameObject_prophold2;
    GameObject mGameObject_prophold3;
    GameObject mGameObject_prophold4;

    /// <summary>
    /// Last pose handed to SetPose, held in Map's frame before conversion and overwritten field by
    /// field on each call.
    /// </summary>
    Vector3 posH = new Vector3(0, 0, 0);
    Vector3 rotH = new Vector3(0, 0, 0);

    public MapDrone()
    {
    }

    public void CreateGameObjects(GameObject aParent)
    {
        /* load material */
        Debug.Log("MapDrone.CreateGameObjects");
        // Materials are looked up in a Resources folder on every call, and a missing asset comes
        // back null. Only the prop material's absence is logged, and creation carries on with
        // whatever was found.
        Material mMaterial_prop =
            Resources.Load("Materials/Material_drone_prop", typeof(Material)) as Material;

        Material mMaterial_body =
            Resources.Load("Materials/Material_drone_body", typeof(Material)) as Material;

        if (mMaterial_prop == null)
        {
            Debug.Log("MapDrone.CreateGameObjects mMaterial_prop=null");
        }

        /* create root game object */
        mGameObject = new GameObject("drone");
        // With worldPositionStays false, the zero local position below holds, so the model sits at
        // the parent's origin until SetPose moves it.
        mGameObject.transform.SetParent(aParent.transform, false);
        mGameObject.isStatic = false;
        mGameObject.transform.localPosition = new Vector3(0, 0, 0);


        /*
        local axes system = North: -z, East: x, Up: y
        heading (orientation theading around up axis (y axis)) = 0 means north
        heading (orientation theading around up axis (y axis)) = +90 degrees means clockwise rotation (east)
        heading (orientation theading around up axis (y axis)) = -90 degrees means -90 rotation (west)
        */

        /* model parameters */
        float w = 0.30f;
        float h = 0.20f;
        float d = 0.70f;

        float r = 0.05f; /* rod r */

        float pr = 0.40f;       /* prop r */
        float ph = 0.02f;       /* prop h */
        float pl = 0.15f + pr; /* rod longer */
        float pds = 0.25f + pr; /* prop distance scale */

        /* body */
        mGameObject_body = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_body.transform.SetParent(mGameObject.transform, false);
        // The unit cube is centred on its pivot, so lifting it by h/2 = 0.10 puts its bottom face
        // on the root's origin and its top at y = 0.20.
        mGameObject_body.transform.localPosition = new Vector3(0, h / 2, 0);
        mGameObject_body.transform.localScale = new Vector3(w, h, d);
        mGameObject_body.GetComponent<MeshRenderer>().material = mMaterial_body;

        /* prophold1 */
        mGameObject_prophold1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // Position is set before parenting, and SetParent with worldPositionStays false keeps it
        // as a local value. For rod 1 this gives centre (0.275, 0.225, 0.375), where y = h + r/2
        // lays the 0.05-thick rod on the body's top face.
        mGameObject_prophold1.transform.localPosition = new Vector3((pl) / 2, h + r / 2, pds - pl / 2);
        mGameObject_prophold1.transform.SetParent(mGameObject.transform, false);
        mGameObject_prophold1.transform.localScale = new Vector3(pl, r, r);
        // Rotating -45 degrees about y turns the rod's long x axis onto the (+x, +z) diagonal.
        // Rods 2 and 3 use +45 and rod 4 uses -45, so each rod lies along the diagonal of its own
        // quadrant.
        mGameObject_prophold1.transform.localEulerAngles = new Vector3(0, -45, 0);
        mGameObject_prophold1.GetComponent<MeshRenderer>().material = mMaterial_body;

        /* prophold2 */
        mGameObject_prophold2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_prophold2.transform.localPosition = new Vector3((-(pl) / 2), h + r / 2, pds - pl / 2);
        mGameObject_prophold2.transform.SetParent(mGameObject.transform, false);
        mGameObject_prophold2.transform.localScale = new Vector3(pl, r, r);
        mGameObject_prophold2.transform.localEulerAngles = new Vector3(0, 45, 0);
        mGameObject_prophold2.GetComponent<MeshRenderer>().material = mMaterial_body;

        /* prophold3 */
        mGameObject_prophold3 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_prophold3.transform.localPosition = new Vector3((pl) / 2, h + r / 2, -pds + pl / 2);
        mGameObject_prophold3.transform.SetParent(mGameObject.transform, false);
        mGameObject_prophold3.transform.localScale = new Vector3(pl, r, r);
        mGameObject_prophold3.transform.localEulerAngles = new Vector3(0, 45, 0);
        mGameObject_prophold3.GetComponent<MeshRenderer>().material = mMaterial_body;

        /* prophold4 */
        mGameObject_prophold4 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_prophold4.transform.localPosition = new Vector3((-(pl) / 2), h + r / 2, -pds + pl / 2);
        mGameObject_prophold4.transform.SetParent(mGameObject.transform, false);
        mGameObject_prophold4.transform.localScale = new Vector3(pl, r, r);
        mGameObject_prophold4.transform.localEulerAngles = new Vector3(0, -45, 0);
        mGameObject_prophold4.GetComponent<MeshRenderer>().material = mMaterial_body;


        /* prop1 */
        mGameObject_prop1 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        // Unity's cylinder primitive is 2 units tall and 1 unit across, so scale (2·pr, ph/2,
        // 2·pr) yields a disc 0.80 wide and 0.02 thick. Its centre at y = h + r + ph/2 = 0.26
        // rests it on the rods' top at 0.25.
        mGameObject_prop1.transform.localPosition = new Vector3(pl, h + r + ph / 2, pds);
        mGameObject_prop1.transform.SetParent(mGameObject.transform, false);
        mGameObject_prop1.transform.localScale = new Vector3(2 * pr, ph / 2, 2 * pr);
        mGameObject_prop1.GetComponent<MeshRenderer>().material = mMaterial_prop;

        /* prop2 */
        mGameObject_prop2 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        mGameObject_prop2.transform.localPosition = new Vector3(pl, h + r + ph / 2, -pds);
        mGameObject_prop2.transform.SetParent(mGameObject.transform, false);
        mGameObject_prop2.transform.localScale = new Vector3(2 * pr, ph / 2, 2 * pr);
        mGameObject_prop2.GetComponent<MeshRenderer>().material = mMaterial_prop;

        /* prop3 */
        mGameObject_prop3 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        mGameObject_prop3.transform.localPosition = new Vector3(-pl, h + r + ph / 2, pds);
        mGameObject_prop3.transform.SetParent(mGameObject.transform, false);
        mGameObject_prop3.transform.localScale = new Vector3(2 * pr, ph / 2, 2 * pr);
        mGameObject_prop3.GetComponent<MeshRenderer>().material = mMaterial_prop;

        /* prop4 */
        mGameObject_prop4 = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        mGameObject_prop4.transform.localPosition = new Vector3(-pl, h + r + ph / 2, -pds);
        mGameObject_prop4.transform.SetParent(mGameObject.transform, false);
        mGameObject_prop4.transform.localScale = new Vector3(2 * pr, ph / 2, 2 * pr);
        mGameObject_prop4.GetComponent<MeshRenderer>().material = mMaterial_prop;

        Debug.Log("MapDrone.CreateGameObjects out");
    }

    public void SetPose(float ax, float ay, float az, float af0, float af1, float af2)
    {
        posH.x = ax;
        posH.y = ay;
        posH.z = az;

        rotH.x = af0;
        rotH.y = af1;
        rotH.z = af2;

        // Position is written local to the parent, but rotation goes to world-space eulerAngles. A
        // rotated parent therefore moves the model's position but does not enter its orientation.
        // ROT_H2U's result is multiplied by Rad2Deg, so it is taken as radians.
        mGameObject.transform.localPosition = Map.POS_H2U(posH);
        mGameObject.transform.eulerAngles = Mathf.Rad2Deg * Map.ROT_H2U(rotH);
    }
}
