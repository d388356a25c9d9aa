using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starts the host example as a user would, in a data folder of its own, types a script into it
/// and hands back what it printed.
/// </summary>
public sealed class HostRun
{
    public readonly string mData = Path.Combine(Path.GetTempPath(), "mapeditor-test-" + Guid.NewGuid().ToString("N"));
    public string mProject { get { return Path.Combine(mData, "project"); } }

    /// <summary>
    /// Four panels P1..P4 along x (P1 on inverter 0 string 0, P2 on 0.1, P3 on 1.0, P4 unassigned),
    /// obstacle Tree, preset View1 and a home base.
    /// </summary>
    public static HostRun Sample()
    {
        return new HostRun().Write(
            ("config.txt", "; config.txt\nnumInverters = 2\nnumStringsPerInverter = 2\n"),
            ("panels.csv", "; panels.csv\nP1, 0,0,0, 0,0,0, 2,1\nP2, 3,0,0, 0,0,0, 2,1\nP3, 6,0,0, 0,0,0, 2,1\nP4, 9,0,0, 0,0,0, 2,1\n"),
            ("homebase.txt", "; homebase.txt\n1,2,0,pi/2\n"),
            ("wiring.txt", "; wiring.txt\nP1 = 0,0\nP2 = 0,1\nP3 = 1,0\n"),
            ("obstacles.csv", "; obstacles.csv\nTree, 5,5,0, 1,1,2\n"),
            ("presets.csv", "; presets.csv\nView1, 0,-5,3, 0,0,0\n"));
    }

    /// <summary>
    /// Writes the files into the project folder and keeps that folder in PlayerPrefs, where a
    /// start looks for the last project.
    /// </summary>
    public HostRun Write(params (string, string)[] aFiles)
    {
        Directory.CreateDirectory(mProject);
        System.IO.File.WriteAllText(Path.Combine(mData, "PlayerPrefs.txt"), "ProjectFolder=" + mProject + "\n");
        foreach ((string name, string text) in aFiles) System.IO.File.WriteAllText(Path.Combine(mProject, name), text);
        return this;
    }

    public string ProjectFile(string aName) { return System.IO.File.ReadAllText(Path.Combine(mProject, aName)); }

    /// <summary>
    /// Runs the host on the script, in the user's locale aLocale where one is given.
    /// </summary>
    public string Run(string aScript, string aLocale = null)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"");
        psi.RedirectStandardInput = true;
        psi.RedirectStandardOutput = true;
        psi.Environment["PERSISTENT_DATA_PATH"] = mData;
        if (aLocale != null) psi.Environment["LC_ALL"] = aLocale;
        using (Process p = Process.Start(psi))
        {
            System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(aScript.Replace("\r", "") + "\nquit\n");
            p.StandardInput.Close();
            Assert.True(p.WaitForExit(60000), "host did not stop");
            string text = output.Result;
            Assert.DoesNotMatch("(?m)^\\w*Exception: ", text);
            Assert.DoesNotMatch("(?m)^host: .*: no (object|active) ", text);
            return text;
        }
    }

    /// <summary>
    /// The lines that "show PATH" printed, the Nth time.
    /// </summary>
    public static string Show(string aOutput, string aPath, int aNth = 0)
    {
        MatchCollection m = Regex.Matches(aOutput, "^show " + Regex.Escape(aPath) + " .*\n(  .*\n)*", RegexOptions.Multiline);
        Assert.True(m.Count > aNth, "no show of " + aPath);
        return m[aNth].Value;
    }

    /// <summary>
    /// A vector that "show" printed (position, euler or scale).
    /// </summary>
    public static float[] Vector(string aShow, string aName)
    {
        Match m = Regex.Match(aShow, aName + @"=\(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
        return new[] { 1, 2, 3 }.Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    public static void Near(float[] aExpected, float[] aActual, float aTolerance = 0.01f)
    {
        for (int i = 0; i < 3; i++)
            Assert.True(Math.Abs(aExpected[i] - aActual[i]) <= aTolerance, "expected " + string.Join(", ", aExpected) + " got " + string.Join(", ", aActual));
    }
}
