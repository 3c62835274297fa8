using UnityEngine;

/// <summary>Plays audioClip when the button on its object is clicked.</summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Button Sound")]
public class UIGalvelioButtonSound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick()
	{
		if (enabled && audioClip != null)
		{
			SoundSystem.Instance.PlaySound(audioClip);
		}
	}
}
