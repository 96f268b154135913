// Stand-in for the LeanTween tweening add-on: starts, cancels and advances the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();
    private static LeanTweenRunner _runner;
    private static int _nextId = 1;

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, TweenAction.SCALE, to, time);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, TweenAction.MOVE_X, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, TweenAction.MOVE_Y, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, TweenAction.MOVE_LOCAL_X, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr value(GameObject gameObject, Action<float> onUpdate, float from, float to, float time)
    {
        var tween = Add(gameObject, TweenAction.VALUE, new Vector3(to, 0f, 0f), time);
        tween.onUpdateFloat = onUpdate;
        return tween.setFrom(new Vector3(from, 0f, 0f));
    }

    public static void cancel(GameObject gameObject, int id)
    {
        _tweens.RemoveAll(t => t.id == id && t.gameObject == gameObject);
    }

    private static LTDescr Add(GameObject gameObject, TweenAction type, Vector3 to, float time)
    {
        // The runner is kept across loads; it is made again if something destroyed it.
        if (_runner == null)
        {
            var holder = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            _runner = holder.AddComponent<LeanTweenRunner>();
        }

        var tween = new LTDescr(_nextId++, gameObject, type, to, time);
        _tweens.Add(tween);
        return tween;
    }

    // Called by the runner once a frame.
    internal static void Step(float deltaTime)
    {
        // A copy, as callbacks may start or cancel tweens; a cancelled one is no longer listed.
        foreach (var tween in _tweens.ToArray())
        {
            if (!_tweens.Contains(tween))
            {
                continue;
            }

            if (tween.gameObject == null || tween.Advance(deltaTime))
            {
                _tweens.Remove(tween);
            }
        }
    }
}

// The hidden behaviour that advances the tweens each frame.
internal class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Step(Time.deltaTime);
    }
}
