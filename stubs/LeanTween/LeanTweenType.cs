// Stand-in for the LeanTween tweening add-on: the easing curves and the kinds of tween.

public enum LeanTweenType
{
    linear,

    // Goes toward the target and back, ending where it began.
    easeShake
}

public enum TweenAction
{
    MOVE_X,
    MOVE_Y,
    MOVE_LOCAL_X,
    SCALE,
    SCALE_X,
    SCALE_Y,
    SCALE_Z,
    ALPHA,
    VALUE,
    CALLBACK
}
