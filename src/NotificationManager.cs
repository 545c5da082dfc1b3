using UnityEngine;

/// <summary>
/// Local notifications (such as a new map of the moment). The game only asks it to start; no
/// platform notification service is reached from here.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    private bool _isInitialized;

    public void Init()
    {
        if (_isInitialized)
            return;

        _isInitialized = true;
        DebugHelper.Log("NotificationManager init");
    }
}
