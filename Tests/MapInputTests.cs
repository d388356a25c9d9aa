using System.Linq;
using Xunit;

/// <summary>
/// Mouse, keyboard, toolbar and touch input on the map of HostRun.Sample(). The camera starts at
/// (0,1,-10) looking along +z with a 60 degree vertical view on a 600 pixel high screen, so
/// 100 pixels of drag are 10 degrees.
/// </summary>
public class MapInputTests
{
    const string P1 = "Map/Panels/P1/panel_glass", P2 = "Map/Panels/P2/panel_glass", P3 = "Map/Panels/P3/panel_glass", P4 = "Map/Panels/P4/panel_glass";
    const string Entries = "ToolbarWiring/ScrollView/Viewport/Content/";
    const string L0 = Entries + "ListEntryL0(Clone)/Button", L1 = Entries + "ListEntryL1(Clone)/Button";
    const string Selected = "material=Material_panel_glass_selected", Plain = "material=Material_panel_glass\n";
    const string Yellow = "color=RGBA(1.000, 1.000, 0.000, 1.000)", Pale = "color=RGBA(1.000, 1.000, 0.750, 1.000)", White = "color=RGBA(1.000, 1.000, 1.000, 1.000)";
    // Two Center clicks go to View1 and back to the default view
    const string Home = "click Button_Center\nclick Button_Center\n";

    static string Text(string aOutput, int aNth) { return HostRun.Show(aOutput, "TextInfo", aNth); }

    [Fact]
    public void ClickPicksPanelsObstacleAndPresetAndMenuItemsFollow()
    {
        string o = HostRun.Sample().Run(
            "mouse 0 " + P1 + "\nshow TextInfo\nshow " + P1 + "\nshow Button_mi_wiring_edit\n" +
            "hold LeftControl\nmouse 0 " + P3 + "\nrelease LeftControl\nshow TextInfo\nshow " + P2 + "\n" +
            "hold LeftShift\nmouse 0 " + P4 + "\nrelease LeftShift\nshow TextInfo\nshow " + P2 + "\n" +
            "mouse 0 Map/Obstacles/Tree/obstacle_cube\nshow TextInfo\nshow Button_mi_obstacles_edit\nshow Button_mi_wiring_edit\n" +
            "mouse 0 Map/Presets/View1/preset_cube\nshow TextInfo\nshow Button_mi_presets_delete\nshow Button_mi_obstacles_edit\n" +
            "mouse 0 400 10\nshow TextInfo\nshow Button_mi_presets_delete");
        Assert.Contains("text=Panel name:  P1\\n", Text(o, 0));
        Assert.Contains(Selected, HostRun.Show(o, P1));
        Assert.Contains("interactable=True", HostRun.Show(o, "Button_mi_wiring_edit"));
        // Ctrl adds P3 to P1 and leaves P2 out; shift then takes P1 (the first) to P4
        Assert.Contains("text=2 panels selected\\nPosition: (varies)", Text(o, 1));
        Assert.Contains(Plain, HostRun.Show(o, P2));
        Assert.Contains("Map.SelectShift 0 - 3", o);
        Assert.Contains("text=4 panels selected", Text(o, 2));
        Assert.Contains(Selected, HostRun.Show(o, P2, 1));
        Assert.Contains("text=Obstacle name:  Tree\\nPosition: (5.00, 5.00, 0.00)\\nSize: (1.00, 1.00, 2.00)", Text(o, 3));
        Assert.Contains("interactable=True", HostRun.Show(o, "Button_mi_obstacles_edit"));
        Assert.Contains("interactable=False", HostRun.Show(o, "Button_mi_wiring_edit", 1));
        Assert.Contains("text=Preset name:  View1\\nPosition: (0.00, -5.00, 3.00)", Text(o, 4));
        Assert.Contains("interactable=True", HostRun.Show(o, "Button_mi_presets_delete"));
        Assert.Contains("interactable=False", HostRun.Show(o, "Button_mi_obstacles_edit", 1));
        Assert.Contains("text=Nothing selected", Text(o, 5));
        Assert.Contains("interactable=False", HostRun.Show(o, "Button_mi_presets_delete", 1));
    }

    [Fact]
    public void WiringEntriesSelectTheirPanelsAndColourByHowManyAreSelected()
    {
        // Entries in order: L0 0 "Inverter 0", L1 0 "String 0.0", L1 1 "String 0.1", L0 1 "Inverter 1",
        // L1 2 "String 1.0", L1 3 "String 1.1"; show sees the first of each kind
        string o = HostRun.Sample().Run(
            "show " + L0 + "/Text\nshow " + L1 + "/Text\nshow " + L0 + "\nshow ToolbarWiring/Button_edit\n" +
            "click " + L1 + " 0\nshow TextInfo\nshow " + L0 + "\nshow " + L1 + "\n" +
            "click " + L0 + " 1\nshow TextInfo\nshow " + L0 + "\nshow " + L1 + "\n" +
            "click " + L1 + " 1\nshow TextInfo\nshow " + L1 + "\n" +
            "click " + L1 + " 2\nshow TextInfo\n" +
            "click " + L0 + " 0\nshow TextInfo\nshow " + L0 + "\nshow " + L1 + "\nshow ToolbarWiring/Button_edit\n" +
            "click ToolbarWiring/Button_edit\nshow PanelEditPanel(Clone)\nclick Button_Cancel\n" +
            "click ToolbarWiring/Button_config\nshow PanelEditElectric(Clone)");
        Assert.Contains("text=Inverter 0", HostRun.Show(o, L0 + "/Text"));
        Assert.Contains("text=String 0.0", HostRun.Show(o, L1 + "/Text"));
        Assert.Contains(White, HostRun.Show(o, L0, 0));
        Assert.Contains("interactable=False", HostRun.Show(o, "ToolbarWiring/Button_edit"));
        // String 0.0 holds P1 only: the string is all selected, inverter 0 (P1, P2) only partly
        Assert.Contains("text=Panel name:  P1\\n", Text(o, 0));
        Assert.Contains(Pale, HostRun.Show(o, L0, 1));
        Assert.Contains(Yellow, HostRun.Show(o, L1, 0));
        Assert.Contains("onInverterClick 1", o);
        Assert.Contains("text=Panel name:  P3\\n", Text(o, 1));
        Assert.Contains(White, HostRun.Show(o, L0, 2));
        Assert.Contains(White, HostRun.Show(o, L1, 1));
        Assert.Contains("onStringClick 0.1", o);
        Assert.Contains("text=Panel name:  P2\\n", Text(o, 2));
        Assert.Contains(White, HostRun.Show(o, L1, 2));
        Assert.Contains("onStringClick 1.0", o);
        Assert.Contains("text=Panel name:  P3\\n", Text(o, 3));
        Assert.Contains("text=2 panels selected\\nPosition: (varies)\\nRotation: (0.00, -0.00, -0.00)\\nInv.Str: 0.(varies)", Text(o, 4));
        Assert.Contains(Yellow, HostRun.Show(o, L0, 3));
        Assert.Contains(Yellow, HostRun.Show(o, L1, 3));
        Assert.Contains("interactable=True", HostRun.Show(o, "ToolbarWiring/Button_edit", 1));
        Assert.Contains("active=True", HostRun.Show(o, "PanelEditPanel(Clone)"));
        Assert.Contains("active=True", HostRun.Show(o, "PanelEditElectric(Clone)"));
    }

    [Fact]
    public void KeysFrameEditAndDeleteTheSelection()
    {
        string o = HostRun.Sample().Run(
            "key E\nkey D\n" +
            "mouse 0 Map/Obstacles/Tree/obstacle_cube\nkey Return\nshow PanelEditObstacle(Clone)\nclick Button_Cancel\n" +
            "key Backspace\nshow Text_Caption\nclick Button_Cancel\n" +
            "mouse 0 Map/Presets/View1/preset_cube\nkey E\nshow PanelEditPreset(Clone)\nclick Button_Cancel\n" +
            "key Delete\nshow Text_Caption\nclick Button_Cancel\n" +
            "mouse 0 " + P1 + "\nhold LeftControl\nmouse 0 " + P3 + "\nrelease LeftControl\n" +
            "key F\nshow Main Camera\nkey Return\nshow PanelEditPanel(Clone)");
        Assert.Contains("message=Nothing selected\n", o);
        Assert.Contains("message=Nothing to delete\n", o);
        Assert.Contains("active=True", HostRun.Show(o, "PanelEditObstacle(Clone)"));
        Assert.Contains("text=Delete selected obstacle?", HostRun.Show(o, "Text_Caption", 0));
        Assert.Contains("active=True", HostRun.Show(o, "PanelEditPreset(Clone)"));
        Assert.Contains("text=Delete selected preset?", HostRun.Show(o, "Text_Caption", 1));
        // P1 at x 0 and P3 at x 6: centre x 3, camera 10 above it looking down
        string cam = HostRun.Show(o, "Main Camera");
        HostRun.Near(new[] { 3f, 10f, 0f }, HostRun.Vector(cam, "position"));
        HostRun.Near(new[] { 90f, 0f, 0f }, HostRun.Vector(cam, "euler"));
        Assert.Contains("active=True", HostRun.Show(o, "PanelEditPanel(Clone)"));
    }

    [Fact]
    public void NavButtonsMouseWheelAndTouchMoveTheCamera()
    {
        string nav = string.Concat(new[] { "Plus", "Minus", "Up", "Down", "Left", "Right" }.Select(b => "click Button_" + b + "\nshow Main Camera\n"));
        string o = HostRun.Sample().Run(nav + "hold LeftShift\n" + nav + "release LeftShift\n" +
            "drag 1 400 300 500 300\nshow Main Camera\nclick Button_Plus\nshow Main Camera\n" +
            "click Button_Center\nshow Main Camera\nclick Button_Center\nshow Main Camera\n" +
            // P1's glass shows at y 300 - 0.1 / tan(30°) * 300 = 248.04
            "drag 2 400 248.04 400 348.04\nshow Main Camera\n" + Home +
            "drag 2 100 550 200 550\nshow Main Camera\nscroll 10\nshow Main Camera\n" + Home +
            "touch 400 300 400 360\nshow Main Camera\n" + Home +
            "touch 300 300 360 300 500 300 560 300\nshow Main Camera\n" + Home +
            "touch 400 300 400 300 500 300 600 300\nshow Main Camera\n" + Home +
            "touch 400 300 400 300 500 300 400 400\nshow Main Camera");
        (float[] pos, float[] euler)[] expected =
        {
            // moves, one after another
            (new[] { 0f, 1, -9 }, new[] { 0f, 0, 0 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            (new[] { 0f, 2, -10 }, new[] { 0f, 0, 0 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            (new[] { -1f, 1, -10 }, new[] { 0f, 0, 0 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            // shift: Plus/Minus roll, Up/Down yaw, Left/Right pitch by one degree
            (new[] { 0f, 1, -10 }, new[] { 0f, 0, 1 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            (new[] { 0f, 1, -10 }, new[] { 0f, 1, 0 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            (new[] { 0f, 1, -10 }, new[] { 359f, 0, 0 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            // right-drag 100 px right yaws -10; Plus then moves along the turned view: (sin -10°, 0, cos 10°)
            (new[] { 0f, 1, -10 }, new[] { 0f, 350, 0 }), (new[] { -0.174f, 1, -9.015f }, new[] { 0f, 350, 0 }),
            // View1 (map 0,-5,3) turned by -90 about x and 180 about z; then the default view
            (new[] { 0f, 3, -5 }, new[] { 270f, 180, 0 }), (new[] { 0f, 1, -10 }, new[] { 0f, 0, 0 }),
            // middle-drag up 100 px over P1 (hit 0.975 * sqrt(101) = 9.799): down by tan(10°) * 9.799 = 1.728
            (new[] { 0f, -0.728f, -10 }, new[] { 0f, 0, 0 }),
            // middle-drag right 100 px over nothing: left by tan(10°) * 10; then the wheel: 0.1 * 10 forward
            (new[] { -1.763f, 1, -10 }, new[] { 0f, 0, 0 }), (new[] { -1.763f, 1, -9 }, new[] { 0f, 0, 0 }),
            // one finger up 60 px pitches 6 degrees
            (new[] { 0f, 1, -10 }, new[] { 6f, 0, 0 }),
            // two fingers right 60 px in ten 6 px frames: 10 * -tan(0.6°) * 10 = -1.047
            (new[] { -1.047f, 1, -10 }, new[] { 0f, 0, 0 }),
            // fingers 100 px further apart: 100 / 50 forward
            (new[] { 0f, 1, -8 }, new[] { 0f, 0, 0 }),
            // second finger from 0 to 90 degrees around the first: roll -90
            (new[] { 0f, 1, -10 }, new[] { 0f, 0, 270 }),
        };
        for (int i = 0; i < expected.Length; i++)
        {
            string cam = HostRun.Show(o, "Main Camera", i);
            HostRun.Near(expected[i].pos, HostRun.Vector(cam, "position"));
            HostRun.Near(expected[i].euler, HostRun.Vector(cam, "euler"));
        }
        string after = o.Substring(o.IndexOf("message=Camera set to: View1"));
        Assert.Contains("message=Default Camera", after);
    }

    [Fact]
    public void CtrlUntogglesShiftRangesUpwardsAndAModalDialogBlocksMapInput()
    {
        string o = HostRun.Sample().Run(
            "mouse 0 " + P1 + "\nhold LeftControl\nmouse 0 " + P2 + "\nmouse 0 " + P1 + "\nrelease LeftControl\n" +
            "show TextInfo\nshow " + P1 + "\n" +
            "mouse 0 " + P3 + "\nhold LeftShift\nmouse 0 " + P1 + "\nshow TextInfo\nmouse 0 " + P4 + "\nrelease LeftShift\n" +
            "show TextInfo\nshow " + P1 + "\nshow " + P3 + "\n" +
            "click ToolbarWiring/Button_config\nmouse 0 " + P1 + "\nkey F\nkey E\nkey D\nclick Button_Plus\n" +
            "show TextInfo\nshow " + P1 + "\nshow Main Camera");
        // Ctrl on the selected P1 takes it out and leaves P2
        Assert.Contains("text=Panel name:  P2\\n", Text(o, 0));
        Assert.Contains(Plain, HostRun.Show(o, P1, 0));
        // Shift from P3 up to P1 keeps P3 first, so the next shift-click on P4 gives P3..P4
        Assert.Contains("Map.SelectShift 2 - 0", o);
        Assert.Contains("text=3 panels selected", Text(o, 1));
        Assert.Contains("Map.SelectShift 2 - 3", o);
        Assert.Contains("text=2 panels selected", Text(o, 2));
        Assert.Contains(Plain, HostRun.Show(o, P1, 1));
        Assert.Contains(Selected, HostRun.Show(o, P3));
        // Behind the wiring configuration dialog nothing reaches the map
        string blocked = o.Substring(o.IndexOf("PanelEditElectricScript.Start"));
        Assert.DoesNotContain("MainCanvasScript", blocked);
        Assert.DoesNotContain("Map.Select", blocked);
        Assert.DoesNotContain("MyToast", blocked);
        Assert.Contains("text=2 panels selected", Text(o, 3));
        Assert.Contains(Plain, HostRun.Show(o, P1, 2));
        string cam = HostRun.Show(o, "Main Camera");
        HostRun.Near(new[] { 0f, 1f, -10f }, HostRun.Vector(cam, "position"));
        HostRun.Near(new[] { 0f, 0f, 0f }, HostRun.Vector(cam, "euler"));
    }
}
