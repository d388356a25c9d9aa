/*
 * Drives the editor through scripted sessions, one behaviour per test, plus one direct check of
 * the coordinate formatter. Each session starts from HostRun.Sample(). Run takes newline-separated
 * commands such as click, type, mouse, key and show, and returns the text the run printed, log
 * lines included. Show picks one object's dump out of that text, and ProjectFile reads a file of
 * the open project.
 */
using System.IO;
using Xunit;

/// <summary>
/// Results that were once wrong; each test failed before its fix.
/// </summary>
public class RegressionTests
{
    [Fact]
    public void DegreesAndDecimalMinutesWithSpaces()
    {
        // 12.5 degrees is 12 degrees and 0.5 × 60 = 30 minutes, printed with three decimals after
        // a space.
        Assert.Equal("12 30.000", MyMath.coords_Decimal2DMMStr(12.5, true));
    }

    [Fact]
    public void SavedPresetKeepsTheRotationItsDialogSet()
    {
        HostRun host = HostRun.Sample();
        // Clicks View1's cube in the map, sets rZ to 90 in the presets edit dialog, confirms and
        // saves. The check below turns a printed -0 into 0, so the sign of a zero component
        // doesn't matter.
        host.Run("mouse 0 Map/Presets/View1/preset_cube\nclick Button_mm_presets\nclick Button_mi_presets_edit\ntype InputField_rZ 90\nclick Button_OK\nclick Button_mm_file\nclick Button_mi_file_save");
        // 90 degrees about the map's z is -90 about Unity's y; saved back as -270 degrees in radians
        Assert.Contains("View1 , 0,-5,3 , 0,0,-4.712389", host.ProjectFile("presets.csv").Replace("-0,", "0,"));
        // Read back, the preset's euler y is 270, the same angle as -90 within 0 to 360.
        string output = host.Run("show Map/Presets/View1");
        HostRun.Near(new[] { 0f, 270f, 0f }, HostRun.Vector(HostRun.Show(output, "Map/Presets/View1"), "euler"));
    }

    [Fact]
    public void ObstacleListHoldsANewObstacleAsSoonAsItIsAdded()
    {
        // Adds an obstacle from the toolbar, leaves with Escape and clicks the map's Tree
        // obstacle. In the same run the new entry must already head the list and selection 0 must
        // be logged.
        string output = HostRun.Sample().Run("click ToolbarObstacles/Button_add\nkey Escape\nmouse 0 Map/Obstacles/Tree/obstacle_cube\nshow ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button/Text 1");
        Assert.Contains("text=New obstacle", HostRun.Show(output, "ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button/Text"));
        Assert.Contains("ToolbarObstaclesScript.ArrangeSelected selected obstacle:0", output);
    }

    [Fact]
    public void OpeningAnotherProjectLeavesNoneOfThePreviousObjects()
    {
        HostRun host = HostRun.Sample();
        // An empty folder under the host's data folder is opened as a project with no objects.
        string empty = Path.Combine(host.mData, "empty");
        Directory.CreateDirectory(empty);
        // (400, 248) is where P1's glass shows from the default camera
        string output = host.Run("click Button_mm_file\nclick Button_mi_file_open\ntype InputField_Path " + empty + "\nclick Button_Load\nmouse 0 400 248\nshow TextInfo");
        // A click at that spot must hit nothing once the empty project has replaced the sample
        // objects.
        Assert.Contains("text=Nothing selected", HostRun.Show(output, "TextInfo"));
    }

    [Fact]
    public void ExitRightAfterALoadQuitsAndWithChangesWaitsForItsAnswer()
    {
        HostRun host = HostRun.Sample();
        // Nothing has changed yet, so exit shows no confirm dialog and the quit goes ahead.
        string loaded = host.Run("click Button_mm_file\nclick Button_mi_file_exit");
        Assert.DoesNotContain("PanelConfirmScript.ShowDialog", loaded);
        Assert.Contains("host: application quit", loaded);

        // Changing the home base X makes the exit wait for the confirm dialog; its OK must save
        // homebase.txt and only then quit.
        string changed = host.Run("click Button_mm_project\nclick Button_mi_project_homebase\ntype InputField_X 7\nclick Button_OK\n"
            + "click Button_mm_file\nclick Button_mi_file_exit\nclick Button_OK");
        Assert.Contains("\n7,2,0,", host.ProjectFile("homebase.txt"));
        Assert.True(changed.IndexOf("PanelConfirmScript.onButtonOKClick") < changed.IndexOf("host: application quit"));
    }

    [Fact]
    public void MenuAddSelectsTheNewObstacleForTheMenuItemsAndTheInfo()
    {
        // The info text must name the new obstacle, and the delete item must turn interactable.
        string output = HostRun.Sample().Run("click Button_mm_obstacles\nclick Button_mi_obstacles_add\nclick Button_OK\nshow TextInfo\nshow Button_mi_obstacles_delete");
        Assert.Contains("text=Obstacle name:  New obstacle", HostRun.Show(output, "TextInfo"));
        Assert.Contains("interactable=True", HostRun.Show(output, "Button_mi_obstacles_delete"));
    }
}
