/*
 * Unrelated small helpers: a seconds timestamp, parsing numbers written with pi, finding the
 * Canvas above an object, and copying a text asset from Resources to a file on disk.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class MyUtils
{
    public static double get_timestamp()
    {
        return (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
    }

   
    public static float ParseMath(string astring)
    {
        astring = astring.ToLower();

        // Longer patterns are replaced first so "pi" inside them is not taken early. For example,
        // "PI/2" is lowercased and parsed as 1.5708. Any other expression, such as "pi/3", is left
        // unparseable and float.Parse throws.
        astring = astring.Replace("3*pi/4", "2.35619449019234");
        astring = astring.Replace("5*pi/4", "3.92699081698724");
        astring = astring.Replace("7*pi/4", "5.49778714378214");
        astring = astring.Replace("pi/4", "0.78539816339");
        astring = astring.Replace("3*pi/2", "4.71238898038469");

        astring = astring.Replace("pi/2", "1.57079632679");
        astring = astring.Replace("2*pi", "6.28318530718");
        astring = astring.Replace("pi", "3.14159265359");
        return float.Parse(astring, CultureInfo.InvariantCulture);
    }

    public static Canvas GetCanvas(GameObject g)
    {
        Debug.Log("Toast GetCanvas " + g.name)
        ;
        if (g.GetComponent<Canvas>() != null)
            return g.GetComponent<Canvas>();

		// Walks up the parent chain and returns the nearest Canvas. It returns null if no ancestor
		// has one.
		if (g.transform.parent != null)
            return MyUtils.GetCanvas(g.transform.parent.gameObject);

        return null;
    }

	static public bool CopyTextFileFromResource(string aFilename, string aResPath, string aFilePath)
	{
		// Resources paths drop the file extension and use '/', so the name is trimmed and
		// backslashes are replaced. The copy overwrites any file of the same name.
		TextAsset atext = Resources.Load<TextAsset>(Path.Combine(aResPath, Path.GetFileNameWithoutExtension(aFilename)).Replace('\\', '/'));
		if (atext == null)
			return false;

		byte[] abytes = atext.bytes;
		FileInfo afile = new FileInfo(Path.Combine(aFilePath, aFilename));
		afile.Directory.Create();
		File.WriteAllBytes(afile.FullName, abytes);
		return true;
	}
}
