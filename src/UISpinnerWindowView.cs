/*
 * A window view that fades its CanvasGroup to opaque over 0.5 s when shown and back to transparent
 * over 0.5 s when closed.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class UISpinnerWindowView : IWUIWindowView
{
	[SerializeField]
	private CanvasGroup viewAnchor;

	public override void UpdateView(IWWindowModel model)
	{
		base.UpdateView(model);

		var realModel = model as UISpinnerWindowModel;
	}

	public override void OnViewShow ()
	{
		base.OnViewShow ();

		viewAnchor.DOFade (1.0f, 0.5f);
	}

	public override void OnViewClose ()
	{
		base.OnViewClose ();

		viewAnchor.DOFade (0.0f, 0.5f);
	}
}
