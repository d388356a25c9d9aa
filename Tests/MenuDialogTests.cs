/*
 * Tests the editor by sending it command scripts through HostRun, the way a user would. The checks
 * read back the printed "show" blocks and the project files, and confirm that menus, toolbar
 * buttons and modal dialogs change the map and the saved files. Mi builds the two clicks that
 * reach a menu item. Field pulls one value line out of a show block. Entries drops comment lines
 * from a project file. SameAngle compares headings while ignoring whole turns. Most tests start
 * from HostRun.Sample. Their expected numbers follow map coordinates into the Unity axes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The menu items, toolbar buttons and modal dialogs, driven through the host as a user would.
/// Map values are in map axes (x, y, z up); the scene shows them in Unity axes (x, z, y).
/// </summary>
public class MenuDialogTests
{
    /// <summary>
    /// Under Find's rules this partial path matches the first obstacle list entry's button. A
    /// trailing index in a command picks a later entry.
    /// </summary>
    const string OL = "ToolbarObstacles/ScrollView/Viewport/Content/ListEntryL0(Clone)/Button";
    /// <summary>
    /// In the wiring list, ListEntryL0 entries are inverters and ListEntryL1 entries are strings,
    /// as the checks below read them.
    /// </summary>
    const string WL = "ToolbarWiring/ScrollView/Viewport/Content/";

    /// <summary>
    /// For example, Mi("file", "open") is "click Button_mm_file\nclick Button_mi_file_open\n". The
    /// first click shows the panel, so that its item can be picked.
    /// </summary>
    static string Mi(string aMenu, string aItem) { return "click Button_mm_" + aMenu + "\nclick Button_mi_" + aMenu + "_" + aItem + "\n"; }

    /// <summary>The text, input or dropdown line that the Nth "show PATH" printed.</summary>
    static string Field(string aOutput, string aPath, int aNth = 0)
    {
        // Group 2 is what follows "text=" or "input=". On a dropdown line it is what follows
        // "dropdown ", so that value starts with "value=". Only the first such line of the block
        // is taken, and a block without one gives "".
        return Regex.Match(HostRun.Show(aOutput, aPath, aNth), "\n  (text|input|dropdown)[= ](.*)\n").Groups[2].Value;
    }

    /// <summary>The lines of a project file that are not comments.</summary>
    static string[] Entries(HostRun aHost, string aName)
    {
        // Empty lines and lines starting with ';' are dropped. Only the last two checks use this.
        return aHost.ProjectFile(aName).Split('\n').Where(l => l.Length > 0 && l[0] != ';').ToArray();
    }

    static float Num(string aText) { return float.Parse(aText, CultureInfo.InvariantCulture); }

    /// <summary>Two angles in degrees that give the same heading.</summary>
    static void SameAngle(double aExpected, double aActual)
    {
        // IEEERemainder brings the difference into [-180, 180]. For example, 90 against -270
        // differs by -360, which becomes 0.
        Assert.True(Math.Abs(Math.IEEERemainder(aActual - aExpected, 360)) < 0.01, "expected " + aExpected + " got " + aActual);
    }

    [Fact]
    public void FileOpenLoadsAChosenFolderAndNothingOnCancelOrANonFolder()
    {
        HostRun host = HostRun.Sample();
        string other = Path.Combine(host.mData, "other");
        Directory.CreateDirectory(other);
        File.WriteAllText(Path.Combine(other, "config.txt"), "numInverters = 1\nnumStringsPerInverter = 3\n");
        File.WriteAllText(Path.Combine(other, "panels.csv"), "Q1, 1,1,0, 0,0,0, 2,1\n");
        File.WriteAllText(Path.Combine(other, "obstacles.csv"), "Rock, 2,4,1, 1,1,1\n");
        // The dialog is opened three times. The first time it is cancelled, the second time it is
        // given a file path and the third time a folder.
        string output = host.Run(Mi("file", "open") + "click Button_Cancel\n"
            + Mi("file", "open") + "type InputField_Path " + Path.Combine(other, "config.txt") + "\nclick Button_Load\n"
            + Mi("file", "open") + "type InputField_Path " + other + "\nclick Button_Load\n"
            + "show Map/Obstacles/Rock\nshow " + OL + "/Text\nshow " + WL + "ListEntryL0(Clone)/Button/Text\nshow " + WL + "ListEntryL1(Clone)/Button/Text 2");
        // The browser caption is printed once per opening.
        Assert.Equal(3, Regex.Matches(output, "FileBrowser Select project folder").Count);
        // The start and the one real folder load; Cancel and the file path load nothing
        Assert.Equal(2, Regex.Matches(output, "(?m)^Map\\.LoadProject ").Count);
        Assert.Contains("Map.LoadProject " + other + "\n", output);
        // panels.csv holds one line, Q1.
        Assert.Contains("message=Loaded 1 panels", output);
        // The obstacle at map (2, 4, 1) shows at Unity (2, 1, 4).
        HostRun.Near(new[] { 2f, 1f, 4f }, HostRun.Vector(HostRun.Show(output, "Map/Obstacles/Rock"), "position"));
        Assert.Equal("Rock", Field(output, OL + "/Text"));
        Assert.Equal("Inverter 0", Field(output, WL + "ListEntryL0(Clone)/Button/Text"));
        // There are three strings per inverter, so the third L1 entry, at index 2, is String 0.2.
        Assert.Equal("String 0.2", Field(output, WL + "ListEntryL1(Clone)/Button/Text"));
    }

    [Fact]
    public void FileReloadReadsTheChangedFilesAgain()
    {
        HostRun host = HostRun.Sample();
        // The file editor replaces obstacles.csv with one comment line and one Shed line.
        string output = host.Run(Mi("obstacles", "editfile") + "type InputField_Text ; obstacles.csv\\nShed, 1,2,0, 1,1,1\nclick Button_OK\n"
            + "show " + OL + "/Text\n" + Mi("file", "reload") + "show " + OL + "/Text\nshow Map/Obstacles/Shed");
        // The edited file alone changes nothing on the map; the reload does
        Assert.Equal("Tree", Field(output, OL + "/Text", 0));
        Assert.Equal("Shed", Field(output, OL + "/Text", 1));
        // Both loads report one obstacle: the one at the start with Tree and the reload with Shed.
        Assert.Equal(2, Regex.Matches(output, "message=Loaded 1 obstacles").Count);
        // Shed at map (1, 2, 0) shows at Unity (1, 0, 2).
        HostRun.Near(new[] { 1f, 0f, 2f }, HostRun.Vector(HostRun.Show(output, "Map/Obstacles/Shed"), "position"));
    }

    [Fact]
    public void FileSaveWritesFilesThatLoadBackTheSame()
    {
        HostRun host = HostRun.Sample();
        // With the obstacle selected, Ctrl adds P1, and Obstacles > Delete deletes the selected panels first
        host.Run("mouse 0 Map/Obstacles/Tree/obstacle_cube\nhold LeftControl\nmouse 0 Map/Panels/P1/panel_glass\nrelease LeftControl\n"
            + Mi("obstacles", "delete") + "click Button_OK\n" + Mi("file", "save"));
        Assert.Contains("numInverters = 2\n", host.ProjectFile("config.txt"));
        Assert.Contains("numStringsPerInverter = 2\n", host.ProjectFile("config.txt"));
        // Saved lines separate their groups with " , ". The obstacle sizes 1,1,2 survive
        // unchanged.
        Assert.Contains("Tree , 5,5,0 , 1,1,2\n", host.ProjectFile("obstacles.csv"));
        Assert.Contains("View1 , 0,-5,3 , ", host.ProjectFile("presets.csv"));
        // P1 was deleted, so it is missing from the wiring file. Each entry is an inverter and a
        // string, and -1,-1 stands for neither.
        Assert.EndsWith("\nP2 = 0,1\nP3 = 1,0\nP4 = -1,-1\n", host.ProjectFile("wiring.txt"));
        float[] home = Assert.Single(Entries(host, "homebase.txt")).Split(',').Select(Num).ToArray();
        HostRun.Near(new[] { 1f, 2f, 0f }, home.Take(3).ToArray());
        // The heading is saved in radians. Converted to degrees it must come to 90.
        SameAngle(90, home[3] * 180 / Math.PI);

        // The next run loads the saved files, so these checks show what came back.
        string second = host.Run("show Map/HomeBase\nshow Map/Obstacles/Tree/obstacle_cube\nshow Map/Presets/View1\n"
            + "mouse 0 Map/Panels/P2/panel_glass\nshow TextInfo\nmouse 0 Map/Panels/P4/panel_glass\nshow TextInfo");
        Assert.Contains("message=Loaded 3 panels", second);
        string homeShow = HostRun.Show(second, "Map/HomeBase");
        HostRun.Near(new[] { 1f, 0f, 2f }, HostRun.Vector(homeShow, "position"));
        // A heading of 90 degrees turns Unity's y by -90, which shows as 270.
        HostRun.Near(new[] { 0f, 270f, 0f }, HostRun.Vector(homeShow, "euler"));
        HostRun.Near(new[] { 5f, 0f, 5f }, HostRun.Vector(HostRun.Show(second, "Map/Obstacles/Tree/obstacle_cube"), "position"));
        HostRun.Near(new[] { 1f, 2f, 1f }, HostRun.Vector(HostRun.Show(second, "Map/Obstacles/Tree/obstacle_cube"), "scale"));
        HostRun.Near(new[] { 0f, 3f, -5f }, HostRun.Vector(HostRun.Show(second, "Map/Presets/View1"), "position"));
        // P2 is saved as 0,1, so it shows as 0.1. P4, saved as -1,-1, shows as unassigned.
        Assert.EndsWith("Inv.Str: 0.1", Field(second, "TextInfo", 0));
        Assert.EndsWith("Inv.Str: (unassigned).(unassigned)", Field(second, "TextInfo", 1));
    }

    [Fact]
    public void FileExitWithUnsavedChangesQuitsUnsavedOnCancel()
    {
        HostRun host = HostRun.Sample();
        string before = host.ProjectFile("homebase.txt");
        // Changing X leaves the project unsaved. Exit then asks to save, and Cancel quits without
        // writing.
        string changed = host.Run(Mi("project", "homebase") + "type InputField_X 7\nclick Button_OK\n" + Mi("file", "exit") + "show Text_Caption\nclick Button_Cancel");
        Assert.Equal("Save project before exiting?", Field(changed, "Text_Caption"));
        Assert.Contains("host: application quit", changed);
        Assert.Equal(before, host.ProjectFile("homebase.txt"));
    }

    [Fact]
    public void ViewItemsHideTheirObjectAndClearTheirCheckMark()
    {
        // Each tuple is a View item, the object that item hides and the toast text it shows.
        var items = new[] {
            ("axes", "Map/Axes", "Coordinate system"), ("ground", "Map/Cube", "Ground"), ("info", "TextInfo", "Selection info"),
            ("toolbarnav", "ToolbarNav", "Navigation toolbar"), ("toolbarwiring", "ToolbarWiring", "Wiring toolbar"),
            ("toolbarobstacles", "ToolbarObstacles", "Obstacles toolbar") };
        string output = HostRun.Sample().Run(string.Concat(items.Select(i =>
            "show " + i.Item2 + "\n" + Mi("view", i.Item1) + "show Button_mi_view_" + i.Item1 + "/Text_check\nshow " + i.Item2 + "\n")));
        foreach ((string item, string path, string toast) in items)
        {
            Assert.Contains("active=True", HostRun.Show(output, path, 0));
            Assert.Contains("active=False", HostRun.Show(output, path, 1));
            Assert.Contains("active=False", HostRun.Show(output, "Button_mi_view_" + item + "/Text_check"));
            Assert.Contains("message=" + toast + " visible: False", output);
        }
    }

    [Fact]
    public void HomeBaseDialogShowsAndSetsPositionAndHeading()
    {
        // The dialog opens on the sample home base, (1, 2, 0) with a heading of 90. It is then
        // given new values.
        string output = HostRun.Sample().Run(Mi("project", "homebase") + "show InputField_X\nshow InputField_Y\nshow InputField_Z\nshow InputField_Ez\n"
            + "type InputField_X 4\ntype InputField_Y -3\ntype InputField_Z 0.5\ntype InputField_Ez 30\nclick Button_OK\nshow Map/HomeBase");
        HostRun.Near(new[] { 1f, 2f, 0f }, new[] { "X", "Y", "Z" }.Select(f => Num(Field(output, "InputField_" + f))).ToArray());
        SameAngle(90, Num(Field(output, "InputField_Ez")));
        // Map (4, -3, 0.5) is Unity (4, 0.5, -3); a heading of 30 degrees turns Unity's y by -30
        string home = HostRun.Show(output, "Map/HomeBase");
        HostRun.Near(new[] { 4f, 0.5f, -3f }, HostRun.Vector(home, "position"));
        // A heading of 30 turns Unity's y by -30, which shows as 330.
        HostRun.Near(new[] { 0f, 330f, 0f }, HostRun.Vector(home, "euler"));
    }

    [Fact]
    public void WiringConfigShowsTheCountsAndRebuildsTheWiringList()
    {
        // The counts show the sample's 2 and 2 and are then set to 3 inverters and 1 string.
        string output = HostRun.Sample().Run(Mi("wiring", "config") + "show InputField_Inverters\nshow InputField_Strings\n"
            + "type InputField_Inverters 3\ntype InputField_Strings 1\nclick Button_OK\n"
            + "show " + WL + "ListEntryL0(Clone)/Button/Text 2\nshow " + WL + "ListEntryL1(Clone)/Button/Text 2");
        Assert.Equal("2", Field(output, "InputField_Inverters"));
        Assert.Equal("2", Field(output, "InputField_Strings"));
        // Three inverters with one string each: the third of each kind
        Assert.Equal("Inverter 2", Field(output, WL + "ListEntryL0(Clone)/Button/Text"));
        Assert.Equal("String 2.0", Field(output, WL + "ListEntryL1(Clone)/Button/Text"));
    }

    [Fact]
    public void WiringEditShowsAMixedSelectionAndAssignsTheChosenInverterAndString()
    {
        // A click selects P1, and a Ctrl-click adds P3 to the selection.
        const string select = "mouse 0 Map/Panels/P1/panel_glass\nhold LeftControl\nmouse 0 Map/Panels/P3/panel_glass\nrelease LeftControl\n";
        // Index 2 in each dropdown is Inverter 1 and String 1. The second selection then reads
        // back what was assigned.
        string output = HostRun.Sample().Run(select + Mi("wiring", "edit") + "show Text_Name\nshow Dropdown_Inverter\nshow Dropdown_String\n"
            + "choose Dropdown_Inverter 2\nchoose Dropdown_String 2\nclick Button_OK\n" + select + "show TextInfo");
        Assert.Equal("2 panels selected", Field(output, "Text_Name"));
        // P1 is on 0.0 and P3 on 1.0: the inverters differ, the string is the same
        Assert.Equal("value=0 options=(varies)|Inverter 0|Inverter 1", Field(output, "Dropdown_Inverter"));
        // Both panels share String 0, so the value is 1, which is that option and not "(varies)".
        Assert.Equal("value=1 options=(varies)|String 0|String 1", Field(output, "Dropdown_String"));
        Assert.StartsWith("2 panels selected", Field(output, "TextInfo"));
        // Both selected panels now read 1.1.
        Assert.EndsWith("Inv.Str: 1.1", Field(output, "TextInfo"));
    }

    [Fact]
    public void EditFileDialogsShowTheFileAndWriteItBack()
    {
        HostRun host = HostRun.Sample();
        var files = new[] { ("wiring", "wiring.txt"), ("obstacles", "obstacles.csv"), ("presets", "presets.csv") };
        string[] before = files.Select(f => host.ProjectFile(f.Item2)).ToArray();
        string output = host.Run(string.Concat(files.Select(f => Mi(f.Item1, "editfile") + "show Header\nshow InputField_Text\n"
            + "type InputField_Text ; edited\\nline of " + f.Item2 + "\nkey Return\nclick Button_OK\n")));
        for (int i = 0; i < files.Length; i++)
        {
            Assert.Equal(files[i].Item2, Field(output, "Header", i));
            // The editor opens on the file exactly as it was before, with newlines escaped by
            // Show.
            Assert.Equal(before[i].Replace("\n", "\\n"), Field(output, "InputField_Text", i));
            // The file holds exactly the typed text, with no line ending added.
            Assert.Equal("; edited\nline of " + files[i].Item2, host.ProjectFile(files[i].Item2));
        }
    }

    [Fact]
    public void ObstaclesAddEditAndDeleteKeepTheListInStep()
    {
        // The new obstacle is added from the toolbar and then edited from the menu. Clicking the
        // first list entry selects Tree. Delete is cancelled with Escape and Return, and then
        // confirmed.
        string output = HostRun.Sample().Run("click ToolbarObstacles/Button_add\nshow InputField_Name\nshow InputField_Z\nclick Button_OK\n"
            + "show " + OL + "/Text\nshow " + OL + "/Text 1\n" + Mi("obstacles", "edit")
            + "type InputField_X 2\ntype InputField_Y 3\ntype InputField_Z 1\ntype InputField_SizeX 2\ntype InputField_SizeY 4\ntype InputField_SizeZ 6\nclick Button_OK\n"
            + "show Map/Obstacles/New obstacle\nshow Map/Obstacles/New obstacle/obstacle_cube\n"
            + "click " + OL + "\nclick ToolbarObstacles/Button_delete\nkey Escape Return\nshow " + OL + "/Text\n"
            + "click ToolbarObstacles/Button_delete\nshow Text_Caption\nclick Button_OK\nshow " + OL + "/Text");
        Assert.Equal("New obstacle", Field(output, "InputField_Name"));
        // A new obstacle starts at z 0.5.
        Assert.Equal(0.5f, Num(Field(output, "InputField_Z")));
        Assert.Equal("Tree", Field(output, OL + "/Text", 0));
        Assert.Equal("New obstacle", Field(output, OL + "/Text", 1));
        // Map (2, 3, 1) sized (2, 4, 6) is Unity (2, 1, 3) scaled (2, 6, 4)
        HostRun.Near(new[] { 2f, 1f, 3f }, HostRun.Vector(HostRun.Show(output, "Map/Obstacles/New obstacle"), "position"));
        // The size (2, 4, 6) lands on the cube child as its scale, while the position goes to the
        // parent.
        HostRun.Near(new[] { 2f, 6f, 4f }, HostRun.Vector(HostRun.Show(output, "Map/Obstacles/New obstacle/obstacle_cube"), "scale"));
        Assert.Equal("Delete selected obstacle?", Field(output, "Text_Caption"));
        // Escape and Return together cancel
        Assert.Equal("Tree", Field(output, OL + "/Text", 2));
        // Only the confirmed delete reports. After it the first list entry is the new obstacle, so
        // Tree was the one removed.
        Assert.Single(Regex.Matches(output, "message=Deleted 1 obstacle"));
        Assert.Equal("New obstacle", Field(output, OL + "/Text", 3));
    }

    [Fact]
    public void PresetsAddEditInDegreesAndDelete()
    {
        HostRun host = HostRun.Sample();
        // A click on the preset cube selects View1. After the edit, the dialog is reopened only to
        // read the angles back. The preset that is added is then the one deleted before saving.
        string output = host.Run("mouse 0 Map/Presets/View1/preset_cube\n" + Mi("presets", "edit") + "show InputField_Name\nshow InputField_Y\n"
            + "type InputField_X 2\ntype InputField_rY 30\ntype InputField_rZ 90\nclick Button_OK\nshow Map/Presets/View1\n"
            + Mi("presets", "edit") + "show InputField_rY\nshow InputField_rZ\nclick Button_Cancel\n"
            + Mi("presets", "add") + "show InputField_Name\nclick Button_OK\nshow Map/Presets/New preset\n"
            + Mi("presets", "delete") + "show Text_Caption\nclick Button_OK\n" + Mi("file", "save"));
        Assert.Equal("View1", Field(output, "InputField_Name", 0));
        // The Y field shows the map y of -5, which the scene shows as Unity z.
        Assert.Equal(-5f, Num(Field(output, "InputField_Y")));
        // Map rotation (0, 30, 90) degrees is Unity (0, -90, -30), shown as (0, 270, 330)
        string view = HostRun.Show(output, "Map/Presets/View1");
        HostRun.Near(new[] { 2f, 3f, -5f }, HostRun.Vector(view, "position"));
        HostRun.Near(new[] { 0f, 270f, 330f }, HostRun.Vector(view, "euler"));
        SameAngle(30, Num(Field(output, "InputField_rY")));
        SameAngle(90, Num(Field(output, "InputField_rZ")));
        Assert.Equal("New preset", Field(output, "InputField_Name", 1));
        HostRun.Near(new[] { 0f, 0f, 0f }, HostRun.Vector(HostRun.Show(output, "Map/Presets/New preset"), "position"));
        Assert.Equal("Delete selected preset?", Field(output, "Text_Caption"));
        Assert.Contains("message=Deleted 1 preset", output);
        string presets = host.ProjectFile("presets.csv");
        // The saved View1 keeps the edited x of 2, and the deleted preset is missing.
        Assert.Contains("View1 , 2,-5,3 , ", presets);
        Assert.DoesNotContain("New preset", presets);
    }

    [Fact]
    public void ModalDialogsOpenOneAtATimeEscapeCancelsReturnConfirms()
    {
        // An empty count fails OK and leaves the dialog the open one
        string output = HostRun.Sample().Run("click ToolbarWiring/Button_config\ntype InputField_Inverters\nclick Button_OK\n"
            + "click ToolbarWiring/Button_config\nclick ToolbarObstacles/Button_add\n"
            + "type InputField_Inverters 5\nkey Escape\nclick ToolbarWiring/Button_config\nshow InputField_Inverters\nkey Escape\n"
            + Mi("project", "homebase") + "type InputField_X 7\nkey Return\nshow Map/HomeBase");
        // Only two dialogs start: the first opening and the reopening after Escape. The second
        // click while the first was open started none, and Add obstacle did nothing.
        Assert.Equal(2, Regex.Matches(output, "PanelEditElectricScript.Start").Count);
        Assert.DoesNotContain("Map.Select New obstacle", output);
        // Escape dropped the typed 5, so reopening shows the saved 2.
        Assert.Equal("2", Field(output, "InputField_Inverters"));
        Assert.Single(Regex.Matches(output, "PanelEditHomeBaseScript.Start"));
        // Return confirms, and map (7, 2, 0) shows at Unity (7, 0, 2).
        HostRun.Near(new[] { 7f, 0f, 2f }, HostRun.Vector(HostRun.Show(output, "Map/HomeBase"), "position"));
    }

    [Fact]
    public void DialogsAndSavedFilesKeepDecimalPointsUnderACommaLocale()
    {
        // This locale writes decimal commas, so any culture-bound formatting would show up as
        // "1,5".
        const string de = "de_DE.UTF-8";
        // The sample files are replaced with ones that hold decimal points.
        HostRun host = HostRun.Sample().Write(("homebase.txt", "1.5,2,0,0\n"), ("obstacles.csv", "Tree, 5.5,5,0, 1,1,2\n"), ("presets.csv", "View1, 0.5,-5,3, 0,0,0\n"));
        string output = host.Run(Mi("project", "homebase") + "show InputField_X\nclick Button_OK\n"
            + "mouse 0 Map/Obstacles/Tree/obstacle_cube\n" + Mi("obstacles", "edit") + "click Button_OK\n"
            + "mouse 0 Map/Presets/View1/preset_cube\n" + Mi("presets", "edit") + "click Button_OK\n"
            + Mi("file", "save") + "show Map/HomeBase\nshow Map/Obstacles/Tree\nshow Map/Presets/View1", de);
        // A second run loads what the first one saved, so every position must survive the locale
        // both ways.
        string again = host.Run("show Map/HomeBase\nshow Map/Obstacles/Tree\nshow Map/Presets/View1", de);
        Assert.Equal("1.5", Field(output, "InputField_X"));
        foreach (string run in new[] { output, again })
        {
            HostRun.Near(new[] { 1.5f, 0f, 2f }, HostRun.Vector(HostRun.Show(run, "Map/HomeBase"), "position"));
            HostRun.Near(new[] { 5.5f, 0f, 5f }, HostRun.Vector(HostRun.Show(run, "Map/Obstacles/Tree"), "position"));
            HostRun.Near(new[] { 0.5f, 3f, -5f }, HostRun.Vector(HostRun.Show(run, "Map/Presets/View1"), "position"));
        }
    }

    [Fact]
    public void LoadersSkipCommentsShortLinesAndUnknownPanelsAndSaveUnassignedAsMinusOne()
    {
        // Starts from a fresh project with no sample. Lines starting with //, % or ; are comments.
        // Lines with too few fields are skipped.
        HostRun host = new HostRun().Write(
            ("config.txt", "// numInverters = 9\n% numInverters = 9\n; numInverters = 9\nnumInverters = 3\nnumStringsPerInverter = 4\n"),
            ("panels.csv", "// A, 0,0,0, 0,0,0, 2,1\n% B, 0,0,0, 0,0,0, 2,1\n; C, 0,0,0, 0,0,0, 2,1\nP1, 0,0,0, 0,0,0, 2,1\nShort, 1,0,0, 0,0,0, 2\nP2, 3,0,0, 0,0,0, 2,1\n"),
            ("homebase.txt", "% 9,9,9,0\n2,3,0,0\n"),
            ("wiring.txt", "// P2 = 1,1\nP1 = 0,1\nGhost = 2,2\nP2 = 1\n"),
            ("obstacles.csv", "// A, 1,1,0, 1,1,1\n% B, 1,1,0, 1,1,1\n; C, 1,1,0, 1,1,1\nShort, 1,1,0, 1,1\nRock, 1,2,0, 1,1,1\n"),
            ("presets.csv", "// A, 0,0,0, 0,0,0\n% B, 0,0,0, 0,0,0\nShort, 0,0,0, 0,0\nTop, 0,0,9, 0,0,0\n"));
        string output = host.Run(Mi("file", "save") + "show Map/HomeBase");
        // Only P1 and P2 load. Short has only one of the last two numbers.
        Assert.Contains("message=Loaded 2 panels", output);
        Assert.Contains("message=Loaded 1 obstacles", output);
        Assert.Contains("message=Loaded 1 presets", output);
        // The home base's % line is skipped, so map (2, 3, 0) shows at Unity (2, 0, 3).
        HostRun.Near(new[] { 2f, 0f, 3f }, HostRun.Vector(HostRun.Show(output, "Map/HomeBase"), "position"));
        Assert.Contains("numInverters = 3\nnumStringsPerInverter = 4\n", host.ProjectFile("config.txt"));
        // The entry for Ghost, which names no loaded panel, is dropped. "P2 = 1" is too short, so
        // P2 stays unassigned and is saved as -1,-1.
        Assert.Equal(new[] { "P1 = 0,1", "P2 = -1,-1" }, Entries(host, "wiring.txt"));
        Assert.Equal(new[] { "Rock , 1,2,0 , 1,1,1" }, Entries(host, "obstacles.csv"));
        Assert.StartsWith("Top , 0,0,9 , ", Assert.Single(Entries(host, "presets.csv")));
    }
}
