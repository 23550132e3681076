/*
 * Action node that pulls a caught trophy onto the unit. On enable it stops the trophy and fetches
 * the active street's current unit. Each Update moves the trophy toward that unit with growing
 * speed. Once within reach, it raises a GetTrophyEvent, spawns the coin popup at the unit and
 * returns the trophy to the pool.
 */
using UnityEngine;
using BehaviourMachine;

public class TrophyFollowCatcherNode : ActionNode {

	[SerializeField]
	public Transform coinsPrefab;

    private UnitController targetUnitController;
    private GetTrophyEvent cachedGetTrophyEvent;
    private TrophyController trophyController;

    private bool isFollow;
    private float followStep;

    private bool isGetTrophy;

    public override void Awake()
    {
        cachedGetTrophyEvent = new GetTrophyEvent();
        trophyController = self.GetComponent<TrophyController>();
    }

    public override void OnEnable()
    {
        isGetTrophy = false;
        trophyController.Stop();

        targetUnitController = IWService<GameSessionService, GameSessionController>.Instance.Manager.ActiveStreetController.CurrentUnitController;
        isFollow = true;
        followStep = 0;
    }

    public override Status Update()
    {
        trophyController.RootAnimator.speed = trophyController.CurrentRoadObject.Speed;

        if (isFollow) {
            // followStep eases toward 3.5 times the unit's max speed at a rate of 25 per second.
            // For example, with MaxSpeed 4 and deltaTime 0.02, the first frame gives Lerp(0, 14,
            // 0.5) = 7.
            followStep = Mathf.Lerp(followStep, targetUnitController.CurrentUnit.MaxSpeed * 3.5f, Time.deltaTime * 25f);
            trophyController.CachedTransform.position = Vector3.MoveTowards(trophyController.CachedTransform.position, targetUnitController.CachedTransform.position, followStep * Time.deltaTime);

            // A squared distance under 0.5 means closer than about 0.71 units; isGetTrophy keeps
            // the reward from being raised twice.
            if ((trophyController.CachedTransform.position - targetUnitController.CachedTransform.position).sqrMagnitude < 0.5f && !isGetTrophy) {                
                isGetTrophy = true;
                cachedGetTrophyEvent.CurrentTrophy = trophyController.CurrentTrophy;
                EventDispatcher.Instance.Raise (cachedGetTrophyEvent);
                Transform coinsTransform = IWService<NSPoolService, INSPoolManager>.Instance.Manager.Create<Transform>(coinsPrefab);
                coinsTransform.position = targetUnitController.CachedTransform.position;
                coinsTransform.rotation = Quaternion.identity;
                TrophyCoinViewController trophyCoinViewController = coinsTransform.GetComponentInChildren<TrophyCoinViewController>();
                trophyCoinViewController.Init(trophyController.CurrentTrophy);

                IWService<NSPoolService, INSPoolManager>.Instance.Manager.Return(self);
            }
        }

        return Status.Running;
    }
}
