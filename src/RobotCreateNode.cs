/*
 * Starts a robot transformation with an animator trigger and a short slow-motion dip. The global
 * Time.timeScale eases down to 0.2 over 0.5 seconds, then goes back to 1 over 0.3 seconds. The
 * sequence is tagged with this node so that a restart or End can kill it.
 */
using BehaviourMachine;
using UnityEngine;
using DG.Tweening;

public class RobotCreateNode : ActionNode
{
	private UnitController unitController;
	/// <summary>
	/// The trigger name is hashed once and not on every Start.
	/// </summary>
	private int cachedRobotStartAnimation = Animator.StringToHash("Start");

	public override Status Update()
	{
		return Status.Running;
	}

	public override void Awake()
	{
		unitController = self.GetComponent<UnitController>();
	}

	public override void OnEnable()
	{

	}

	public override void OnDisable()
	{
	
	}

	public override void Start()
	{
		unitController.RootAnimator.SetTrigger(cachedRobotStartAnimation);
		// An earlier dip still running is killed so that two sequences don't fight over
		// Time.timeScale.
		DOTween.Kill(self);
		DOTween.Sequence()
		.Append(DOTween.To(GetTimeScale, SetTimeScale, 0.2f, 0.5f).SetEase(Ease.OutExpo))
		.Append(DOTween.To(GetTimeScale, SetTimeScale, 1.0f, 0.3f))
		.SetId(self);
	}

	public override void End()
	{
		DOTween.Kill(self);
		// The time scale is reset to 1 after the kill, so leaving the state mid-dip doesn't leave
		// the game slowed down.
		SetTimeScale(1.0f);
	}

	private float GetTimeScale()
	{
		return Time.timeScale;
	}

	private void SetTimeScale(float time)
	{
		Time.timeScale = time;
	}
}
