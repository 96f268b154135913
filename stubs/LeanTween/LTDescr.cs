// Stand-in for the LeanTween tweening add-on: one tween, its settings and its per-frame step.
using System;
using UnityEngine;

public class LTDescr
{
    public TweenAction type;
    public Action<float> onUpdateFloat;
    public Transform trans;

    private readonly float _time;
    private Vector3 _from;
    private Vector3 _to;
    private bool _hasFrom;
    private bool _started;
    private float _delay;
    private float _passed;
    private int _repeat = 1;
    private LeanTweenType _ease = LeanTweenType.linear;
    private Action _onComplete;
    private Action<float, object> _onUpdateObject;
    private object _onUpdateParam;

    internal LTDescr(int id, GameObject gameObject, TweenAction type, Vector3 to, float time)
    {
        this.id = id;
        this.gameObject = gameObject;
        this.type = type;
        trans = gameObject.transform;
        _to = to;
        _time = time;
    }

    public int id { get; private set; }

    internal GameObject gameObject { get; private set; }

    public LTDescr setEase(LeanTweenType ease)
    {
        _ease = ease;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        _delay = delay;
        return this;
    }

    // -1 repeats forever; each round starts again from the start value.
    public LTDescr setRepeat(int repeat)
    {
        _repeat = repeat;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        _onComplete = onComplete;
        return this;
    }

    public LTDescr setFrom(Vector3 from)
    {
        _from = from;
        _hasFrom = true;
        return this;
    }

    public LTDescr setOnUpdate(Action<float, object> onUpdate, object param)
    {
        _onUpdateObject = onUpdate;
        _onUpdateParam = param;
        return this;
    }

    // Moves the tween on by deltaTime; true once it has ended.
    internal bool Advance(float deltaTime)
    {
        if (!_started)
        {
            _delay -= deltaTime;
            if (_delay > 0f)
            {
                return false;
            }

            deltaTime = -_delay;
            _started = true;
            if (!_hasFrom)
            {
                _from = ReadStart();
            }
        }

        _passed += deltaTime;
        if (_passed < _time)
        {
            Write(_passed / _time);
            return false;
        }

        Write(1f);
        if (_repeat < 0 || --_repeat > 0)
        {
            _passed = 0f;
            return false;
        }

        _onComplete?.Invoke();
        return true;
    }

    private Vector3 ReadStart()
    {
        switch (type)
        {
            case TweenAction.MOVE_X:
                return new Vector3(trans.position.x, 0f);
            case TweenAction.MOVE_Y:
                return new Vector3(trans.position.y, 0f);
            case TweenAction.MOVE_LOCAL_X:
                return new Vector3(trans.localPosition.x, 0f);
            case TweenAction.SCALE:
                return trans.localScale;
            default:
                return _from;
        }
    }

    // At t = 1 the exact end value: the target, or the start again for easeShake.
    private float Ease(float from, float to, float t)
    {
        if (_ease == LeanTweenType.easeShake)
        {
            return t >= 1f ? from : from + (to - from) * Mathf.Sin(Mathf.PI * t);
        }

        return t >= 1f ? to : from + (to - from) * t;
    }

    private void Write(float t)
    {
        // Single-value tweens keep their value in x.
        var x = Ease(_from.x, _to.x, t);
        var position = type == TweenAction.MOVE_LOCAL_X ? trans.localPosition : trans.position;
        // SCALE_X, SCALE_Y, SCALE_Z and ALPHA have no case here, so such tweens only run their
        // timing and completion and change nothing, unlike LeanTween, which would scale one axis
        // or fade.
        switch (type)
        {
            case TweenAction.MOVE_X:
                trans.position = new Vector3(x, position.y, position.z);
                break;
            case TweenAction.MOVE_Y:
                trans.position = new Vector3(position.x, x, position.z);
                break;
            case TweenAction.MOVE_LOCAL_X:
                trans.localPosition = new Vector3(x, position.y, position.z);
                break;
            case TweenAction.SCALE:
                trans.localScale = new Vector3(x, Ease(_from.y, _to.y, t), Ease(_from.z, _to.z, t));
                break;
            case TweenAction.VALUE:
                onUpdateFloat?.Invoke(x);
                break;
            case TweenAction.CALLBACK:
                _onUpdateObject?.Invoke(x, _onUpdateParam);
                break;
        }
    }
}
