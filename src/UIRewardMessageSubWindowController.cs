/*
 * Spawns reward messages into this subwindow. Each message type maps to a prefab, which is created
 * through the pool service and placed at the subwindow's origin before showing the text.
 */
using UnityEngine;

public class UIRewardMessageSubWindowController : IWUISubWindowController
{
	#region Serialized Variables

	[SerializeField]
	private RewardMessageLinkerContainer rewardsPrefabs;

	#endregion

	#region Implemented IWUISubWindowController Methods

	protected override IWWindowModel CreateModel()
	{
		UIRewardMessageSubWindowModel windowModel = new UIRewardMessageSubWindowModel();

		return windowModel;
	}

	public virtual void ShowMessage(string message, RewardMessageType messageType = RewardMessageType.Default)
	{
		// If no type is given, the Default prefab is used.
		UIRewardMessageViewController messageController = IWService<NSPoolService,INSPoolManager>.Instance.Manager.Create<UIRewardMessageViewController>(rewardsPrefabs.GetResourceByType(messageType), true);
		messageController.CachedTransform.SetParent(SubWindowView.CachedTransform);
		// Scale and position are reset after reparenting, so each message starts at unit scale at
		// the subwindow's origin.
		messageController.CachedTransform.localScale = Vector3.one;
		messageController.CachedTransform.localPosition = Vector3.zero;
		messageController.ShowMessage(message);
	}

	#endregion
}

/// <summary>
/// Serializable pairing of a message type with its prefab, used by the inspector-configured
/// container.
/// </summary>
[System.Serializable]
public class RewardMessageLinker : NSResourceLinker<RewardMessageType, GameObject>
{
}

[System.Serializable]
public class RewardMessageLinkerContainer : NSResourceContainer<RewardMessageType, GameObject, RewardMessageLinker>
{
}
