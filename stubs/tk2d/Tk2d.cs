// Stand-in for the 2D Toolkit add-on (sprites, text meshes, sprite animation and UI items): it keeps values and raises the UI events; there is no renderer.
using System;
using UnityEngine;

public static class tk2dSystem
{
    public static string CurrentPlatform { get; set; }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = string.Empty;
}

public class tk2dSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;

    public Vector3 scale { get; set; } = Vector3.one;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    // For the host: a tap on the item.
    public void Click()
    {
        OnClick?.Invoke();
    }
}

public class tk2dUIToggleButton : MonoBehaviour
{
    private bool _isOn = true;

    public event Action<tk2dUIToggleButton> OnToggle;

    /// <summary>
    /// A change raises OnToggle; setting the same value does not.
    /// </summary>
    public bool IsOn
    {
        get { return _isOn; }
        set
        {
            if (_isOn == value)
            {
                return;
            }
            _isOn = value;
            OnToggle?.Invoke(this);
        }
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    public float Value { get; set; }
}

public class tk2dSpriteAnimationClip
{
    public float length = 1;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    private float _time;

    private bool Playing { get; set; }

    public void Play()
    {
        _time = 0;
        Playing = true;
    }

    /// <summary>
    /// Advances the clip; at its end AnimationCompleted is called once.
    /// </summary>
    public void UpdateAnimation(float deltaTime)
    {
        if (!Playing)
        {
            return;
        }
        _time += deltaTime;
        if (_time >= clip.length)
        {
            Playing = false;
            AnimationCompleted?.Invoke(this, clip);
        }
    }

    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }
}
