/*
 * Builds simple 3D markers as new child GameObjects of a given parent: a straight line drawn by a
 * LineRenderer, a square pyramid from a hand-built mesh, and an arrow whose shaft is a cylinder
 * primitive and whose head is a pyramid made by DrawPyramyd. Each method returns the new root
 * object to the caller, and the static colors are opaque presets that can be passed as aColor.
 */
using UnityEngine;

public static class MyGraphUtils
{
    /// <summary>
    /// Every plain color uses channels of 0, 0.5 or 1. The first group of _LIGHT colors turns the 0
    /// channels into 0.5, so COLOR_RED_LIGHT is (1, 0.5, 0.5). The second group raises the 0.5
    /// channels to 0.75, so COLOR_MAROON_LIGHT is (0.75, 0, 0).
    /// </summary>
    public static Color COLOR_BLACK = new Color(0f, 0f, 0f, 1f);
    public static Color COLOR_WHITE = new Color(1f, 1f, 1f, 1f);
    public static Color COLOR_RED = new Color(1f, 0f, 0f, 1f);
    public static Color COLOR_LIME = new Color(0f, 1f, 0f, 1f);
    public static Color COLOR_BLUE = new Color(0f, 0f, 1f, 1f);
    public static Color COLOR_AQUA = new Color(0f, 1f, 1f, 1f);
    public static Color COLOR_FUCHSIA = new Color(1f, 0f, 1f, 1f);
    public static Color COLOR_YELLOW = new Color(1f, 1f, 0f, 1f);
    public static Color COLOR_MAROON = new Color(0.5f, 0f, 0f, 1f);
    public static Color COLOR_GREEN = new Color(0f, 0.5f, 0f, 1f);
    public static Color COLOR_NAVY = new Color(0f, 0f, 0.5f, 1f);
    public static Color COLOR_TEAL = new Color(0f, 0.5f, 0.5f, 1f);
    public static Color COLOR_PURPLE = new Color(0.5f, 0f, 0.5f, 1f);
    public static Color COLOR_OLIVE = new Color(0.5f, 0.5f, 0f, 1f);
    public static Color COLOR_GRAY = new Color(0.5f, 0.5f, 0.5f, 1f);
    public static Color COLOR_RED_LIGHT = new Color(1f, 0.5f, 0.5f, 1f);
    public static Color COLOR_LIME_LIGHT = new Color(0.5f, 1f, 0.5f, 1f);
    public static Color COLOR_BLUE_LIGHT = new Color(0.5f, 0.5f, 1f, 1f);
    public static Color COLOR_AQUA_LIGHT = new Color(0.5f, 1f, 1f, 1f);
    public static Color COLOR_FUCHSIA_LIGHT = new Color(1f, 0.5f, 1f, 1f);
    public static Color COLOR_YELLOW_LIGHT = new Color(1f, 1f, 0.5f, 1f);
    public static Color COLOR_MAROON_LIGHT = new Color(0.75f, 0f, 0f, 1f);
    public static Color COLOR_GREEN_LIGHT = new Color(0f, 0.75f, 0f, 1f);
    public static Color COLOR_NAVY_LIGHT = new Color(0f, 0f, 0.75f, 1f);
    public static Color COLOR_TEAL_LIGHT = new Color(0f, 0.75f, 0.75f, 1f);
    public static Color COLOR_PURPLE_LIGHT = new Color(0.75f, 0f, 0.75f, 1f);
    public static Color COLOR_OLIVE_LIGHT = new Color(0.75f, 0.75f, 0f, 1f);
    public static Color COLOR_GRAY_LIGHT = new Color(0.75f, 0.75f, 0.75f, 1f);

    public static GameObject DrawLine(GameObject aParent, Vector3 aP0, Vector3 aP1, float aWidth, Color aColor)
    {
        GameObject G = new GameObject();
        // Passing false keeps the new object's local values, and the next line then places it at
        // aP0 in world space.
        G.transform.SetParent(aParent.transform, false);
        G.transform.position = aP0;
        G.AddComponent<LineRenderer>();
        // A LineRenderer starts with two positions, so indices 0 and 1 can be set without changing
        // positionCount.
        var lr = G.GetComponent<LineRenderer>();
        // Reading .material gives this renderer its own material instance, so the color does not
        // change other lines.
        lr.material.color = aColor;
        lr.startWidth = aWidth;
        lr.endWidth = aWidth;
        // The LineRenderer uses world space by default, so aP0 and aP1 are world coordinates
        // whatever the parent's transform is.
        lr.SetPosition(0, aP0);
        lr.SetPosition(1, aP1);

        return G;
    }

    public static GameObject DrawPyramyd(GameObject aParent, float aWidth, float aHeight, Color aColor)
    {
        // The pivot is the centre of the base: the apex is at (0, aHeight, 0) and the square base
        // lies in the local y = 0 plane.
        GameObject GPyramyd = new GameObject();
        GPyramyd.transform.SetParent(aParent.transform, false);
        GPyramyd.AddComponent<MeshRenderer>();
        GPyramyd.GetComponent<Renderer>().material.color = aColor;
        var fm = GPyramyd.AddComponent<MeshFilter>();
        fm.mesh = new Mesh();
        fm.mesh.Clear();
        // Index 0 is the apex and indices 1 to 4 are the base corners going around. With aWidth 2,
        // the corners sit at x and z = ±1.
        fm.mesh.vertices = new Vector3[] { new Vector3(0f, aHeight, 0f), new Vector3(-aWidth / 2, 0f, -aWidth / 2), new Vector3(aWidth / 2, 0f, -aWidth / 2), new Vector3(aWidth / 2, 0f, aWidth / 2), new Vector3(-aWidth / 2, 0f, aWidth / 2) };
        // Six triangles: four sides that share the apex, then two that cover the base. The index
        // order in each triple sets which way that face points.
        fm.mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2, 0, 4, 3, 0, 1, 4, 1, 2, 3, 1, 3, 4 };
        // The faces share their vertices, so the recalculated normals are averaged across the
        // edges and the shading comes out smooth rather than faceted.
        fm.mesh.RecalculateNormals();
        fm.mesh.RecalculateBounds();
        fm.mesh.Optimize();

        return GPyramyd;
    }

   public static GameObject DrawVelos(GameObject aParent, float aWidth, float aHeight, Color aColor)
    {
        // Makes an arrow along local +y with its tail at the origin and its tip at aHeight.
        GameObject GVelos = new GameObject();
        GVelos.transform.SetParent(aParent.transform, false);

        // The head's size comes from aWidth alone. For example, aWidth 0.1 and aHeight 1 give a
        // head 0.2 wide and 0.3 tall, and a shaft 0.7 long.
        float aheadwidth = aWidth * 2f;
        float aheadheight = aWidth * 3f;
        float ashaftwidth = aWidth;

        float ashaftlength = aHeight - aheadheight;

        var GCyl = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        GCyl.transform.SetParent(GVelos.transform, false);
        GCyl.GetComponent<Renderer>().material.color = aColor;
        GCyl.transform.localPosition = new Vector3(0, 0, 0);
        // Unity's cylinder primitive is 2 units tall and 1 unit across, so a y scale of half the
        // length gives the full length. The translate then lifts the cylinder so its bottom sits
        // at the origin.
        GCyl.transform.localScale = new Vector3(ashaftwidth, ashaftlength * 0.5f, ashaftwidth);
        GCyl.transform.Translate(new Vector3(0, ashaftlength * 0.5f, 0));

        var GPyramyd = DrawPyramyd(GVelos, aheadwidth, aheadheight, aColor);
        // The head's base is placed at the top of the shaft. ashaftlength is positive only when
        // aHeight > 3 * aWidth.
        GPyramyd.transform.Translate(new Vector3(0, ashaftlength, 0));

        return GVelos;
    }


}
