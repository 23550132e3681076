/*
 * Tutorial step that spawns a fixed series of trophy groups across the road lines and slows time
 * to a stop. It then shows a hint and completes on the first touch of the game field. OnEnable
 * hides the hint, the mask and the manipulator, then starts two sequences tagged with the node.
 * One spawns the trophies and then reveals the hint and the manipulator; the other eases
 * Time.timeScale down to 0. OnDisable unsubscribes and kills both sequences by that shared id.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialTrophyNode : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public BehaviourMachine.FsmEvent onCompleteEvent;

    [SerializeField]
    public UIMaskedFadeViewController maskedFadeViewController;

    [SerializeField]
    public Transform trophyHintView;

    #endregion

    #region Fields

    private StreetController streetController;

    #endregion
    
    
    public TutorialTrophyNode()
    {
        
    }

    public override BT.Status Update()
    {
        return (BT.Status.Failure);
    }

    public override void Awake()
    {
        streetController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController;
    }

    public override void OnEnable()
    {
        EventDispatcher.Instance.AddListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.AddListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEventHandler);
        
        maskedFadeViewController.gameObject.SetActive(false);
        streetController.GameFieldManipulator.gameObject.SetActive(false);
        trophyHintView.gameObject.SetActive(false);
        
        // This uses the same clamped screen factor as TutorialSpawnCarNode. coef is 1.5 at a ratio
        // of 0.75 or narrower and 1 at 1 or wider, and only the first wait uses it.
        float aspectRatio = (float)Screen.width / (float)Screen.height / 0.75f;
        float minRatio = 9f / 12f;
        float coef = Mathf.Lerp(1.5f, 1f, 
            (aspectRatio - minRatio) / 
            (1 - minRatio));
        
        DOTween.Kill(self);
        // Seven groups arrive in a set order of type and line, with the last one coef + 2.2 s
        // after the start. The hint and mask follow 0.2 s later and the manipulator 1 s after
        // that. With coef 1 the hint shows at 3.4 s and the manipulator at 4.4 s; with coef 1.5
        // these become 3.9 s and 4.9 s.
        DOTween.Sequence()
            .AppendInterval(1f * coef)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Cat, 2);
            })
            .AppendInterval(0.1f)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Dog, 4);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Parrot, 3);
            })
            .AppendInterval(0.1f)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Dog, 2);
            })
            .AppendInterval(0.3f)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Parrot, 1);
            })
            .AppendInterval(0.6f)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Parrot, 0);
            })
            .AppendInterval(0.1f)
            .AppendCallback(() =>
            {
                SpawnTrophy(TrophyGroupType.Cat, 1);
            })
            .AppendInterval(0.2f)
            .AppendCallback(() =>
            {
                trophyHintView.gameObject.SetActive(true);
                maskedFadeViewController.gameObject.SetActive(true);
                maskedFadeViewController.FadeTo(new Vector2(0.5f, 0.7f), 0.8f);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                streetController.GameFieldManipulator.gameObject.SetActive(true);
            })
            .SetId(self);

        // This runs alongside the spawn sequence. After 3.2 s, time eases down to 0.1 over 2.5 s
        // and then falls linearly to 0 over another 2 s. Because it shares the id self, the single
        // Kill in OnDisable also stops this sequence.
        var seq = DOTween.Sequence();
        seq.AppendInterval(3.2f);
        seq.Append(DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 0.1f, 2.5f).SetEase(Ease.OutCubic));
        seq.Append(DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 0, 2f));
        seq.SetId(self);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
        EventDispatcher.Instance.RemoveListener<TouchDownGameFieldEvent>(OnTouchDownGameFieldEventHandler);
        DOTween.Kill(self);
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
    
    
    
    #region API

    protected virtual void SpawnTrophy(TrophyGroupType trophyGroupType, int line)
    {
        var roadLine = streetController.GetRoadLineAtIndex(line);
        
        // The spawner is looked up by type on each call rather than cached in a field.
        var trophySpawner = streetController.GetSpawnerByType(RoadObjectType.Trophy) as TrophySpawner;
        trophySpawner.SpawnByType(trophyGroupType, roadLine);
    }

    #endregion
    
    #region Handlers

    protected virtual void OnTouchDownGameFieldEventHandler(TouchDownGameFieldEvent touchDownGameFieldEvent)
    {
        // A touch completes the step at any point, even while the spawn sequence is still running.
        // Any pending tweens are then killed in OnDisable.
        trophyHintView.gameObject.SetActive(false);
        maskedFadeViewController.gameObject.SetActive(false);
        blackboard.SendEvent(onCompleteEvent.id);
    }

    /// <summary>
    /// Crossings are subscribed to and removed, but this step takes no action on them.
    /// </summary>
    protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
    {
        
    }

    #endregion
}
