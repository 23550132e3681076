/*
 * Controls a unit. It moves the unit right at speed times energy, places it at the left edge for
 * each new street, and tracks arrival at a target x that scales with screen aspect. It turns
 * damage into health changes, state machine events, dispatcher events and sounds. Footstep sounds
 * play at a rate that quickens with velocity. The event objects are created once in Awake and
 * reused for every raise, so a listener that holds one will see later changes.
 */
using UnityEngine;
using BehaviourMachine;

public class UnitController: CoreObjectController, IDamageable, IRoadObjectBehaviour {

    [SerializeField]
    private Unit currentUnit;

    [SerializeField]
    private UnitType currentUnitType;
    
    [SerializeField]
    private Vector2 targetPosition;

    [SerializeField]
    private Vector2 startPosition;

	[SerializeField]
	private UnitBones unitBones;

    public bool IsManualControl { get; set; }

	/// <summary>
	/// Falls back to the first UnitBones in the children when none was assigned, and caches it.
	/// </summary>
	public UnitBones UnitBones { 
		get {
			if (unitBones == null) {
				unitBones = GetComponentInChildren<UnitBones> ();
			}
			return unitBones;
		}

		set {
			unitBones = value;
		}
	}

	public UnitType CurrentUnitType { get { return currentUnitType; } set { currentUnitType = value; } }

	public Vector2 TargetPosition { get { return targetPosition; } set { targetPosition = value; } }

    public Vector2 StartPosition { get { return startPosition; } set { startPosition = value; } }

	public Unit CurrentUnit { get { return currentUnit; } set { currentUnit = value; } }

	public Damage LastRecivedDamage { get; set; }

	public static int OnUnitDeadEventId = 1038703630;
	public static int OnUnitReciveDamageEventId = 1480118242;

    private UnitUpdateHealthEvent cachedUnitUpdateHealthEvent;
    private UnitDeadEvent cachedUnitDeadEvent;
	private UnitCrossStreetEvent cachedUnitCrossStreetEvent;
	private UnitReciveDamageEvent cachedUnitReciveDamageEvent;

    protected override void Awake()
    {
        base.Awake();

        cachedUnitUpdateHealthEvent = new UnitUpdateHealthEvent();
        cachedUnitUpdateHealthEvent.CurrentUnitController = this;

        cachedUnitDeadEvent = new UnitDeadEvent();
        cachedUnitDeadEvent.CurrentUnitController = this;

		cachedUnitCrossStreetEvent = new UnitCrossStreetEvent();
        cachedUnitCrossStreetEvent.CurrentUnitController = this;	

        cachedUnitReciveDamageEvent = new UnitReciveDamageEvent();
        cachedUnitReciveDamageEvent.CurrentUnitController = this;	

        // dynamic target position depends on aspect ration like 4:3, 16:9, 21:9 and so on..
        float aspect = (float)Screen.width / (float)Screen.height / 0.75f;	
        float minAspect = 0.75f;
        
        // For a 16:9 screen, aspect is 2.37 and t exceeds 1, so Lerp clamps and cameraWidth is
        // 7.8. The target x is then 7.8 * 1.778 / 0.75 ≈ 18.5. A width of 9 is reached only when
        // width/height is 0.5625 or less.
        float cameraWidth = Mathf.Lerp(9f, 7.8f, (aspect - minAspect) / (1f - minAspect));
        targetPosition = new Vector2(cameraWidth * ((float)Screen.width / (float)Screen.height) / 0.75f, 0);        
    }

	public virtual void ToNextStreet()
	{
        UnitCrossStreetEvent();
		RestartUnit();
        SetRoute(targetPosition);
	}

	public virtual void UnitCrossStreetEvent ()
	{
        EventDispatcher.Instance.Raise(cachedUnitCrossStreetEvent);
	}
    
	public virtual void RestartUnit()
	{	
        // Starts the unit at -targetPosition.x - 1, one unit past the mirrored target on the left,
        // keeping startPosition.y and the current z.
        CachedTransform.localPosition = new Vector3(-targetPosition.x - 1, startPosition.y, CachedTransform.localPosition.z);
	}
    
    public void SetRoute(Vector2 to)
    {
        toPosition = to;
        // Records the starting squared distance so IsReachedPosition can tell when the distance
        // begins to grow.
        lastSqrMagnitude = (CachedRigidbody2D.position - toPosition).sqrMagnitude;
    }

    public void Stop()
    {
        CachedRigidbody2D.velocity = Vector2.zero;
    }

    public virtual void Move()
    {        
        // Example: Speed 4 and Energy 1.5 give 6 units per second along the unit's right axis.
        float speed = CurrentUnit.Speed * CurrentUnit.Energy;
        CachedRigidbody2D.velocity = CachedTransform.right * speed;
    }

    private float currentStepDelay = 0;
    private float targetStepDelay = 0.5f;

#region MonoBehaviour

    protected virtual void Update()
    {
        if (CachedRigidbody2D.velocity.sqrMagnitude > 0.1f && currentStepDelay < targetStepDelay)
        {
            currentStepDelay += Time.deltaTime;
            if (currentStepDelay >= targetStepDelay)
            {
                currentStepDelay = 0;

                // The next step delay shrinks from 0.4 to 0.3 s as squared velocity rises from 64
                // to 240 (speed 8 to about 15.5). For example, 152 gives t = 0.5 and a delay of
                // 0.35 s.
                targetStepDelay = Mathf.Lerp(0.4f, 0.3f, (CachedRigidbody2D.velocity.sqrMagnitude - 64) / (240 - 64));

                IWSound moveSound = IWService<NSAudioService, IWAudioManager>.Instance.Manager.GetSoundById("sound.character.move");
                moveSound.PlayOneShot();
            }
        }
    }
#endregion;
    private Vector2 toPosition;
    private float lastSqrMagnitude;
    /// <summary>
    /// Reports arrival once the distance to toPosition is larger than the last reading, meaning the
    /// unit has passed the target or moved away from it. Otherwise it stores the new distance and
    /// returns false, including when the unit stands still.
    /// </summary>
    public bool IsReachedPosition()
    {     
        float currentSqrMagnitude = (CachedRigidbody2D.position - toPosition).sqrMagnitude; 

        if (currentSqrMagnitude > lastSqrMagnitude)
        {
            return true;
        } 
        else 
        {                     
			lastSqrMagnitude = currentSqrMagnitude;
			return false;
        }        
    }

    public void SpeedDown()
    {
        
    }

    public void SpeedUp()
    {

    }

    public void StopAtPoint(Vector2 stopPoint)
    {
        
    } 

    public virtual void UpdateHealth(int health)
    {
        CurrentUnit.Health = health;
        EventDispatcher.Instance.Raise(cachedUnitUpdateHealthEvent);
    }

	public bool ReciveDamage(Damage damage)
	{
        if (!IsCanDamage(damage)) {
            return false;
        }
		LastRecivedDamage = damage;
		// Example: health 3 and damage 5 store 0 (clamped), so the death path runs and returns
		// true. Damage 1 leaves 2 and takes the hurt path, which returns false.
		UpdateHealth(CurrentUnit.Health - damage.Amount);
		if(CurrentUnit.Health <= 0)
		{
			EventDispatcher.Instance.Raise(cachedUnitDeadEvent);
			CurrentStateMachine.SendEvent(OnUnitDeadEventId);
            IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.unit.damage");
			return true;
        }

		CurrentStateMachine.SendEvent(OnUnitReciveDamageEventId);
		cachedUnitReciveDamageEvent.CurrentDamage = damage;
		EventDispatcher.Instance.Raise(cachedUnitReciveDamageEvent);
        IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlaySound("sound.unit.damage");
		return false;
	}

    public bool IsWillDestroy(Damage damage)
    {
        if (!IsCanDamage(damage)) {
            return false;
        }

        if (CurrentUnit.Health <= damage.Amount)
        {
            return true;
        }
        return false;
    }

    public bool IsCanDamage(Damage damage) {
        // An active Robot bonus blocks all damage, whatever the unit's own invulnerability flag
        // says.
        if (IWService<GameSessionService, GameSessionController>.Instance.Manager.IsBonusActive(BonusType.Robot)) {
            return false;
        }
		return !CurrentUnit.IsInvulnerable;
	}
}
