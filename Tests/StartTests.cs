/*
 * Starts fresh hosts with new HostRun() instead of the sample. It checks what the first start
 * creates and prints, that a later start reuses the created folder, how toasts stack and fade over
 * time, and that the frame loop starts the drone device only once.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartMakesTheDefaultProjectAndALaterStartLoadsTheKeptFolder()
    {
        HostRun host = new HostRun();
        string first = host.Run("show TextInfo\nclick Button_mm_file\nshow Panel_mm_file\nshow Map/Drone\nshow Map/HomeBase");
        Assert.Contains("Map.LoadProject Project folder created", first);
        // The check takes the first folder under the data path as the created project.
        string folder = Directory.GetDirectories(host.mData)[0];
        foreach (string name in new[] { "config.txt", "panels.csv", "homebase.txt", "wiring.txt", "obstacles.csv", "presets.csv" })
            Assert.True(File.Exists(Path.Combine(folder, name)), name);
        Assert.Contains("message=Project " + folder + " loaded", first);
        Assert.Contains("message=Loaded 0 panels", first);
        Assert.Contains("active=True", HostRun.Show(first, "Panel_mm_file"));
        Assert.Contains("active=False", HostRun.Show(first, "Map/Drone"));
        Assert.Contains("ToolbarWiringScript.pupulateTreeview", first);
        Assert.Contains("ToolbarObstaclesScript.pupulateTreeview", first);

        // One obstacle line written into the kept folder must show as the first list entry on the
        // next Run, so that run must have loaded this folder.
        File.WriteAllText(Path.Combine(folder, "obstacles.csv"), "Shed, 1,1,0, 1,1,1\n");
        string second = host.Run("show ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button/Text\nshow ToolbarWiring/ScrollView/Viewport/Content/ListEntryL1(Clone)/Button/Text 1");
        Assert.DoesNotContain("Previous project not found", second);
        Assert.Contains("text=Shed", HostRun.Show(second, "ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button/Text"));
    }

    [Fact]
    public void ToastsStackWhileShownAndFadeOutAfterFiveSeconds()
    {
        // Axes is toggled twice, 5.5 seconds apart. The first toast comes while the start's toasts
        // still show, and the second comes after all of them have faded.
        string output = new HostRun().Run("show Toast/ToastText\nclick Button_mm_view\nclick Button_mi_view_axes\nwait 5.5\nclick Button_mm_view\nclick Button_mi_view_axes");
        Assert.Contains("text=Loaded project config file", HostRun.Show(output, "Toast/ToastText"));
        // The eight toasts of the start are still shown, each reserving 3 above the bottom margin
        Assert.Contains("MyToast ymax=24   message=Coordinate system visible: False", output);
        Assert.Contains("MyToast ymax=0   message=Coordinate system visible: True", output);
    }

    [Fact]
    public void FrameLoopStartsTheDroneDeviceOnce()
    {
        // Three seconds of frames must log the drone device's Start just once.
        string output = new HostRun().Run("wait 3");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "DeviceDrone.Start"));
    }
}
