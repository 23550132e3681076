/*
 * Shows integer progress as a row of images that DOTween fades in or out. Awake makes every
 * segment transparent, so the starting currentProgress of 0 matches the screen.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class UIDiscreteProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image[] progressBarItems;

    private int currentProgress;

    public virtual void Awake()
    {
        for (int i = 0; i < progressBarItems.Length; i++)
        {
            progressBarItems[i].color = new Color(progressBarItems[i].color.r, progressBarItems[i].color.g, progressBarItems[i].color.b, 0.0f);
        }
    }

    public virtual void SetProgress(int progress)
    {
        // Progress is clamped to 0 through the segment count, and only the segments between the
        // old and new values fade. For example, going from 2 to 5 fades in indices 2, 3 and 4,
        // while going from 5 to 3 fades out 4 and 3.
        progress = Mathf.Clamp(progress, 0, progressBarItems.Length);
        var deltaProgress = progress - currentProgress;
        if (deltaProgress > 0)
        {
            for (int i = currentProgress; i < currentProgress + deltaProgress; i++)
            {
                progressBarItems[i].DOFade(1, 0.5f);
            }
        }
        else
        {
            for (int i = currentProgress - 1; i >= currentProgress + deltaProgress; i--)
            {
                progressBarItems[i].DOFade(0, 0.5f);
            }
        }

        currentProgress = progress;
    }
}
