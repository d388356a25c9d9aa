using System.IO;
using Xunit;

/// <summary>
/// Four slips that gave wrong results; each test failed before its mend.
/// </summary>
public class SlipTests
{
    [Fact]
    public void DegreesAndDecimalMinutesWithSpaces()
    {
        Assert.Equal("12 30.000", MyMath.coords_Decimal2DMMStr(12.5, true));
    }

    [Fact]
    public void SavedPresetKeepsTheRotationItsDialogSet()
    {
        HostRun host = HostRun.Sample();
        host.Run("mouse 0 Map/Presets/View1/preset_cube\nclick Button_mm_presets\nclick Button_mi_presets_edit\ntype InputField_rZ 90\nclick Button_OK\nclick Button_mm_file\nclick Button_mi_file_save");
        // 90 degrees about the map's z is -90 about Unity's y; saved back as -270 degrees in radians
        Assert.Contains("View1 , 0,-5,3 , 0,0,-4.712389", host.ProjectFile("presets.csv").Replace("-0,", "0,"));
        string output = host.Run("show Map/Presets/View1");
        HostRun.Near(new[] { 0f, 270f, 0f }, HostRun.Vector(HostRun.Show(output, "Map/Presets/View1"), "euler"));
    }

    [Fact]
    public void ObstacleListHoldsANewObstacleAsSoonAsItIsAdded()
    {
        string output = HostRun.Sample().Run("click ToolbarObstacles/Button_add\nkey Escape\nmouse 0 Map/Obstacles/Tree/obstacle_cube\nshow ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button/Text 1");
        Assert.Contains("text=New obstacle", HostRun.Show(output, "ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button/Text"));
        Assert.Contains("ToolbarObstaclesScript.ArrangeSelected selected obstacle:0", output);
    }

    [Fact]
    public void OpeningAnotherProjectLeavesNoneOfThePreviousObjects()
    {
        HostRun host = HostRun.Sample();
        string empty = Path.Combine(host.mData, "empty");
        Directory.CreateDirectory(empty);
        // (400, 248) is where P1's glass shows from the default camera
        string output = host.Run("click Button_mm_file\nclick Button_mi_file_open\ntype InputField_Path " + empty + "\nclick Button_Load\nmouse 0 400 248\nshow TextInfo");
        Assert.Contains("text=Nothing selected", HostRun.Show(output, "TextInfo"));
    }
}
