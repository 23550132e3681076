/*
 * Shows a trophy's amount on the coin label and plays the coin sound once per Init.
 */
using UnityEngine;
using TMPro;

public class TrophyCoinViewController : MonoBehaviour {
	
	[SerializeField]
	private TMP_Text coinsAmountLabel;

    public virtual void Init(Trophy trophy)
    {
		coinsAmountLabel.text = trophy.Amount.ToString();

		IWService<NSAudioService, IWAudioManager>.Instance.Manager.PlayOneShot("sound.trophy.coins");
    }
}
