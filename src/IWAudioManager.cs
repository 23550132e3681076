/*
 * Keeps a list of IWSound components, finds them by id, and passes play, one-shot, stop and speed
 * requests on to them. It also tracks which sounds are registered as playing. The sounds add and
 * remove themselves through RegisterPlaySound and UnRegisterPlaySound, and the manager pushes
 * volume changes to that set. Init must run before any sound plays, because it gives each IWSound
 * its reference to this manager. Audio sources come from the pool service, and the object survives
 * scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class IWAudioManager : MonoBehaviour {

	[SerializeField] List<IWSound> sounds;
	[SerializeField] AudioSource defaultAudioSource;
	[SerializeField] AudioListener targetlistener;

	private float soundVolume;
	private float musicVolume;
	/// <summary>
	/// Maps registered sounds to their ids. Only the keys are read, and a key being present is what
	/// IsPlayingSound and StopSound treat as playing.
	/// </summary>
	Dictionary<IWSound, string> playingSounds = new Dictionary<IWSound, string> ();
	bool inited = false;

	public void Start(){
		DontDestroyOnLoad (gameObject);
	}

	public virtual AudioSource GetAudioSource(){
		return NSPoolService.Instance.Manager.Create<AudioSource> (defaultAudioSource, true);
	}

	public virtual void ReturnAudioSource(AudioSource audioSource){
		NSPoolService.Instance.Manager.Return (audioSource);
	}

	public AudioSource DefaultAudioSource {
		get {
			return defaultAudioSource;
		}
		set {
			defaultAudioSource = value;
		}
	}

	#region Properties
	public float SoundVolume {
		set {
			// The value is clamped to 0..1, so 1.4 becomes 1 and -0.2 becomes 0. Every registered
			// sound then recomputes its source volume.
			soundVolume = Mathf.Max(Mathf.Min(1f, value), 0f);
			UpdateVolumeForPlayingSounds();
		}
		get {
			return this.soundVolume;
		}
	}

	public float MusicVolume {
		set {
			this.musicVolume = Mathf.Max(Mathf.Min(1f, value), 0f);
			UpdateVolumeForPlayingSounds();
		}
		get {
			return this.musicVolume;
		}
	}

	public bool MusicOn {
		set {
			// True sets full volume 1 and false sets 0. The getter counts anything above 0.001 as
			// on.
			MusicVolume = value ? 1 : 0;
		}
		get {
			return MusicVolume > 0.001f;
		}
	}

	public bool SoundOn {
		set {
			SoundVolume = value ? 1 : 0;
		}
		get {
			return SoundVolume > 0.001f;
		}
	}

	public AudioListener Targetlistener {
		get {
			return this.targetlistener;
		}
	}

	#endregion

	// clean all sound on forward next level
	protected virtual void OnLevelWasLoaded (int level) {
		// This only forgets the registrations. The sources keep playing, but they no longer get
		// volume updates, and StopSound by id returns false for them.
		playingSounds.Clear ();
	}

	public bool IsPlayingSound(IWSound sound){
		return playingSounds.ContainsKey (sound);
	}

	public void Init(float soundVolume, float musicVolume){
		playingSounds = new Dictionary<IWSound, string> ();
		foreach (var sound in sounds) {
			sound.Init (this);
		}
		SoundVolume = soundVolume;
		MusicVolume = musicVolume;
	}

	public IWSound PlaySound(string id, bool loop = false, float fadeInTime = 0, float delay = 0){
		IWSound targetIWSound = GetSoundById (id);

		if (targetIWSound == null) {
			return null;
		}

		if (playingSounds.ContainsKey (targetIWSound)) {
			targetIWSound.PlaySound (loop, fadeInTime, delay);
			return targetIWSound;
		}

		targetIWSound.PlaySound (loop, fadeInTime, delay);
		return targetIWSound;
	}

	public void PlayOneShot(string id, float startDelay = 0){
		if (startDelay > 0.01f) {
			StartCoroutine (PlayOneShotWithDelay (id, startDelay));
		} else {
			IWSound targetIWSound = GetSoundById (id);
			targetIWSound.PlayOneShot ();
		}
	}

	IEnumerator PlayOneShotWithDelay(string id, float delayTime){
		yield return new WaitForSeconds (delayTime);
		IWSound targetIWSound = GetSoundById (id);
		targetIWSound.PlayOneShot ();
	}

	public bool StopSound(string id, float fadeOutTime = 0){
		IWSound targetIWSound = GetSoundById (id);
		if (targetIWSound == null) {
			return false;
		}

		// Returns true as soon as the stop is requested. With a fade, the sound stays registered
		// until the fade finishes.
		if (playingSounds.ContainsKey (targetIWSound)) {
			targetIWSound.StopSound (fadeOutTime);
			return true;
		}
		return false;
	}

	public float GetVolumeByType(SoundType soundType){
		// Music uses the music volume; every other type uses the sound volume.
		float result = soundType == SoundType.Music ? musicVolume : soundVolume;
		return result;
	}

	/// <summary>
	/// Scans the list in order and returns the first sound whose id matches, or null.
	/// </summary>
	public virtual IWSound GetSoundById(string id){
		foreach (var sound in sounds) {
			if (sound.Id.Equals (id)) {
				return sound;
			}
		}
		return null;
	}

	public void RegisterPlaySound(IWSound sound){
		if (!playingSounds.ContainsKey (sound)) {
			playingSounds.Add (sound, sound.Id);
		}
	}

	public void UnRegisterPlaySound(IWSound sound){
		if (playingSounds.ContainsKey (sound)) {
			playingSounds.Remove (sound);
		}
	}

	void UpdateVolumeForPlayingSounds(){
		foreach (var item in playingSounds) {
			item.Key.UpdateVolume ();
		}
	}

	#region  Update Speed

	public void ChangeAudioSpeedTo (string id, float value) {
		var sound = GetSoundById (id);
		sound.ChangeSpeed (value);
	}

	#endregion
}
