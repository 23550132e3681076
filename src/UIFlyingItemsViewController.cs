/*
 * Plays a burst of icons that spring out from a start point and then fly to a target point. FlyTo
 * gives each pooled Image the sprite, moves it under the root canvas at the start position, works
 * out how many icons to use and calls LaunchAnimation. LaunchAnimation builds one DOTween sequence
 * in which each icon pops in, scatters to a random nearby spot, flies to the target while scaling
 * and turning, then hides itself and plays a sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIFlyingItemsViewController : IWBaseMonoBehaviour
{
    #region Variables

    [SerializeField] private Image[] items;

    /// <summary>
    /// Set only in OnEnable, and FlyTo reparents onto it, so the component must have been enabled
    /// before FlyTo is called.
    /// </summary>
    private Canvas rootCanvas;

    #endregion
    #region Handlers

    /// <summary>
    /// Hides every icon on each enable; an icon becomes visible again only through the sequence's
    /// first callback.
    /// </summary>
    protected virtual void OnEnable()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        if (rootCanvas == null)
        {
            rootCanvas = GetComponentInParent<Canvas>();
        }
    }

    public virtual void FlyTo(Vector3 defaultPosition, Vector3 targetPosition, Sprite sprite, int itemsAmount = -1, bool isDroped = false)
    {
        foreach (Image itm in items)
        {
            itm.sprite = sprite;

            // Reparenting to the root canvas and making the icon the last sibling draws it above
            // the rest of that canvas and detaches it from this object's transform; the icons stay
            // reparented after the animation ends.
            itm.transform.SetParent(rootCanvas.transform);
            itm.transform.SetAsLastSibling();
            
            itm.transform.position = defaultPosition;
            itm.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        }

        // Clamped to -1..items.Length, and any negative result means use every icon. With 5 icons,
        // 8 gives 5, -1 or -3 gives 5, and 0 animates none.
        int amount = Mathf.Clamp(itemsAmount, -1, items.Length);

        if (amount < 0)
        {
            amount = items.Length;
        }

        this.LaunchAnimation(targetPosition, amount, isDroped);
    }

    protected virtual void LaunchAnimation(Vector3 position, int itemsAmount, bool isDroped = false)
    {
        // Stops the previous sequence, which is tagged with this gameObject at the end of this
        // method, so a new burst replaces one still in flight.
        DOTween.Kill(gameObject);
    
        Sequence mySeq = DOTween.Sequence();

        float ejectDelay = 0.2f;

        float startDelay = 0.0f;
        float delayBetween = 0.0f;
        float moveSpeed = 0.5f;
        float scaleSpeed = 1.2f;

        Vector3 lostScale = new Vector3(0.9f, 0.9f, 0.9f);
       
        // Times here are seconds on the sequence timeline; the launching frame's Time.deltaTime is
        // added to several of the insert times.
        for (int i = 0; i < itemsAmount; i++)
        {
            float tspeed = UnityEngine.Random.Range(0.2f, 0.3f);
            float childMoveSpeed = UnityEngine.Random.Range(moveSpeed, moveSpeed * 1.5f);
            float deInsertTimeDelay = 0;
    
            Image item = items[i];

            // Each icon is set to zero scale and switched on at time 0, so it grows out of nothing
            // during its eject tween.
            mySeq.InsertCallback(0.0f, () => 
            { 
                item.transform.localScale = Vector3.zero; 
                item.gameObject.SetActive(true); 
            });

            // Dropped mode: each icon ejects after its own 0–0.1 s start delay, over 0.2 s, to a
            // spot up to 200 units sideways, 200 down or 100 up, and starts flying at a random
            // 0.2–0.7 s.
            if (isDroped)
            {
                delayBetween = UnityEngine.Random.Range(ejectDelay, ejectDelay + 0.5f);
                startDelay = UnityEngine.Random.Range(0.0f, 0.1f);

                Vector3 randomOffset = new Vector3(item.transform.localPosition.x + UnityEngine.Random.Range(-200f, 200f), item.transform.localPosition.y + UnityEngine.Random.Range(-200f, 100f), item.transform.localPosition.z);
                mySeq.Insert(Time.deltaTime + startDelay, item.transform.DOLocalMove(randomOffset, ejectDelay).SetEase(Ease.OutExpo));
                mySeq.Insert(Time.deltaTime + startDelay, item.transform.DOScale(Vector3.one, ejectDelay).SetEase(Ease.OutExpo));
                deInsertTimeDelay = delayBetween;
            }
            else
            {           
                // Normal mode scatters within 100 units each way; the first icon ejects at 0, and
                // later icons use the delay chosen at the end of the previous pass.
                Vector3 randomOffset = new Vector3(item.transform.localPosition.x + UnityEngine.Random.Range(-100f, 100f), item.transform.localPosition.y + UnityEngine.Random.Range(-100f, 100f), item.transform.localPosition.z);
                mySeq.Insert(delayBetween, item.transform.DOLocalMove(randomOffset, ejectDelay).SetEase(Ease.OutExpo));
                mySeq.Insert(delayBetween, item.transform.DOScale(Vector3.one, ejectDelay).SetEase(Ease.OutExpo));
                deInsertTimeDelay = delayBetween;
            }
            

            // Flight phase, with childMoveSpeed between 0.5 and 0.75 s. For example, a start of
            // 0.3 and a speed of 0.6 move the icon from 0.3 to 0.9, grow it to 1.2 until 0.54,
            // shrink it to 0.9 from 0.78 to 0.9 and turn it up to 30 degrees about Y over 0.3 s;
            // the callback below then hides it at 0.9.
            mySeq.Insert(deInsertTimeDelay + Time.deltaTime, item.transform.DOMove (position, childMoveSpeed).SetEase(Ease.InBack));
            mySeq.Insert(deInsertTimeDelay + Time.deltaTime, item.transform.DORotate(new Vector3(0.0f, UnityEngine.Random.Range(-30f, 30f), 0.0f), childMoveSpeed * 0.5f, RotateMode.FastBeyond360).SetEase(Ease.InSine));
            mySeq.Insert(deInsertTimeDelay + Time.deltaTime, item.transform.DOScale(Vector3.one * scaleSpeed, childMoveSpeed * 0.4f));
            mySeq.Insert(deInsertTimeDelay + Time.deltaTime + childMoveSpeed * 0.8f, item.transform.DOScale(lostScale, childMoveSpeed * 0.2f));
	
            // Each arriving icon is hidden and plays its own counter sound, so the sound repeats
            // once per icon.
            mySeq.InsertCallback(deInsertTimeDelay + childMoveSpeed + Time.deltaTime, () =>
            {
                item.gameObject.SetActive(false);

                NSAudioService.Instance.Manager.PlayOneShot("sound.ui.exp.counter");
            });

            // Reassigned, not accumulated, so every icon after the first ejects at its own random
            // time between 0.2 and 0.4 s.
            if (!isDroped)
            {
                delayBetween = UnityEngine.Random.Range(0.1f, 0.3f) + 0.1f;
            }
        }

        mySeq.SetId(this.gameObject);
    }

    #endregion
}
