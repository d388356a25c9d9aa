using UnityEngine;

/// <summary>
/// Plain stand-in for the sensors: none are attached, so Step does nothing. App creates and
/// initialises it and calls Step once a second.
/// </summary>
public class SensorMaster
{
    private App mApp = null;

    public void Init(App aApp)
    {
        Debug.Log("SensorMaster.Init");
        mApp = aApp;
    }

    public void Step()
    {
    }
}
