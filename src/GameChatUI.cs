/*
 * Holds one chat log view for GameChat, exposing its text list, mode button and current-mode
 * object as read-only properties. Awake clears the text list so the log starts empty.
 */
using UnityEngine;

public class GameChatUI : MonoBehaviour
{
	#region Serialize Objects
	[SerializeField]
	private UITextListEx textList;
	[SerializeField]
	private UIButton changeModeButton;
	[SerializeField]
	private GameObject currentMode;
	#endregion
	
	#region Public Properties
	public UITextListEx TextList
	{
		get
		{
			return textList;
		}
	}
	
	public UIButton ChangeModeButton
	{
		get
		{
			return changeModeButton;
		}
	}
	
	public GameObject CurrentMode
	{
		get
		{
			return currentMode;
		}
	}
	#endregion
	
	#region Unity Methods
	private void Awake()
	{
		if (textList != null)
			textList.Clear();
	}
	#endregion
}
