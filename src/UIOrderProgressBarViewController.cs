/*
 * Shows an order's street progress as a label and a bar, animated by a tween from zero up to the
 * current street count.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;


public class UIOrderProgressBarViewController : NSUIEntityItemViewController<Order>
{
	[SerializeField]
	private TMP_Text orderStatusLabel;
	[SerializeField]
	private UISlicedProgressBar orderProgressBar;

	private int orderStatus;
	private float fillDuration = 1f;

	public float FillDuration
	{
		get
		{
			return fillDuration;
		}
		set
		{
			fillDuration = value;
		}
	}


	public override void InitView (Order entity)
	{
		base.InitView (entity);
		orderProgressBar.SetProgress (0f, 0f);
		orderStatusLabel.text = string.Format ("{0}/{1}", 0, entity.TargetStreetsAmount);
		orderStatus = 0;
	}

	public override void UpdateView(Order entity)
	{
		base.UpdateView(entity);
		// InitView resets the bar and the counter to zero, so every update replays the fill from
		// the start.
		InitView(entity);
		ShowOrderStatus();
	}

	protected virtual void ShowOrderStatus ()
	{
		DOTween.Kill (gameObject, false);
		// The int tween calls SetOrderStatus for each whole value from 0 up to
		// CurrentStreetsAmount, spread over fillDuration.
		DOTween.Sequence().Insert (0f, DOTween.To (() => GetOrderStatus (), x => SetOrderStatus (x), CurrentEntity.CurrentStreetsAmount, fillDuration)).SetId<Sequence>(gameObject);
	}

	public void SetOrderStatus(int status)
	{
		orderStatus = status;
		float currentProgress = (float)orderStatus / (float)CurrentEntity.TargetStreetsAmount;
		// Each step's bar fill lasts fillDuration divided by the target, e.g. 1s over 4 streets
		// gives 0.25s per step.
		orderProgressBar.SetProgress (currentProgress, fillDuration / CurrentEntity.TargetStreetsAmount);
		orderStatusLabel.text = string.Format ("{0}/{1}", orderStatus, CurrentEntity.TargetStreetsAmount);
	}
	
	public int GetOrderStatus()
	{
		return orderStatus;
	}
}
