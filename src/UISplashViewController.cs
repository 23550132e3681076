/*
 * A single splash panel. Show activates the CanvasGroup, moves it to the last sibling so it draws
 * above its siblings, and fades it in from alpha 0 over 0.5 s. Hide waits 0.51 s and then
 * deactivates it. Both kill tweens keyed to this gameObject first, so each cancels the other's
 * pending sequence.
 */
using UnityEngine;
using DG.Tweening;

public class UISplashViewController : MonoBehaviour
{
	#region Inspector variables

	[SerializeField] private CanvasGroup viewCanvas;

	#endregion

	#region Public members

	public virtual void Show()
	{
		DOTween.Kill(this.gameObject);

		Sequence showSequence = DOTween.Sequence();
		viewCanvas.gameObject.SetActive(true);
		viewCanvas.transform.SetAsLastSibling();
		viewCanvas.alpha = 0.0f;
		showSequence.Append(viewCanvas.DOFade(1.0f, 0.5f));

		showSequence.SetId(this.gameObject);
	}

	public virtual void Hide()
	{
		DOTween.Kill(this.gameObject);

		Sequence hideSequence = DOTween.Sequence();
		hideSequence.AppendInterval(0.51f);
		hideSequence.AppendCallback(() => 
			{
				viewCanvas.gameObject.SetActive(false);
			});

		hideSequence.SetId(this.gameObject);
	}

	#endregion
}
