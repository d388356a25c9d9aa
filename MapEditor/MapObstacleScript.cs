/*
 * Creates and drives a selectable box obstacle. The static factory builds an empty root at a
 * position converted by Map.POS_H2U, gives it a scaled cube child, attaches this component and
 * applies the material. SetSelected and setParams then change the look and placement of that same
 * root and cube.
 */
using UnityEngine;

public class MapObstacleScript : MonoBehaviour
{
    public Map mMap;

    /// <summary>
    /// Loaded once, when the class is first initialised, and shared by every obstacle; selection
    /// only swaps which shared material the cube uses.
    /// </summary>
    private static Material mMaterial_obstacle =
        Resources.Load("Materials/Material_obstacle", typeof(Material)) as Material;

    private static Material mMaterial_obstacle_selected =
        Resources.Load("Materials/Material_obstacle_selected", typeof(Material)) as Material;

    public string mName = "";

    public bool mSelected;

    public GameObject mGameObject_cube;

    public static MapObstacleScript InstatiateMapObstacle
        (GameObject aParent, Map aMap, string aName, Vector3 aPos, Vector3 aSize)
    {

        GameObject mGameObject = new GameObject(aName);
        // With worldPositionStays false the root takes the parent's rotation and scale.
        mGameObject.transform.SetParent(aParent.transform, false);
        mGameObject.transform.localPosition = Map.POS_H2U(aPos);


        GameObject mGameObject_cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mGameObject_cube.name = "obstacle_cube";
        mGameObject_cube.transform.SetParent(mGameObject.transform, false);
        // The size goes through the same POS_H2U conversion as positions, so each dimension lands
        // on the Unity axis its matching coordinate would.
        mGameObject_cube.transform.localScale = Map.POS_H2U(aSize);
        mGameObject_cube.GetComponent<MeshRenderer>().material = mMaterial_obstacle;

        MapObstacleScript mMapObstacle = mGameObject.AddComponent<MapObstacleScript>();
        mMapObstacle.mMap = aMap;
        mMapObstacle.mName = aName;
        mMapObstacle.mGameObject_cube = mGameObject_cube;
        // mSelected is still false on a freshly added component, so the cube gets the normal
        // material here.
        mMapObstacle.arrange_material();

        return mMapObstacle;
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

    public void setParams(float ax, float ay, float az, float adx, float ady, float adz)
    {
        // Moves the root and resizes only the cube; the root's own scale stays as it was at
        // creation.
        transform.localPosition = Map.POS_H2U(new Vector3(ax, ay, az));
        mGameObject_cube.transform.localScale = Map.POS_H2U(new Vector3(adx, ady, adz));
    }

    public void arrange_material()
    {
        if (mSelected)
        {
            mGameObject_cube.GetComponent<MeshRenderer>().material = mMaterial_obstacle_selected;
        }
        else
        {
            mGameObject_cube.GetComponent<MeshRenderer>().material = mMaterial_obstacle;
        }
    }

}
