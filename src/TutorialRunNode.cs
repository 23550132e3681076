/*
 * Tutorial step that lets the unit run at normal speed and reacts to each street crossing. The
 * first crossing spawns a taxi, the second hands over to the trophy tutorial, and the third or any
 * later one ends the tutorial. OnEnable subscribes to crossings and eases Time.timeScale back to 1
 * over one second; OnDisable only unsubscribes. SpawnCar builds a road object and forces it onto a
 * lane through the street's traffic spawner.
 */
using DG.Tweening;
using UnityEngine;
using BT = BehaviourMachine;

public class TutorialRunNode : BehaviourMachine.ActionNode
{
    #region Inspector

    [SerializeField]
    public BehaviourMachine.FsmEvent onCompleteEvent;

    [SerializeField]
    public BehaviourMachine.FsmEvent onTrophyTutorialEvent;

    #endregion

    #region Fields

    private StreetController streetController;
    /// <summary>
    /// OnEnable never resets this count, so crossings seen in earlier activations of the same node
    /// instance still count. For example, a return from the trophy tutorial continues at 2, and the
    /// next crossing ends the tutorial.
    /// </summary>
    private int streetsCrossed = 0;

    #endregion
    
    
    public TutorialRunNode()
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
        
        DOTween.Kill(self);
        // Over one second this clears any slow-down or freeze left by the previous step; earlier
        // tweens tagged with the node are killed first.
        DOTween.To(()=> Time.timeScale, x=> Time.timeScale = x, 1f, 1f).SetEase(Ease.OutCubic).SetId(self);
    }

    public override void OnDisable()
    {
        EventDispatcher.Instance.RemoveListener<UnitCrossStreetEvent>(OnUnitCrossStreetEventHandler);
    }

    public override void Start()
    {
        
    }

    public override void End()
    {
        
    }
    
    
    
    #region API

    #endregion
    
    #region Handlers

    protected virtual void OnUnitCrossStreetEventHandler(UnitCrossStreetEvent unitCrossStreetEvent)
    {
        streetsCrossed++;

        if (streetsCrossed == 1)
        {
            SpawnCar(1);
        }
        else if (streetsCrossed == 2)
        {
            blackboard.SendEvent(onTrophyTutorialEvent.id);
        }
        else if (streetsCrossed > 2)
        {
            // Spawning, switched off when TutorialReadyToRunNode exits, is restored before the
            // tutorial is marked complete.
            streetController.ChangeSpawningState(true);
            
            var behaviour = self.GetComponent<TutorialBehaviour>();
            behaviour.Complete();
        }
    }

    protected virtual void SpawnCar(int line)
    {
        // A taxi fetched by a fixed uid is forced onto the given road line. It starts at its
        // maximum speed of 8, with acceleration 10.
        Car car = IWService<CarService, ICarManager>.Instance.Manager.GetCarByUid("storageitem/cars/taxi");
        var roadLine = streetController.GetRoadLineAtIndex(line);
        var roadObject = new RoadObject();
        roadObject.MaxSpeed = 8f;
        roadObject.Speed = roadObject.MaxSpeed;
        roadObject.ObjectType = (int)RoadObjectType.Car;
        roadObject.Acceleration = 10f;
                
        var trafficSpawner = streetController.GetSpawnerByType(RoadObjectType.Car) as TrafficSpawner;
        trafficSpawner.ForceSpawCar(car, roadLine, roadObject);
    }

    #endregion
}
