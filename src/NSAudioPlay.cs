/*
 * Plays the sound with the configured id through the audio service each time the object is
 * enabled.
 */
using UnityEngine;

public class NSAudioPlay : MonoBehaviour {

	[SerializeField] string soundUid;
	
	protected virtual void OnEnable () {
		Play ();
	}

	public virtual void Play () {
		NSAudioService.Instance.Manager.PlaySound (soundUid);
	}
}
