/*
 * Sets a label and fills a sliced bar to currentValue divided by toValue; for example, 2 of 5
 * gives 0.4.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIValueProgressBar : IWBaseMonoBehaviour
{
	[SerializeField]
	private UISlicedProgressBar progressBar;

	[SerializeField]
	private TMP_Text valueLabel;

	public virtual void UpdateView(int toValue, int currrentValue, string title)
	{
		valueLabel.text = title;
		progressBar.SetProgress((float)currrentValue / toValue, 0.1f);
	}
}
