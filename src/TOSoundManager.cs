/*
 * Plays sounds loaded by name from Resources/Sounds on this object's AudioSource: a looping sound
 * replaces its clip, and any other plays as a one-shot over it.
 */
using GFramework;
using UnityEngine;

public class TOSoundManager : SingletonMono<TOSoundManager> {
	AudioSource mAudioSource;

	protected override void Awake() {
		base.Awake();
		mAudioSource = GetComponent<AudioSource>();
	}

	public void PlaySFX(string name, bool isLoop = false) {
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
		if (isLoop) {
			mAudioSource.clip = clip;
			mAudioSource.loop = true;
			mAudioSource.Play();
		} else {
			mAudioSource.PlayOneShot(clip);
		}
	}
}
