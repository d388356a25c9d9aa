using UnityEngine;

/// <summary>
/// Plain stand-in for the drone device: none is attached, so Start only marks it started and Check
/// does nothing. App checks it every frame and starts it while it is not started.
/// </summary>
public class DeviceDrone
{
    private App mApp = null;

    public bool mIsStarted = false;

    public void Init(App aApp)
    {
        Debug.Log("DeviceDrone.Init");
        mApp = aApp;
    }

    public void Start()
    {
        Debug.Log("DeviceDrone.Start");
        mIsStarted = true;
    }

    public void Check()
    {
    }
}
