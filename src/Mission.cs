/*
 * Holds one mission's definition and its progress: a target, a reward, a type, an icon id and a
 * point counter that mission behaviours advance. Progress is kept between zero and the target, and
 * completion comes from comparing the two. Each mission is keyed by Uid, which is also the
 * localization key for its description.
 */
using UnityEngine;

public class Mission : IStorageItem
{
	private int currentPoints = 0;
	private int targetPoints = 0;
	private string uid;
	private int amount;
	private MissionType currentMissionType;
	private Reward currentReward = null;
	private string iconResourceID;

	public Mission ()
	{
	}

	public string Uid
	{ 	get { return uid; } set { uid = value; } }

	public string IconResourceID 
	{ 	get { return iconResourceID; } set { iconResourceID = value; } }

	public Reward CurrentReward 
	{ 	get { return currentReward; } set { currentReward = value; } }

	public MissionType CurrentMissionType 
	{ get { return currentMissionType; } set { currentMissionType = value; } }

	public int TargetPoints 
	{ get { return targetPoints; } set { targetPoints = value; } }

	public int CurrentPoints 
	{ get { return currentPoints; } set { currentPoints = Mathf.Clamp(value, 0, TargetPoints); } }

	public virtual string GetDescription()
	{
		return IWService<LocalizationService, ILocalizationManager>.Instance.Manager.GetTextByUid (Uid, "no text");
	}

	/// <summary>
	/// With TargetPoints 0 a freshly restarted mission already reports complete, since 0 &gt;= 0.
	/// </summary>
	public bool IsComplete 
	{ get { return currentPoints >= targetPoints || currentPoints == -1;} }

	/// <summary>
	/// Only progress resets; target, reward, type and icon stay as they were.
	/// </summary>
	public void Restart()
	{
		currentPoints = 0;
	}

	public override string ToString ()
	{
		return string.Format ("[Mission: Uid={0}, CurrentReward={1}, CurrentMissionType={2}, TargetPoints={3}, CurrentPoints={4}, IsComplete={5}]", Uid, CurrentReward, CurrentMissionType, TargetPoints, CurrentPoints, IsComplete);
	}


}
