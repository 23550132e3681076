using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Car : IStorageItem
{
	#region Variables
	private string uid;
	
	private string resourceUid;
	
	private float weight;
	
	private int unlockedAtStreet;
	#endregion
	
	#region Properties
	public int UnlockedAtStreet
	{
		get { return this.unlockedAtStreet; }
		set { this.unlockedAtStreet = value; }
	}

	public string Uid
	{
		get { return this.uid; }
		set { this.uid = value; }
	}

	public string ResourceUid
	{
		get { return this.resourceUid; }
		set { this.resourceUid = value; }
	}
	
	public float Weight
	{
		get { return this.weight; }
		set { this.weight = value; }
	}
	#endregion
}
