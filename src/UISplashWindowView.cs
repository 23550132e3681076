/*
 * Shows splash panels one at a time for the splash controller, which drives it only through the
 * model callbacks bound in OnModelCreated. OnViewShow deactivates every panel and resets the
 * index, so each opening starts again from the first panel. Closing kills earlier tweens and fades
 * the whole view out over 0.5 s.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class UISplashWindowView : IWUIWindowView
{
	#region Inspector variables

	[SerializeField]
	private CanvasGroup viewAnchor;

	[SerializeField]
	private UISplashViewController[] splashes;

	[SerializeField]
	private UISplashViewController loginSplash;

	#endregion

	#region Private members

	private int currentSplashIndex;

	#endregion

	#region Public members

	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView(model);

		var realModel = model as UISplashWindowModel;
	}

	public override void OnViewShow ()
	{
		base.OnViewShow ();

		foreach (var splash in splashes)
		{
			splash.gameObject.SetActive (false);
		}

		currentSplashIndex = 0;
	}

	public override void OnViewClose ()
	{
		base.OnViewClose ();

		DOTween.Kill (gameObject, false);
		viewAnchor.DOFade (0.0f, 0.5f).SetId(gameObject);
	}

	public override void OnModelCreated(IWWindowModel model)
	{
		base.OnModelCreated (model);

		var realModel = model as UISplashWindowModel;
		realModel.OnNextSplashEvent += OnNextSplashEventHandler;
		realModel.OnFinishSplashEvent += OnFinishSplashEventHandler;
		realModel.OnLoadingStateUpdateEvent += OnLoadingStateUpdateEventHandler;
	}

	private void OnLoadingStateUpdateEventHandler(InitilizationEvent initilizationEvent)
	{
	}

	private bool OnNextSplashEventHandler()
	{
		// Each call shows the panel at the index, hides the one before it, and advances. With
		// three panels, calls one to three return false and the fourth returns true; on an empty
		// array the first call already returns true.
		if (currentSplashIndex < splashes.Length)
		{
			splashes [currentSplashIndex].Show ();
			if (currentSplashIndex - 1 >= 0)
			{
				splashes [currentSplashIndex - 1].Hide ();
			}
			++currentSplashIndex;
			return false;
		}
		return true;
	}

	private void OnFinishSplashEventHandler(bool isShowLogin)
	{
		// currentSplashIndex - 1 is the last panel shown; at zero no panel was shown and nothing
		// is hidden.
		if (currentSplashIndex - 1 >= 0)
		{
			splashes [currentSplashIndex - 1].Hide ();
		}
		if (isShowLogin)
		{
			loginSplash.Show ();
		}
	}
	#endregion
}
