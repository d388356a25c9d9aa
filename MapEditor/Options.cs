using UnityEngine;

/// <summary>
/// Plain stand-in for the program's options: no options file is read or kept. App creates it and
/// initialises it with itself.
/// </summary>
public class Options
{
    private App mApp = null;

    public void Init(App aApp)
    {
        Debug.Log("Options.Init");
        mApp = aApp;
    }
}
