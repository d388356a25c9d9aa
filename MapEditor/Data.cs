/*
 * Static holder whose constructor, on first use of Data, finds the GameObject named "App" and
 * stores its App component in mApp, logging if either the object or the component is missing.
 */
using UnityEngine;

public static class Data
{
    public static App mApp = null;

    static Data()
    {
        Debug.Log("Data constructor");

        // get references to main global classes
        mApp = (App)SafeComponent(safeFind("App"), "App");
    }

    private static GameObject safeFind(string s)
    {
        GameObject g = GameObject.Find(s);
        if (g == null)
        {
            Debug.Log("GameObject " + s + "  not found");
        }
        return g;
    }

    private static Component SafeComponent(GameObject g, string s)
    {
        Component c = g.GetComponent(s);
        if (c == null)
        {
            Debug.Log("Component " + s + " not found");
        }
        return c;
    }

}
