// Stand-in for the Android native plugin's Play Games: connect answers not signed in; achievements only print.
using System;
using UnityEngine;

public enum GPConnectionState
{
    STATE_UNCONFIGURED, STATE_CONNECTED, STATE_DISCONNECTED, STATE_CONNECTING
}

public enum GP_GamesStatusCodes
{
    STATUS_OK, STATUS_INTERNAL_ERROR, STATUS_NOT_AUTHORIZED, STATUS_NETWORK_ERROR_NO_DATA, STATUS_ACHIEVEMENT_UNLOCK_NON_INCREMENTAL, STATUS_ACHIEVEMENT_UNLOCKED
}

public class GooglePlayConnectionResult
{
    public bool IsSuccess { get; set; }
}

public class GP_GamesResult
{
    public bool isSuccess { get; set; }
    public GP_GamesStatusCodes response { get; set; }
}

public class GooglePlayConnection
{
    public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
    public static GPConnectionState state = GPConnectionState.STATE_UNCONFIGURED;

    public void connect()
    {
        Debug.Log("[AndroidNative] play games connect: not signed in");
        state = GPConnectionState.STATE_DISCONNECTED;
        ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = false });
    }
}

public class GooglePlayManager
{
    // Never raised here: with no sign-in no achievement reply comes.
    public static Action<GP_GamesResult> ActionAchievementUpdated = delegate { };

    public void UnlockAchievementById(string id)
    {
        Debug.Log("[AndroidNative] unlock achievement " + id);
    }

    public void RevealAchievementById(string id)
    {
        Debug.Log("[AndroidNative] reveal achievement " + id);
    }

    public void IncrementAchievementById(string id, int steps)
    {
        Debug.Log("[AndroidNative] increment achievement " + id + " by " + steps);
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("[AndroidNative] show achievements");
    }
}
