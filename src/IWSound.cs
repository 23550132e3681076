/*
 * Represents one audio clip with its own id, volume and type. It plays through an AudioSource
 * taken from the owning IWAudioManager on first use, so Init must set the manager before any play
 * call. Playing registers the sound with the manager and stopping unregisters it. The source
 * volume is set to this sound's Volume times the manager's volume for its type. Delays and fades
 * run as DOTween tweens whose id is this GameObject, so a new timed play or a fading stop kills
 * the running tween.
 */
using UnityEngine;
using DG.Tweening;

public class IWSound : MonoBehaviour {

	[SerializeField] string id;
	[SerializeField] AudioClip targetAudioClip;
	[SerializeField] SoundType soundType;
	[SerializeField] float maxVolume = 1;

	IWAudioManager audioManager;
	AudioSource currentAudioSource;
	float volume = 1f;

	public float MaxVolume {
		get {
			return maxVolume;
		}
		set {
			maxVolume = value;
		}
	}

	public AudioSource CurrentAudioSource {
		get {
			return currentAudioSource;
		}
		set {
			currentAudioSource = value;
		}
	}

	public string Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}

	public AudioClip TargetAudioClip {
		get {
			return targetAudioClip;
		}
		set {
			targetAudioClip = value;
		}
	}

	public SoundType SoundType {
		get {
			return soundType;
		}
		set {
			soundType = value;
		}
	}

	public bool IsPlaying {
		get {
			if (audioManager == null) {
				return false;
			}
			return audioManager.IsPlayingSound (this);
		}
	}

	public float Volume {
		get {
			return volume;
		}
		set {
			volume = Mathf.Max (Mathf.Min (value, 1.0f), 0.0f);
			// Clamped to 0..1 and then to maxVolume. With maxVolume 0.5, setting 0.8 gives 0.5.
			volume = Mathf.Clamp (volume, 0, maxVolume);
			UpdateVolume ();
		}
	}

	public virtual void Init(IWAudioManager audioManager){
		this.audioManager = audioManager;
	}

	public void UpdateVolume(){
		if (currentAudioSource != null) {
			// Example: a Volume of 0.5 and a music volume of 0.6 give a source volume of 0.3.
			currentAudioSource.volume = Volume * audioManager.GetVolumeByType (SoundType);
		}
	}

	public void PlaySound(bool isLoop = false, float fadeInTime = 0, float delay = 0){
		// Registration comes before the already-playing check, so a repeat call keeps the sound
		// registered without restarting it.
		audioManager.RegisterPlaySound (this);
		if (currentAudioSource == null) {
			currentAudioSource = CreateNewAudioSource ();
		}

		if (currentAudioSource.isPlaying) {
			return;
		}

		currentAudioSource.playOnAwake = false;
		currentAudioSource.loop = isLoop;
		currentAudioSource.clip = TargetAudioClip;
		currentAudioSource.volume = Volume * audioManager.GetVolumeByType (SoundType);
		currentAudioSource.pitch = 1;

		if (fadeInTime > 0.01f || delay > 0.01f) {
			DOTween.Kill (gameObject, false);
			var s = DOTween.Sequence ();

			if (delay > 0.01f) {
				s.AppendInterval (delay);
			}

			s.AppendCallback (() => {
				currentAudioSource.Play ();
			});

			if (fadeInTime > 0.01f) {
				// The volume is set to zero at once, before any delay, and the tween then raises
				// it to the target.
				currentAudioSource.volume = 0;
				s.Append (DOTween.To (() => currentAudioSource.volume, x => currentAudioSource.volume = x, Volume * audioManager.GetVolumeByType (SoundType), fadeInTime));
			} else {
				currentAudioSource.volume = Volume * audioManager.GetVolumeByType (SoundType);
			}
			// With a delay of 1, a fade of 2 and a 5 second clip, a non-looping sound is stopped 8
			// seconds after the call.
			s.AppendInterval (TargetAudioClip.length);
			if (!isLoop) {
				s.OnComplete (() => {
					StopSound ();
				});
			}
			s.SetId (gameObject);
		} else {
			currentAudioSource.Play ();
		}
	} 

	public void PlayOneShot () {
		if (currentAudioSource == null) {
			currentAudioSource = CreateNewAudioSource ();
		}
		currentAudioSource.volume = Volume * audioManager.GetVolumeByType (SoundType);
		currentAudioSource.PlayOneShot (TargetAudioClip);
	}

	public void StopSound(float fadeOutTime = 0){
		if (currentAudioSource != null) {
			if (fadeOutTime > 0.001f) {
				DOTween.Kill (gameObject, false);
				// OnSoundStop runs only when the fade finishes, so the sound stays registered
				// until then.
				DOTween.To (() => currentAudioSource.volume, x => currentAudioSource.volume = x, 0, fadeOutTime).SetId (gameObject).OnComplete (() => {
					OnSoundStop ();
				});
			} else {
				OnSoundStop ();
			}
		} 
	} 

	void OnSoundStop(){
		audioManager.UnRegisterPlaySound (this);
		if (currentAudioSource != null) {
			currentAudioSource.Stop ();
		}
	}

	AudioSource CreateNewAudioSource(){
		var result = audioManager.GetAudioSource ();
		return result;
	}

	#region Speed

	public void ChangeSpeed (float value) {
		currentAudioSource.pitch = value;
	}

	#endregion
}
