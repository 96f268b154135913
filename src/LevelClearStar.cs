/*
 * Animates a summary star. Enabling hides the gained graphic by scaling it to zero, and ShowStar
 * grows it to full size after a delay, then plays a sound and raises ShowComplete.
 */
using System;
using UnityEngine;

public class LevelClearStar : MonoBehaviour
{
    public event Action ShowComplete;
    public GameObject gained;
    public GameObject notGained;
    public float showDuration = 1.0f;

    public void OnEnable()
    {
        if (gained != null)
        {
            gained.transform.localScale = new Vector3(0, 0);
        }
    }

    public void ShowStar(float wait)
    {
        if (gained == null)
        {
            return;
        }

        // wait is the delay in seconds before the growth starts.
        LeanTween.scale(gained, new Vector3(1,1), showDuration).setDelay(wait).setOnComplete(OnShowComplete);
    }

    protected virtual void OnShowComplete()
    {
        //play sound
        SoundManager.PlaySFX("SummaryStar");

        var handle = ShowComplete;
        if (handle != null)
        {
            handle();
        }
    }
}
