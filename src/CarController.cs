/*
 * Road object controller that also holds the Car it shows. Init stores the car before running the
 * base setup.
 */
using UnityEngine;

public class CarController : RoadObjectController
{
	#region Variables
	private Car currentCar;
	#endregion
	
	#region Properies
	public Car CurrentCar
	{
		get { return this.currentCar; }
		set { this.currentCar = value; }
	}
	#endregion

	#region Publics
	public virtual void Init (Car car, RoadObject roadObject)
	{
		this.CurrentCar = car;
		
		base.Init(roadObject);
	}
	#endregion
}
