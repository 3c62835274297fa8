/*
 * Plays a clip as a non-looping, full-volume effect through the shared SoundSystem.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour {
	public SoundTrigger ()
	{
	}
	
	public void PlaySoundFX(AudioClip sound)
	{
		SoundSystem.Instance.PlaySound(sound);
	}

	public void TriggerPlaySound(AudioClip sound)
	{
		PlaySoundFX(sound);
	}
}
