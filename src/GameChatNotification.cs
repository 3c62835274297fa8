/*
 * Chat notification badge. Pressing it pauses its animation, and releasing resumes the animation
 * only if it had been playing. Clicking it opens the chat UI object and the GameChat panel.
 */
using UnityEngine;

public class GameChatNotification : MonoBehaviour
{
	#region Serialize Objects
	[SerializeField]
	private Animation chatAni;
	[SerializeField]
	private GameObject chatUI;
	#endregion
	
	#region Variables
	private bool isAnimationPlaying = false;
	#endregion
	
	#region Unity Methods
	private void Awake()
	{
		// Falls back to the first Animation found in the children.
		if (chatAni == null)
			chatAni = GetComponentInChildren<Animation>();
	}
	#endregion
	
	#region Event Methods
	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (chatAni != null)
			{
				// Records whether the animation was running, so the release only resumes one that
				// was playing before the press.
				isAnimationPlaying = chatAni.isPlaying;
				chatAni.Stop();
			}
		}
		else
		{
			if (chatAni != null)
			{
				if (!chatAni.isPlaying && isAnimationPlaying)
				{
					chatAni.Play();
				}
			}
		}
	}
	
	private void OnClick()
	{
		if (chatUI != null)
			chatUI.SetActive(true);
		GameChat.SetActive(true);
	}
	#endregion
}
