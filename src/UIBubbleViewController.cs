/*
 * Shows a bubble that pops in by scaling and fading over half a second, follows a target transform
 * every frame, and shrinks and fades out before deactivating itself. ShowBubble stores the target
 * and its position mode, and LateUpdate reads them. HideBubble acts only while the object is
 * active. Every tween uses the game object as its id, so each show or hide first kills whatever
 * animation of the other is still running.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using TMPro;

/// <summary>
/// Ui entity item view controller.
/// </summary>
public class UIBubbleViewController : NSUIEntityItemViewController<BubbleData>
{
    [SerializeField]
    private CanvasGroup viewCanvasGroup;
    [SerializeField]
    private RectTransform viewAnchor;

    //input container
    private Transform targetTransform;
    private bool isGlobalPosition;
    //cached varialbes
    private Canvas rootCanvas;


    public override void InitView(BubbleData entity)
    {
        base.InitView(entity);
        // Starts hidden; ShowBubble is what activates it.
        gameObject.SetActive(false);
    }

    public virtual void ShowBubble(BubbleData bubbleData, Transform targetTransform = null, bool isGlobalPosition = false)
    {
        gameObject.SetActive(true);
        UpdateView(bubbleData);
        // Looked up on every show because LateUpdate needs the nearest parent canvas to map world
        // points into canvas space.
        rootCanvas = GetComponentInParent<Canvas>();
        this.targetTransform = targetTransform;
        this.isGlobalPosition = isGlobalPosition;

        // Killing by id stops a hide still in progress, whose 0.2 s callback would otherwise
        // deactivate the freshly shown bubble.
        DOTween.Kill(gameObject);
        viewAnchor.localScale = Vector3.zero;
        viewAnchor.DOScale(Vector3.one, 0.5f)
        .SetEase(Ease.OutBack)
        .SetId(gameObject);
        viewCanvasGroup.alpha = 0;
        viewCanvasGroup.DOFade(1, 0.5f)
        .SetId(gameObject);

    }

    public virtual void HideBubble()
    {
        if (gameObject.activeSelf)
        {
            Sequence sequence = DOTween.Sequence();
            // The new sequence only gets its id after this kill, so the kill does not stop it.
            DOTween.Kill(gameObject);
            sequence.Insert(0, viewAnchor.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));
            sequence.Insert(0, viewCanvasGroup.DOFade(0, 0.2f));
            sequence.InsertCallback(0.2f, new TweenCallback(() =>
            {
                gameObject.SetActive(false);
            }));
            sequence.SetId(gameObject);
        }
    }

    protected virtual void LateUpdate()
    {
        if(targetTransform != null)
        {
            // In global mode the world position is copied as it is; otherwise the target's world
            // position is projected through the main camera into the canvas's local space.
            if (isGlobalPosition)
            {
                CachedTransform.position = targetTransform.position;
            }
            else
            {
                var uiPos = rootCanvas.GetComponent<RectTransform>().WorldToCanvasPosition(Camera.main, targetTransform.position);
                CachedTransform.localPosition = uiPos;
            }
        }
    }


}
