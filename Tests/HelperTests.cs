/*
 * Checks the helper layer directly, without typed commands. MyMath results are compared with fixed
 * numbers, to a stated number of decimals. MyUtils is checked for expression parsing, the
 * timestamp, canvas lookup and copying a resource file. MyGraphUtils, MapDrone and Map are checked
 * through the objects they build under a parent made in the test. Only the ClearProject check
 * advances the engine, by one Engine.Step before it counts the children that are left.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// The helpers that other code calls: pure math, and the ones that build objects in the engine.
/// </summary>
public class HelperTests
{
    /// <summary>
    /// An empty component that gives Map.Init the MonoBehaviour it takes.
    /// </summary>
    public class Holder : MonoBehaviour { }

    [Fact]
    public void MyMathUnitsAnglesAndFilters()
    {
        // Each pair converts there and back, so the product must come to 1, to 4 decimals.
        Assert.Equal(1.0, MyMath.M2FT * MyMath.FT2M, 4);
        Assert.Equal(1.0, MyMath.KNOTS2KMPH * MyMath.KMPH2KNOTS, 4);
        // -30 gets 360 added to give 330. In the next check, 190 has 360 taken off to give -170.
        Assert.Equal(330.0, MyMath.fangle_arrange_0_360(-30), 9);
        Assert.Equal(-170.0, MyMath.fangle_arrange_m180_p180(190), 9);
        // 10 - 30 = -20 wraps to 340. In the next check, 10 - 350 = -340 wraps to 20.
        Assert.Equal(340.0, MyMath.fangle_dif_0_360(10, 30), 9);
        Assert.Equal(20.0, MyMath.fangle_dif_m180_p180(10, 350), 9);
        Assert.Equal(1.5 * Math.PI, MyMath.fangle_arrange_0_2PI(-0.5 * Math.PI), 9);
        Assert.Equal(1.5 * Math.PI, MyMath.fangle_dif_0_2PI(0, 0.5 * Math.PI), 9);
        // -PI maps to +PI, so the upper end of the range is the one kept.
        Assert.Equal(Math.PI, MyMath.fangle_arrange_mPI_pPI(-Math.PI), 9);
        Assert.Equal(-0.5 * Math.PI, MyMath.fangle_dif_mPI_pPI(0, 0.5 * Math.PI), 9);
        // A weight of 0.1 between the inputs 10 and 0 gives 1.
        Assert.Equal(1.0, MyMath.filter_iir(10, 0, 0.1), 9);
        // The two angles lie on either side of the wrap, so the filtered value is 0 and not the
        // plain average of 180.
        Assert.Equal(0.0, MyMath.filter_iir_0_360(10, 350, 0.5), 9);
        Assert.Equal(180.0, MyMath.filter_iir_m180_p180(170, -170, 0.5), 9);
        Assert.Equal(0.0, MyMath.filter_iir_0_2PI(0.1, 2 * Math.PI - 0.1, 0.5), 9);
        Assert.Equal(Math.PI, MyMath.filter_iir_mPI_pPI(Math.PI - 0.1, -Math.PI + 0.1, 0.5), 9);
        Assert.Equal(0.0, MyMath.getAltitudeFromPressDiff(1013.25, 1013.25), 9);
        Assert.Equal(2.35, MyMath.myRound(2.346, 2), 9);
        // 7 is clamped to the top of the range [0, 5].
        Assert.Equal(5.0, MyMath.limit_range(7, 0, 5), 9);
    }

    [Fact]
    public void MyMathCoordinatesDistancesRotationsAndMercator()
    {
        // S makes the value negative, and the part after the colon is minutes: -(10 + 30/60) =
        // -10.5.
        Assert.Equal(-10.5, MyMath.coords_Str2Decimal("S 10:30"), 9);
        // 12 + 30/60 + 15/3600 = 12.5041667 degrees.
        Assert.Equal(12.50416667, MyMath.coords_Str2Decimal("N 12°30'15\""), 6);
        // 0.5083 degrees is 30.498', and 0.498' is 29.88". The seconds print as 29, so the
        // fraction is dropped and not rounded.
        Assert.Equal("12°30'29\"", MyMath.coords_Decimal2DMSStr(12.5083, false));
        Assert.Equal("12 30 29", MyMath.coords_Decimal2DMSStr(12.5083, true));
        Assert.Equal("12°30.000'", MyMath.coords_Decimal2DMMStr(12.5, false));
        // Between -1 and 0 the sign stays; spaces separate the parts
        Assert.Equal("-0 30 0", MyMath.coords_Decimal2DMSStr(-0.5, true));
        Assert.Equal("-0°30.000'", MyMath.coords_Decimal2DMMStr(-0.5, false));
        // The round trip loses the dropped fraction of a second: -12.5083 comes back as
        // -12.508055.
        Assert.Equal(-12.50805556, MyMath.coords_Str2Decimal(MyMath.coords_Decimal2DMSStr(-12.5083, true)), 6);
        // One degree of latitude at the equator is checked to the whole metre.
        Assert.Equal(111194.9, MyMath.calculateDistance_m(0, 0, 1, 0), 0);
        Assert.Equal(0.5 * Math.PI, MyMath.getbearing(0, 0, 0, 0.01), 9);
        (double x, double y, double z) = MyMath.rotate_around_gz(1, 0, 0, 0.5 * Math.PI);
        Assert.Equal((0.0, 1.0, 0.0), (Math.Round(x, 9), Math.Round(y, 9), Math.Round(z, 9)));
        (x, y, z) = MyMath.rotate_around_gx(0, 1, 0, 0.5 * Math.PI);
        Assert.Equal((0.0, 0.0, 1.0), (Math.Round(x, 9), Math.Round(y, 9), Math.Round(z, 9)));
        (x, y, z) = MyMath.rotate_around_gy(0, 0, 1, 0.5 * Math.PI);
        Assert.Equal((1.0, 0.0, 0.0), (Math.Round(x, 9), Math.Round(y, 9), Math.Round(z, 9)));
        // Mercator x at 180 degrees of longitude is checked to the centimetre.
        Assert.Equal(20037508.34, MyMath.lon2x(180), 2);
        Assert.Equal(0.0, MyMath.lat2y(0), 3);
        // Mercator y is odd, so opposite latitudes give opposite values.
        Assert.Equal(-MyMath.lat2y(45), MyMath.lat2y(-45), 6);
    }

    [Fact]
    public void MyUtilsParseTimestampCanvasAndResourceCopy()
    {
        // ParseMath takes products and quotients of a number and pi, in either case, as well as a
        // leading minus or space. Its float result is compared to 5 decimals.
        Assert.Equal(2.35619449f, MyUtils.ParseMath("3*PI/4"), 5);
        Assert.Equal(3.92699082f, MyUtils.ParseMath("5*pi/4"), 5);
        Assert.Equal(5.49778714f, MyUtils.ParseMath("7*pi/4"), 5);
        Assert.Equal(0.78539816f, MyUtils.ParseMath("pi/4"), 5);
        Assert.Equal(4.71238898f, MyUtils.ParseMath("3*pi/2"), 5);
        Assert.Equal(1.57079633f, MyUtils.ParseMath("pi/2"), 5);
        Assert.Equal(6.28318531f, MyUtils.ParseMath("2*pi"), 5);
        Assert.Equal(-3.14159265f, MyUtils.ParseMath("-pi"), 5);
        Assert.Equal(1.5f, MyUtils.ParseMath(" 1.5"), 5);
        // The timestamp must be no more than 5 seconds behind local now, counted in seconds since
        // 1970.
        Assert.InRange(MyUtils.get_timestamp(), (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - 5, (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject child = new GameObject("Child");
        child.transform.SetParent(canvas.transform, false);
        GameObject grandchild = new GameObject("Grandchild");
        grandchild.transform.SetParent(child.transform, false);
        // GetCanvas climbs two parents to reach the Canvas. An object with no Canvas above it
        // gives null.
        Assert.Same(canvas.GetComponent<Canvas>(), MyUtils.GetCanvas(grandchild));
        Assert.Null(MyUtils.GetCanvas(new GameObject("Alone")));

        // A fresh folder under a random name, with a "sub" folder that doesn't exist yet, so the
        // copy has to create the folders itself.
        string dir = Path.Combine(Path.GetTempPath(), "mapeditor-copy-" + Guid.NewGuid().ToString("N"), "sub");
        Assert.True(MyUtils.CopyTextFileFromResource("wiring.txt", "sample_project", dir));
        Assert.StartsWith("; wiring.txt", File.ReadAllText(Path.Combine(dir, "wiring.txt")));
        // An unknown resource returns false and leaves no file behind.
        Assert.False(MyUtils.CopyTextFileFromResource("missing.txt", "sample_project", dir));
        Assert.False(File.Exists(Path.Combine(dir, "missing.txt")));
    }

    [Fact]
    public void MyGraphUtilsLinePyramidAndArrow()
    {
        GameObject parent = new GameObject("Parent");
        // The line starts at the object's own position, and its second point is the end given.
        LineRenderer line = MyGraphUtils.DrawLine(parent, new Vector3(1, 2, 3), new Vector3(4, 5, 6), 0.5f, Color.red).GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(1, 2, 3), line.transform.position);
        Assert.Equal(new Vector3(4, 5, 6), line.mPositions[1]);
        Assert.Equal(Color.red, line.material.color);
        Assert.Equal(0.5f, line.endWidth);

        Mesh mesh = MyGraphUtils.DrawPyramyd(parent, 2, 3, Color.gray).GetComponent<MeshFilter>().mesh;
        // The apex is at height 3, and the base is a 2 by 2 square centred under it. The 18
        // indices make six triangles.
        Assert.Equal(new[] { new Vector3(0, 3, 0), new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, 1), new Vector3(-1, 0, 1) }, mesh.vertices);
        Assert.Equal(18, mesh.triangles.Length);

        // aWidth 1, aHeight 10: a 7 long shaft from 0 and a 3 high head on top of it
        GameObject arrow = MyGraphUtils.DrawVelos(parent, 1, 10, Color.blue);
        Transform shaft = arrow.transform.GetChild(0), head = arrow.transform.GetChild(1);
        Assert.Equal(new Vector3(1, 3.5f, 1), shaft.localScale);
        Assert.Equal(new Vector3(0, 3.5f, 0), shaft.localPosition);
        Assert.Equal(new Vector3(0, 7, 0), head.localPosition);
        Assert.Equal(3f, head.GetComponent<MeshFilter>().mesh.vertices[0].y);
    }

    [Fact]
    public void MapDroneAndMapPoseAndClearProject()
    {
        GameObject parent = new GameObject("DroneParent");
        MapDrone drone = new MapDrone();
        drone.CreateGameObjects(parent);
        Transform model = parent.transform.Find("drone");
        // The model is found by name under the parent, and it has 9 parts.
        Assert.Equal(9, model.childCount);
        // map (1,2,3) is Unity (1,3,2); a map z turn of pi/2 is -90 degrees about Unity's y
        drone.SetPose(1, 2, 3, 0, 0, 0.5f * Mathf.PI);
        HostRun.Near(new[] { 1f, 3f, 2f }, new[] { model.position.x, model.position.y, model.position.z });
        Assert.Equal(270f, model.eulerAngles.y, 3);

        Map map = new Map();
        map.Init(new GameObject("Holder").AddComponent<Holder>());
        map.InitGameObjects();
        // The drone parent stays hidden until a pose is first set.
        Assert.False(map.mGOParentDrone.activeSelf);
        map.SetDronePose(1, 2, 3, 0, 0, 0.5f * Mathf.PI);
        Assert.True(map.mGOParentDrone.activeSelf);
        Assert.Equal(new Vector3(1, 3, 2), map.mGOParentDrone.transform.localPosition);
        Assert.Equal(270f, map.mGOParentDrone.transform.eulerAngles.y, 3);

        map.mProjectFolder = "somewhere";
        map.SetHomeBase(4, 5, 6, 1);
        map.mObstacles.Add(MapObstacleScript.InstatiateMapObstacle(map.mGOParentObstacles, map, "Tree", new Vector3(1, 1, 0), new Vector3(1, 1, 1)));
        map.Select(map.mObstacles[0]);
        map.ClearProject();
        // One engine step lets the destroyed obstacle objects go before the count of children is
        // checked.
        Engine.Step();
        Assert.Equal(0, map.mGOParentObstacles.transform.childCount);
        Assert.True(map.mProjectSaved);
        Assert.Null(map.mProjectFolder);
        Assert.Empty(map.mObstacles);
        Assert.Null(map.mObstacleSelected);
        // ClearProject also sets the wiring counts back to zero, and moves the home base and drone
        // to the origin.
        Assert.Equal((0, 0), (map.mNumInverters, map.mNumStringsPerInverter));
        Assert.Equal(Vector3.zero, map.mGOParentHomeBase.transform.localPosition);
        Assert.Equal(Vector3.zero, map.mGOParentDrone.transform.localPosition);
    }
}
