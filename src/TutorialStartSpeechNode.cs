/*
 * Runs the tutorial's opening speech. On enable it locks map manipulation, hides the first order
 * marker, slides a unit portrait in, zooms the map, fades in a mask and then shows a speech
 * bubble. Once skipping is allowed, Update watches for mouse releases: the first shows the second
 * message, and the second hides the bubble and sends onCompleteEvent through the blackboard.
 */
using UnityEngine;
using BehaviourMachine;
using DG.Tweening;
using System.Linq;

public class TutorialStartSpeechNode : ActionNode
{
    [SerializeField]
    public FsmEvent onCompleteEvent;

    [SerializeField]
    public UIMaskedFadeViewController maskedFadeViewController;

    [SerializeField]
    public RectTransform unitAnchor;

    [SerializeField]
    public UIUnitItemViewController unitItemViewController;

    [SerializeField]
    public UIBubbleUnitMassageViewController bubbleUnitMessageViewController;

    private bool isReadyToSkip = false;
    private bool isNextSpeech1 = false;

    public override Status Update()
    {
        // Reacts to mouse button 0 being released; clicks are ignored until isReadyToSkip becomes
        // true.
        if(isReadyToSkip && Input.GetMouseButtonUp(0))
        {
            Next();
        }
        return Status.Running;
    }

    public override void Awake()
    {
    }

    public override void OnEnable()
    {
        // The flags are reset on every enable, so a rerun starts from the first message.
        isReadyToSkip = false;
        isNextSpeech1 = false;

        MapController.Instance.ChangeMapManipulatorState(false);
        // Parks the unit far below its anchor so ShowUnit can slide it up to the origin.
        unitAnchor.anchoredPosition = new Vector2(0F, -2048F);

        maskedFadeViewController.gameObject.SetActive(false);
        unitAnchor.gameObject.SetActive(false);
        bubbleUnitMessageViewController.gameObject.SetActive(false);

        HideCurrentOrder();

        ShowUnit();
        ZoomMap();
    }

    public override void OnDisable()
    {
    }

    public override void Start()
    {
    }

    public override void End()
    {
    }

    protected virtual void HideCurrentOrder()
    {
        RegionController[] regionControlles = FindObjectsOfType<RegionController>();
        RegionController regionController = regionControlles.FirstOrDefault(x => x.TargetRegionUid == "storageitem/region/1");
        StageMarker stageMarker = regionController.StageMarkers[0];
        // Scaling to zero hides the marker without deactivating its object.
        stageMarker.CachedTransform.localScale = Vector3.zero;
    }

    protected virtual void ShowUnit()
    {
        unitAnchor.gameObject.SetActive(true);
        unitItemViewController.InitView(UnitsService.Instance.Manager.GetUnitsItemByType(UnitType.Raccoon));
        // Timeline: a 1 s wait, then a slide to (0, 0) over 0.5 s during the next 0.5 s interval,
        // then the first bubble, then 1 s more. Clicks therefore start counting about 2.5 s after
        // enable.
        DOTween.Sequence()
            .AppendInterval(1F)
            .AppendCallback(() =>
            {
                unitAnchor.DOAnchorPos(new Vector2(0F, 0F), 0.5F, false).SetEase(Ease.OutExpo);
            })
            .AppendInterval(0.5F)
            .AppendCallback(() =>
            {
                bubbleUnitMessageViewController.gameObject.SetActive(true);
                bubbleUnitMessageViewController.ShowBubble(new BubbleData()
                {
                    Message = LocalizationService.Instance.Manager.GetTextByUid("message.tutorial.firstlaunch.1", "Welcome!\nI see clients is cooming.\nLet run!")
                }, null, false);
            }).
            AppendInterval(1F)
            .AppendCallback(() =>
            {
                isReadyToSkip = true;
            });
    }

    protected virtual void ZoomMap()
    {
        MapController.Instance.ZoomIn(new Vector3(-9.56F, -7.2F, 0F), 2F, 2F, Ease.OutQuad);
        //show mask fade with local position
        maskedFadeViewController.gameObject.SetActive(true);
        maskedFadeViewController.FadeTo(new Vector2(0.5F, 0.5F), 0.45F);

    }

    protected virtual void Next()
    {
        // isNextSpeech1 makes this a two-step switch: the first call swaps the bubble text, and
        // every later call ends the node.
        if(isNextSpeech1 == false)
        {
            isNextSpeech1 = true;

            //change bubble text
            bubbleUnitMessageViewController.ShowBubble(new BubbleData()
            {
                Message = LocalizationService.Instance.Manager.GetTextByUid("message.tutorial.firstlaunch.2", "Welcome!\nI see clients is cooming.\nLet run!")
            }, null, false);
        }
        else
        {
            bubbleUnitMessageViewController.HideBubble();
            blackboard.SendEvent(onCompleteEvent.id);
        }
    }
}
