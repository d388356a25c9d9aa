using UnityEngine;

/// <summary>
/// Steps the sensors; App calls Step once a second.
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
