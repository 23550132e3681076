/*
 * Renders the reward popup on top of the info popup view. It copies the model's icon into the
 * image, and resets the icon and shine animators on both show and close. On show, the reward
 * message stays hidden for 0.2 seconds before appearing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIRewardPopupWindowView : UIInfoPopupWindowView
{
	#region Inspector Variables

	[SerializeField]
	private NSAnimatorLinker iconAnimatorLinker;
	[SerializeField]
	private NSAnimatorLinker shineAnimatorLinker;
	[SerializeField]
	private Transform rewardMessageTransform;

	[SerializeField]
	private Image iconImage;

	#endregion

	#region Implemented IWUIWindowView Methods

	public override void UpdateView (IWWindowModel model)
	{
		base.UpdateView (model);

		UIRewardPopupWindowModel windowModel = model as UIRewardPopupWindowModel;

		iconImage.sprite = windowModel.Icon;
	}

	public override void OnViewClose()
	{
		base.OnViewClose();

		iconAnimatorLinker.ResetAnimator();
		shineAnimatorLinker.ResetAnimator();
	}

	public override void OnViewShow()
	{
		base.OnViewShow();

		iconAnimatorLinker.ResetAnimator();
		shineAnimatorLinker.ResetAnimator();


		var sequence = DOTween.Sequence();
		sequence.AppendInterval(0.2f);
		// The message is hidden immediately, and the sequence's callback re-enables it after the
		// 0.2 second interval.
		rewardMessageTransform.gameObject.SetActive(false);
		sequence.AppendCallback(delegate {

			rewardMessageTransform.gameObject.SetActive(true);
			
		});
		// Tagging the sequence with this gameObject lets a DOTween.Kill on the same id cancel the
		// delayed reveal.
		sequence.SetId(gameObject);
	}

	#endregion
}
