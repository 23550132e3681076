/*
 * Tutorial step that forces two taxis onto lanes 4 and 2, with gaps that depend on the screen, and
 * then raises its completion event. OnEnable derives the delays from the aspect ratio, cancels
 * earlier tweens tagged with the node and runs one sequence that spawns both cars and sends the
 * event. Update always returns Failure, so only that sequence ends the step.
 */
using DG.Tweening;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialSpawnCarNode : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public BehaviourMachine.FsmEvent onCompleteEvent;

    #endregion

    #region Fields

    private StreetController streetController;

    #endregion
    
    
    public TutorialSpawnCarNode()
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
        DOTween.Kill(self);

        // Width over height is divided by 0.75, so 1080x1920 gives 0.75 and 1536x2048 gives 1. The
        // factor (r - 0.75) / 0.25 maps these to 0 and 1. Mathf.Lerp clamps the factor, so
        // narrower screens behave like 0.75 and wider ones like 1.
        float aspectRatio = (float)Screen.width / (float)Screen.height / 0.75f;
        float minRatio = 9f / 12f;
        float coef = 1.1f;
        // coef1 must be read before aspectRatio is overwritten on the next line; it runs from 3 at
        // factor 0 down to 1.5 at factor 1.
        float coef1 = Mathf.Lerp(3, 1.5f, (aspectRatio - minRatio) / (1 - minRatio));
        aspectRatio = Mathf.Lerp(0.03f, 0.27f, 
            (aspectRatio - minRatio) / 
            (1 - minRatio));
        
        // At factor 0 the delays come out as delay3 0.3 s, delay1 0.06 s and delay2 2.09 s. At
        // factor 1 they are delay3 0.15 s and delay1 0.54 s, while delay2 stays at 2.09 s on every
        // screen.
        float delay1 = aspectRatio * 2f;
        float delay2 = 1.9f * coef;
        float delay3 = 0.1f * coef1;

        Debug.Log("coefMax: " + coef);
        
        DOTween.Sequence()
            .AppendInterval(delay3)
            .AppendCallback(() =>
            {
                SpawnCar(4);
            })
            .AppendInterval(delay1)
            .AppendCallback(() =>
            {
                SpawnCar(2);
            })
            .AppendInterval(delay2)
            .AppendCallback(() =>
            {
                blackboard.SendEvent(onCompleteEvent.id);
            })
            .SetId(self);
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
    
    
    
    #region API

    protected virtual void SpawnCar(int line)
    {
        Car car = IWService<CarService, ICarManager>.Instance.Manager.GetCarByUid("storageitem/cars/taxi");
        var roadLine = streetController.GetRoadLineAtIndex(line);
        var roadObject = new RoadObject();
        // This taxi runs slower than TutorialRunNode's, at a maximum of 5.6 instead of 8.
        roadObject.MaxSpeed = 7f * 0.8f;
        roadObject.Speed = roadObject.MaxSpeed;
        roadObject.ObjectType = (int)RoadObjectType.Car;
        roadObject.Acceleration = 10f;
                
        var trafficSpawner = streetController.GetSpawnerByType(RoadObjectType.Car) as TrafficSpawner;
        trafficSpawner.ForceSpawCar(car, roadLine, roadObject);
    }
    
    #endregion
    
    #region Handlers

    #endregion
}
