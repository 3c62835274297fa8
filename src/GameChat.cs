/*
 * In-game chat panel, kept as a static singleton so other code can open it and post messages
 * through static methods. It has two views, an info log and a chat log. On each enable it picks
 * the mobile or PC input field from TouchScreenKeyboard.isSupported. Update handles the Return key
 * together with OnSubmit: a submit sets flags so the following key-up sends the message instead of
 * reselecting the input. Sending strips symbols, trims the text to the input's maxChars, switches
 * to the chat view and sends a TextRecord through GameNetwork.
 */
using System.Collections;
using UnityEngine;
using App.Models;

public class GameChat : MonoBehaviour
{
	private enum ChatMode
	{
		Info,
		Chat,
	}
	
	#region Serialize Methods
	[SerializeField]
	private GameObject chatNotificatoin;
	[SerializeField]
	private Animation chatNotificatoinAni;
	[SerializeField]
	private GameObject viewMode;
	[SerializeField]
	private GameObject inputMode;	
	[SerializeField]
	private GameObject selectInput;	
	[SerializeField]
	private UIInputEx mobileInputUI;
	[SerializeField]
	private UIInputEx pcInputUI;
	[SerializeField]
	private GameChatUI infoUI;
	[SerializeField]
	private GameChatUI chatUI;
	
	[SerializeField]
	UILabelEllipsis nicknameLabelEllipsis;
	#endregion
	
	#region Variables
	private UIInputEx inputUI;
	private ChatMode chatMode;
	
	private GameObject adminCommandListener;
	private string adminCommandMethod = "OnAdminCommand";
	
	private bool isIgnoreNextEnter = false;
	private bool isSubmmited = false;
	
	private bool touchScreenMode = true;
	private bool backupKeyboardHideInput = false;
	#endregion
	#region Static Variables
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Every static accessor below returns null while no
	/// panel exists.
	/// </summary>
	private static GameChat instance = null;
	private static GameChat Instance {
		get {
			return instance;
		}
	}
	private static GameObject ChatNotificatoin {
		get { return Instance != null ? Instance.chatNotificatoin : null; }
	}
	
	private static Animation ChatNotificatoinAni {
		get { return Instance != null ? Instance.chatNotificatoinAni : null; }
	}
	
	private static GameObject InputMode {
		get { return Instance != null ? Instance.inputMode : null; }
	}
	private static UIInputEx InputUI {
		get { return Instance != null ? Instance.inputUI : null; }
	}
	
	private static GameObject ViewMode {
		get { return Instance != null ? Instance.viewMode : null; }
	}
	private static GameChatUI InfoUI {
		get { return Instance != null ? Instance.infoUI : null; }
	}
	private static GameChatUI ChatUI {
		get { return Instance != null ? Instance.chatUI : null; }
	}
	private static UILabelEllipsis NicknameLabelEllipsis {
		get { return Instance != null ? Instance.nicknameLabelEllipsis : null; }
	}
	#endregion
	
	#region Unity Methods
	private void Awake()
	{
		instance = this;
		// Starts in the info view on touch-keyboard devices and in the chat view otherwise.
		// SetActive applies the stored mode when the panel is shown.
		chatMode = TouchScreenKeyboard.isSupported ? ChatMode.Info : ChatMode.Chat;
	}
	
	private void Start()
	{
		if (GameModule.GameMain != null)
		{
			// Admin commands are delivered with SendMessage to the game main's object.
			adminCommandListener = GameModule.GameMain.gameObject;
		}
		
		// The nickname ellipsis label stays hidden; it is only used to shorten names in
		// GetNickNameEllipsis.
		CommonTools.SetActive(NicknameLabelEllipsis, false);
	}
	
	private void OnDestroy()
	{
		instance = null;
	}
	
	private void OnEnable()
	{
		// The notification badge is hidden while the panel is enabled and shown again in
		// OnDisable.
		CommonTools.SetActive(chatNotificatoin, false);
		touchScreenMode = TouchScreenKeyboard.isSupported;
		inputUI = touchScreenMode ? mobileInputUI : pcInputUI;
		// Saved so OnDisable can restore the global hideInput setting.
		backupKeyboardHideInput = TouchScreenKeyboard.hideInput;
	}
	
	private void OnDisable()
	{
		if (inputUI != null)
		{
			inputUI.text = string.Empty;
		}
		CommonTools.SetActive(chatNotificatoin, true);
		TouchScreenKeyboard.hideInput = backupKeyboardHideInput;
		
		if (DrareVo.Common.ZalbeZaMono<UserTracking>.IsActive)
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("채팅창", false);
	}
	
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Return))
		{
			// isIgnoreNextEnter, set by OnSubmit, stops the input from being reselected on the
			// key-up that submitted. The flag resets after one key-up.
			if (!isIgnoreNextEnter)
				OnSelectInput();
			
			isIgnoreNextEnter = false;
			
			// Sends only when OnSubmit flagged a submit. OnClickSendButton clears isSubmmited
			// after sending.
			if (isSubmmited)
				OnClickSendButton();
		}
		
		// If touch keyboard support changes, the panel is hidden and shown again so the matching
		// input field is picked.
		if (touchScreenMode != TouchScreenKeyboard.isSupported)
		{
			SetActive(false);
			SetActive(true);
		}
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// On touch devices the view and input layers swap. On other platforms only selectInput is
	/// toggled, here and in ChangeInputMode.
	/// </summary>
	private void ChangeViewMode()
	{
		if (TouchScreenKeyboard.isSupported)
		{
			CommonTools.SetActive(inputMode, false);
			CommonTools.SetActive(viewMode, true);
		}
		
		CommonTools.SetActive(selectInput, true);
	}
	
	private void ChangeInputMode()
	{
		if (TouchScreenKeyboard.isSupported)
		{
			CommonTools.SetActive(inputMode, true);
			CommonTools.SetActive(viewMode, false);
		}
		
		CommonTools.SetActive(selectInput, false);
	}
	
	private void OnSelectInput()
	{
		if (inputUI != null)
		{
			// Switches to input mode only when the field is not already selected.
			if (!inputUI.selected)
			{
				ChangeInputMode();
				inputUI.selected = true;
			}
		}
	}
	#endregion
	#region Public Methods
	/// <summary>
	/// Does nothing without an instance. Showing the panel restores the stored mode. In chat mode
	/// on devices without a touch keyboard, the input is focused right away.
	/// </summary>
	public static void SetActive(bool value)
	{
		if (Instance == null)
			return;
		
		CommonTools.SetActive(Instance.gameObject, value);
		
		if (value)
		{
			Instance.ChangeViewMode();
			
			if (Instance.chatMode == ChatMode.Chat)
			{
				Instance.ChangeChatUI();
				
				if (!TouchScreenKeyboard.isSupported)
					Instance.OnSelectInput();
			}
			else
			{
				Instance.ChangeInfoUI();
			}
		}
	}
	
	public static bool IsActive()
	{
		if (Instance != null)
		{
			if (Instance.gameObject != null)
				return Instance.gameObject.activeSelf;
		}
		
		return false;
	}
	
	private void ChangeInfoUI()
	{
		if (chatUI != null)
		{
			CommonTools.SetActive(chatUI.gameObject, false);
		}
		
		if (infoUI != null)
		{
			CommonTools.SetActive(infoUI.gameObject, true);
			if (infoUI.TextList != null)
				infoUI.TextList.GotoEndLine();
		}
		
		chatMode = ChatMode.Info;
	}
	
	private void ChangeChatUI()
	{
		if (infoUI != null)
		{
			CommonTools.SetActive(infoUI.gameObject, false);
		}
		
		if (chatUI != null)
		{
			CommonTools.SetActive(chatUI.gameObject, true);
			if (chatUI.TextList != null)
				chatUI.TextList.GotoEndLine();
		}
		
		chatMode = ChatMode.Chat;
		
		// Opening the chat view marks all chat as read by zeroing GameModule's unread count.
		DrareVo.Network.NmZalderenMonoSingleton<GameModule>.Instance.UnreadChatCount = 0;
	}
	
	public static bool IsChatMode()
	{
		if (Instance == null)
			return false;
		
		return Instance.chatMode == ChatMode.Chat;
	}
	#endregion

	#region Event Methods
	private void OnChangeInputRatioScale(Vector3 scale)
	{
		if (inputUI != null)
		{
			if (inputUI.label != null)
			{
				// The label width follows the input's horizontal scale minus 90; for example,
				// scale.x 400 gives lineWidth 310.
				inputUI.label.lineWidth = (int)scale.x - 90;
			}
		}
	}
	
	private void OnClickSendButton()
	{
		if (inputUI != null)
		{
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("채팅창", "채팅의 Send 버튼");
			
			// If the field is empty and the clipboard has text, the clipboard is pasted into the
			// input and the method returns without sending. On that path isSubmmited is not
			// cleared.
			if (inputUI.text == string.Empty)
			{
				if (!string.IsNullOrEmpty(CommonTools.clipboard))
				{
					OnSelectInput();
					inputUI.text = CommonTools.clipboard;
					return;
				}
			}
			
			ChangeViewMode();
			
			string message = NGUITools.StripSymbols(inputUI.text);
			
			if (!string.IsNullOrEmpty(message))
			{
				if (inputUI.maxChars > 0)
				{
					// Messages longer than maxChars are cut with UILabelEllipsis.SafeSubstring. A
					// maxChars of 0 or less means no limit.
					if (message.Length > inputUI.maxChars)
					{
						message = UILabelEllipsis.SafeSubstring(message, inputUI.maxChars);
					}
				}
				
				ChangeChatUI();
				// The message only goes to the server here. Nothing is added to the local chat
				// list, which is filled through AddChatMessage.
				Coroutine sendCoroutine = StartCoroutine(SendToGRC(GameDefine.MyUSN, GameDefine.MyNickName, message));
				
				if (inputUI != null)
				{
					inputUI.text = string.Empty;
					inputUI.selected = false;
				}
				
				if (ChatNotificatoin != null)
				{
					Animation ani = ChatNotificatoin.GetComponentInChildren<Animation>();
					if (ani != null)
					{
						bool play = ani.Play();
					}
				}
			}
		}
		
		isSubmmited = false;
	}
	
	/// <summary>
	/// Input submit handler that only sets flags. The send itself happens on the next Return key-up
	/// in Update.
	/// </summary>
	private void OnSubmit()
	{
		isSubmmited = true;
		isIgnoreNextEnter = true;
	}
	
	/// <summary>
	/// Clears the input and forwards the command string to OnAdminCommand on the listener object,
	/// if Start found one.
	/// </summary>
	private void ProcessAdminCommand(string command)
	{
		if (inputUI != null)
		{
			inputUI.text = string.Empty;
			inputUI.selected = false;
		}
		
		if (adminCommandListener != null)
			adminCommandListener.SendMessage(adminCommandMethod, command);
	}
	#endregion
	#region Static Methods
	/// <summary>
	/// Builds a TextRecord from the sender number, nickname and message and sends it on
	/// GroupId.Game with id 6. Does nothing without a panel instance. It is a coroutine but
	/// finishes in a single step.
	/// </summary>
	public static IEnumerator SendToGRC(int USN, string nickName, string message)
	{
		if (Instance != null)
		{
			TextRecord req = new TextRecord ();
			req.Number = USN;
			req.Title = nickName;
			req.Description = message;
			
			GameNetwork.Send(GroupId.Game, 6, req);
		}
		
		yield break;
	}
	
	public static void AddChatMessage(string nickName, string message, bool isMe)
	{
		if (Instance == null)
			return;
		
		if (ChatUI != null)
		{
			if (ChatUI.TextList != null)
			{
				ChatUI.TextList.gameObject.SetActive(true);
				
				// Own messages use a separate localized format. Both formats insert the shortened
				// nickname and then the message.
				if (isMe)
					ChatUI.TextList.Add(string.Format(SettingSystem.Instance.Localize("Game.Chat.Message.Me"), GetNickNameEllipsis(nickName), message));
				else
					ChatUI.TextList.Add(string.Format(SettingSystem.Instance.Localize("Game.Chat.Message"), GetNickNameEllipsis(nickName), message));
			}
		}

		if (ChatNotificatoin != null)
		{
			// Replays the notification animation from the start only when the badge is visible,
			// which is while the panel is disabled.
			if (ChatNotificatoin.activeSelf)
			{
				if (ChatNotificatoinAni != null)
				{
					ChatNotificatoinAni.Rewind();
					bool _=ChatNotificatoinAni.Play();
				}
			}
		}
	}
	
	public static void AddInfoMessage(string message)
	{
		if (Instance == null)
			return;
		
		if (InfoUI != null)
		{
			if (InfoUI.TextList != null)
			{
				InfoUI.TextList.Add(message);			}
		}
	}
	
	public static void AddAnnounceMessage(string message)
	{
		if (Instance == null)
			return;
		
		// Announcements go to the info log, wrapped in the important-message format.
		AddInfoMessage(string.Format(SettingSystem.Instance.Localize("Game.Info.Message.Important"), message));
	}
	
	private void OnClickClose()
	{
		SetActive(false);
	}

	/// <summary>
	/// Shortens a nickname by assigning it to the hidden ellipsis label and reading back the
	/// label's text. Without that label, the name is returned unchanged.
	/// </summary>
	public static string GetNickNameEllipsis(string nickName)
	{
		if (NicknameLabelEllipsis != null)
		{
			NicknameLabelEllipsis.text = nickName;
			return NicknameLabelEllipsis.text;
		}
		
		return nickName;
	}
	
	/// <summary>
	/// Returns true when the panel was open and is now closed.
	/// </summary>
	public static bool OnKeyUpEscape()
	{
		if (!IsActive())
			return false;
		
		SetActive(false);
		return true;
	}
	#endregion
}
