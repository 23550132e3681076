/*
 * Road object controller that remembers its road line. It accepts every damage request, reporting
 * that damage is allowed, received and destroying.
 */
using UnityEngine;

public class LightingCarController : RoadObjectController, IDamageable
{
	#region Variables
	private RoadLineController roadLineController;
	#endregion
	
	#region Properties
	public RoadLineController RoadLineController
	{
		get { return this.roadLineController; }
		set { this.roadLineController = value; }
	}
	#endregion
	
	#region Publics
	public virtual void Init (RoadLineController roadLineController, RoadObject roadObject)
	{
        // Base setup runs first, then the road line is stored.
        base.Init(roadObject);
		
		this.RoadLineController = roadLineController;
	}
	#endregion
	
	#region IDamagable
	/// <summary>
	/// All three damage checks return true, whatever the damage.
	/// </summary>
	public bool ReciveDamage (Damage damage)
	{
		return true;
	}
	
	public bool IsCanDamage (Damage damage)
	{
		return true;
	}
	
	public bool IsWillDestroy (Damage damage)
	{
		return true;
	}
	#endregion
}
