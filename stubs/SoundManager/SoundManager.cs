// Stand-in for the sound manager add-on: there is no audio device, so it keeps the mute and pause state and prints each call.
using System;
using UnityEngine;

public enum SoundDuckingSetting
{
    DoNotDuck,
    DuckMusic
}

public static class SoundManager
{
    // For the host and the tests.
    public static bool IsMusicMuted { get; private set; }

    // For the host and the tests.
    public static bool IsSFXMuted { get; private set; }

    // For the host and the tests.
    public static bool IsPaused { get; private set; }

    public static void PlaySFX(string clipName)
    {
        Debug.Log("SoundManager.PlaySFX " + clipName + (IsSFXMuted ? " (muted)" : ""));
    }

    public static void PlaySFX(string clipName, bool loop, float delay, float volume, float pitch, Vector3 location,
        Action onComplete, SoundDuckingSetting ducking, float duckVolume, float duckPitch)
    {
        PlaySFX(clipName);
    }

    public static void MuteMusic(bool mute)
    {
        IsMusicMuted = mute;
        Debug.Log("SoundManager.MuteMusic " + mute);
    }

    public static void MuteSFX(bool mute)
    {
        IsSFXMuted = mute;
        Debug.Log("SoundManager.MuteSFX " + mute);
    }

    public static void StopMusicImmediately()
    {
        Debug.Log("SoundManager.StopMusicImmediately");
    }

    public static void Pause()
    {
        IsPaused = true;
        Debug.Log("SoundManager.Pause");
    }

    public static void UnPause()
    {
        IsPaused = false;
        Debug.Log("SoundManager.UnPause");
    }
}
