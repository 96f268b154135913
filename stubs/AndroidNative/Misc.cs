// Stand-in for the Android native plugin's singleton, toast, share, +1 button and immersive mode: each prints what it was asked.
using System;
using UnityEngine;

public class SA_Singleton<T> where T : class, new()
{
    private static T _instance;

    static SA_Singleton()
    {
        // A fresh engine for the next test starts with fresh plugin objects and no old listeners.
        Engine.Cleared += () => _instance = null;
    }

    public static T instance
    {
        get { return _instance ?? (_instance = new T()); }
    }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration = 0)
    {
        Debug.Log("[AndroidNative] toast " + text);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        SharesStarted++;
        Debug.Log("[AndroidNative] share " + caption + ": " + message);
    }

    // For the host and the tests.
    public static int SharesStarted { get; private set; }
}

public enum AN_PlusBtnSize
{
    SIZE_SMALL, SIZE_MEDIUM, SIZE_TALL, SIZE_STANDARD
}

public enum AN_PlusBtnAnnotation
{
    ANNOTATION_NONE, ANNOTATION_BUBBLE, ANNOTATION_INLINE
}

public class AN_PlusButton
{
    public Action ButtonClicked;

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
        Last = this;
        Debug.Log("[AndroidNative] plus button " + url);
    }

    public void SetPosition(int x, int y)
    {
        Debug.Log("[AndroidNative] plus button at " + x + "," + y);
    }

    public void Hide()
    {
        Debug.Log("[AndroidNative] hide plus button");
    }

    // For the host and the tests: the button made last, and a tap on it.
    public static AN_PlusButton Last { get; private set; }

    public void Click()
    {
        ButtonClicked?.Invoke();
    }
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
    public void EnableImmersiveMode()
    {
        Debug.Log("[AndroidNative] immersive mode");
    }
}
