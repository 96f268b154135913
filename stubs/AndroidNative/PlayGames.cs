// Stand-in for the Android native plugin's Play Games: connect answers not signed in; achievements only print.
using System;
using System.Collections.Generic;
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

    static GooglePlayConnection()
    {
        // A fresh engine for the next test starts signed out again.
        Engine.Cleared += () =>
        {
            state = GPConnectionState.STATE_UNCONFIGURED;
            ActionConnectionResultReceived = delegate { };
            GooglePlayManager.ActionAchievementUpdated = delegate { };
        };
    }

    public void connect()
    {
        Debug.Log("[AndroidNative] play games connect: not signed in");
        state = GPConnectionState.STATE_DISCONNECTED;
        ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = false });
    }
}

public class GooglePlayManager
{
    // Never raised here: with no sign-in no achievement reply comes. Its listeners go with the
    // engine's reset, with GooglePlayConnection's.
    public static Action<GP_GamesResult> ActionAchievementUpdated = delegate { };

    // For the host and the tests: every request, as it was printed.
    public readonly List<string> Requests = new List<string>();

    private void Request(string text)
    {
        Requests.Add(text);
        Debug.Log("[AndroidNative] " + text);
    }

    public void UnlockAchievementById(string id)
    {
        Request("unlock achievement " + id);
    }

    public void RevealAchievementById(string id)
    {
        Request("reveal achievement " + id);
    }

    public void IncrementAchievementById(string id, int steps)
    {
        Request("increment achievement " + id + " by " + steps);
    }

    public void ShowAchievementsUI()
    {
        Request("show achievements");
    }
}
