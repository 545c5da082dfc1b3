/*
 * Keeps an authentication flag for the platform store and reports changes through
 * OnAuthenticateEvent. TryAuthenticate reports success at once. The stat and presence methods
 * return when not authenticated and contain no further statements.
 */
using System;
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    private bool _isAuthenticated;

    public bool IsAuthenticated => _isAuthenticated;
    public bool HasAchievements => false;
    public bool HasLeaderboards => false;

    public event EventHandler<BoolEventArgs> OnAuthenticateEvent;

    private void RaiseOnAuthenticateEvent(bool success)
    {
        // The flag is set before the event is raised, so handlers that read IsAuthenticated see
        // the new value.
        _isAuthenticated = success;
        OnAuthenticateEvent?.Invoke(this, new BoolEventArgs(success));
    }

    /// <summary>
    /// A call while already authenticated only logs a warning; after Exit clears the flag, Init
    /// authenticates again.
    /// </summary>
    public void Init()
    {
        DebugHelper.Log("StoreManager init");
        if(_isAuthenticated)
        {
            DebugHelper.LogWarning("(StoreManager) Already authenticated");
            return;
        }

        TryAuthenticate();
    }

    public void TryAuthenticate()
    {
        DebugHelper.Log("StoreManager TryAuthenticate");
        RaiseOnAuthenticateEvent(true);
    }

    public void Exit() { _isAuthenticated = false; }

    public void OpenURL(string url) { Application.OpenURL(url); }

    public void OpenProduct(uint steamAppId, string urlIfNotSteam) { Application.OpenURL(urlIfNotSteam); }

    public void UpdateStat(string id, long value)
    {
        if(!_isAuthenticated) return;
    }

    public void SetRichPresence(string key, string value)
    {
        if(!_isAuthenticated) return;
    }

    public void ClearRichPresence()
    {
        if(!_isAuthenticated) return;
    }

    /// <summary>
    /// Destroying this component quits the application.
    /// </summary>
    private void OnDestroy() { Application.Quit(); }
}
