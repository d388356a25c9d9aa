using UnityEngine;

/// <summary>
/// The program's options. App creates it and initialises it with itself.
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
