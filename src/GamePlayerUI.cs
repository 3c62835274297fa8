/*
 * Drives one player's seat widgets in a game: the avatar, nickname, money, room-owner icon, chat
 * bubble, emoticons, reserve icons, refill effect, level-up and follow-bet markers, all held in
 * serialized fields behind read-only properties. InitializeUIStatus puts the widgets into a known
 * shown or hidden state. The OnChange methods and OnUpdatePlayerInfo write profile data into the
 * avatar and labels. SwapUIStatus exchanges the active states of two seats through the SwapActive
 * overloads. The follow-bet flag is shared state: SetFollowing stores it and applies it at once,
 * and Start applies whatever value is stored when the object first runs.
 */
using UnityEngine;

using App.Models;

//-------------------------------------------------------------------------
/// <summary>
/// 게임 내 유저 UI 공통
/// </summary>
[System.Serializable]
public class GamePlayerUI : GameWnd
{
	////////////////////////////////////////////////////////////////////////
	// Attribute

	public int playerIdx;

	[SerializeField]
	private GameObject avatarContainer;															/// <summary> 아바타 컨테이너 </summary>
	public GameObject AvatarContainer { get { return avatarContainer; } }

	[SerializeField]
	private UserAvatar avatar;																	/// <summary> 아바타 </summary>
	public UserAvatar Avatar { get { return avatar; } }

	[SerializeField]
	private GameObject nickName;																/// <summary> 닉네임 </summary>
	public GameObject NickName { get { return nickName; } }
	
	[SerializeField]
	private UILabelEllipsis nickNameLabel;														/// <summary> 닉네임 라벨 </summary>
	public UILabelEllipsis NickNameLabel { get { return nickNameLabel; } }

	[SerializeField]
	private GameObject money;																	/// <summary> 머니 </summary>
	public GameObject Money { get { return money; } }
	
	[SerializeField]
	private UILabel moneyLabel;																	/// <summary> 머니 라벨 </summary>
	public UILabel MoneyLabel { get { return moneyLabel; } }

	[SerializeField]
	private GameObject roomBossIcon;															/// <summary> 방장 아이콘 </summary>
	public GameObject RoomBossIcon { get { return roomBossIcon; } }

	[SerializeField]
	private GameObject chattingBubble;															/// <summary> 채팅 말풍선 </summary>
	public GameObject ChattingBubble { get { return chattingBubble; } }
	
	[SerializeField]
	private Animation chattingBubbleAni;														/// <summary> 채팅 말풍선 애니메이션 </summary>
	public Animation ChattingBubbleAni { get { return chattingBubbleAni; } }
	
	[SerializeField]
	private UILabelEllipsis chattingBubbleLabel;												/// <summary> 채팅 말풍선 라벨 </summary>
	public UILabelEllipsis ChattingBubbleLabel { get { return chattingBubbleLabel; } }
	
	[SerializeField]
	private float chattingButtleShowTime = 2.5f;												/// <summary> 채팅 말풍선 보여주는 시간 </summary>
	public float ChattingBubbleShowTime { get { return chattingButtleShowTime; } }

	/// <summary> 감정표현 오브젝트들(순서는 무조건 GameDefine.Emoticon순서대로) </summary>
	[SerializeField]
	private GameObject[] emoticons;
	public GameObject[] Emoticons { get { return emoticons; } }
	
	[SerializeField]
	private GameObject exitReserveIcon;															/// <summary> 퇴장예약 아이콘 </summary>
	public GameObject ExitReserveIcon { get { return exitReserveIcon; } }
	
	[SerializeField]
	private GameObject observeReserveIcon;														/// <summary> 관전예약 아이콘 </summary>
	public GameObject ObserveReserveIcon { get { return observeReserveIcon; } }

	[SerializeField]
	private GameObject refillEffect;															/// <summary> 칩 리필 이펙트 </summary>
	public GameObject RefillEffect { get { return refillEffect; } }

	[SerializeField]
	private float refillEffectShowTime = 1f;													/// <summary> 칩 리필 이펙트 보여주는 시간 </summary>
	public float RefillEffectShowTime { get { return refillEffectShowTime; } }

	[SerializeField]
	private GameLevelUpMini levelUp;                                                            /// <summary> 레벨업 미니버전 연출(순위 레벨업 연출만 담당) </summary>
	public GameLevelUpMini LevelUp { get { return levelUp; } }

	[SerializeField]
	private GameObject[] followBetObjs;															/// <summary> 팔로우 베팅 멤버 오브젝트 BetUserType순으로 </summary>
	public GameObject[] FollowBetObjs { get { return followBetObjs; } }
	/// <summary>
	/// Written by SetFollowing and read by Start. Its default of false hides every follow-bet
	/// object at start unless SetFollowing ran first.
	/// </summary>
	protected bool isFollowBetPlayer = false;													/// <summary> 팔로우 베팅 플레이어인가 </summary>

	[SerializeField]
	private string __________________ = "__________________";


	/////////////////////////////////////////////////////////////////////////

	// Monobehaviour

	private void Start()
	{
		// With no follow-bet array assigned, nothing is touched; otherwise each object's active
		// state follows the stored flag.
		if (FollowBetObjs != null) {
			for (int i = 0; i < FollowBetObjs.Length; i++) {
				CommonTools.SetActive(FollowBetObjs[i], isFollowBetPlayer);
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////

	// Public
	
	/// <summary>
	/// UI 상태 초기화
	/// </summary>
	public virtual void InitializeUIStatus()
	{
		// Avatar, nickname and money are turned on, while the room-owner icon, chat bubble, every
		// emoticon, both reserve icons and the refill effect are turned off, giving the seat a
		// known starting state.
		CommonTools.SetActive(AvatarContainer, true);
		if (Avatar != null) {
			CommonTools.SetActive(Avatar.gameObject, true);
		}
		CommonTools.SetActive(NickName, true);
		if (NickNameLabel != null) {
			CommonTools.SetActive(NickNameLabel.gameObject, true);
		}
		CommonTools.SetActive(Money, true);
		CommonTools.SetActive(MoneyLabel, true);
		CommonTools.SetActive(RoomBossIcon, false);
		CommonTools.SetActive(ChattingBubble, false);
		if (emoticons != null) {
			for (int i = 0; i < emoticons.Length; i++) {
				CommonTools.SetActive(emoticons[i], false);
			}
		}
		CommonTools.SetActive(ExitReserveIcon, false);
		CommonTools.SetActive(ObserveReserveIcon, false);
		CommonTools.SetActive(refillEffect, false);

		// The level-up is reset through its own Reset call rather than toggled.
		if (LevelUp != null) {
			LevelUp.Reset();
		}
	}

	/// <summary>
	/// UI 스왑(변경)
	/// </summary>
	public virtual void SwapUIStatus(GamePlayerUI swapUI)
	{
		// Without another seat nothing happens. Otherwise only active states are exchanged, plus
		// the chat bubble text, so avatar, nickname and money contents stay with their own
		// objects. The refill effect and level-up are not swapped.
		if (swapUI == null) {
			return;
		}

		SwapActive(this.gameObject, swapUI.gameObject);
		SwapActive(AvatarContainer, swapUI.AvatarContainer);
		if (Avatar != null) {
			if (swapUI.Avatar != null) {
				SwapActive(Avatar.gameObject, swapUI.Avatar.gameObject);
			}
		}
		SwapActive(NickName, swapUI.NickName);
		if (NickNameLabel != null) {
			if (swapUI.NickNameLabel != null) {
				SwapActive(NickNameLabel.gameObject, swapUI.NickNameLabel.gameObject);
			}
		}
		SwapActive(Money, swapUI.Money);
		SwapActive(MoneyLabel, swapUI.MoneyLabel);
		SwapActive(RoomBossIcon, swapUI.RoomBossIcon);
		SwapActive(ChattingBubble, swapUI.ChattingBubble);
		SwapActive(ChattingBubbleAni, swapUI.ChattingBubbleAni);
		if (ChattingBubbleLabel != null) {
			if (swapUI.ChattingBubbleLabel != null) {
				// The bubble text is exchanged through a temporary so neither label loses its
				// value; this happens only when both seats have a label.
				string swap = ChattingBubbleLabel.text;
				ChattingBubbleLabel.text = swapUI.ChattingBubbleLabel.text;
				swapUI.ChattingBubbleLabel.text = swap;
			}
		}
		if (Emoticons != null) {
			if (swapUI.Emoticons != null) {
				// Loops over this seat's array and uses the same index on the other seat's, so
				// both arrays need the same length and the GameDefine.Emoticon order.
				for (int i = 0; i < Emoticons.Length; i++) {
					SwapActive(Emoticons[i], swapUI.Emoticons[i]);
				}
			}
		}
		SwapActive(ExitReserveIcon, swapUI.ExitReserveIcon);
		SwapActive(ObserveReserveIcon, swapUI.ObserveReserveIcon);
	}

	/////////////////////////////////////////////////////////////////////////

	// Private

	/// <summary>
	/// 스왑용2
	/// </summary>
	protected static void SwapActive(GameObject a, GameObject b)
	{
		// If either side is missing, nothing changes, so one object never ends up toggled alone.
		if (a == null || b == null) {
			return;
		}
		
		// Both states are read before either is written, because writing a first would lose its
		// old value. Example: a on and b off become a off and b on; equal states stay as they are.
		bool aState = a.activeSelf;
		bool bState = b.activeSelf;
		
		CommonTools.SetActive(a, bState);
		CommonTools.SetActive(b, aState);
	}

	/// <summary>
	/// 스왑용
	/// </summary>
	protected static void SwapActive(UIWidget a, UIWidget b)
	{
		if (a == null || b == null) {
			return;
		}
		
		// Widgets such as MoneyLabel are swapped through their GameObjects.
		SwapActive(a.gameObject, b.gameObject);
	}
	
	/// <summary>
	/// 스왑용
	/// </summary>
	protected static void SwapActive(Animation a, Animation b)
	{
		if (a == null || b == null) {
			return;
		}
		
		SwapActive(a.gameObject, b.gameObject);
		CommonTools.ShowAnimationLastState(a);
		CommonTools.ShowAnimationLastState(b);
	}

	/// <summary>
	/// 어댑터 : 유저 아바타 변경
	/// </summary>
	public void OnChangeAvatar(string profileImage)
	{
		if (avatar != null) {
			avatar.SetAvatar(profileImage);
		}
	}
	
	/// <summary>
	/// 어댑터 : 유저 닉네임 변경
	/// </summary>
	public void OnChangeNickName(string nickName)
	{
		if (nickNameLabel != null) {
			nickNameLabel.text = nickName;
		}
	}
	
	/// <summary>
	/// 어댑터 : 유저 돈 변경
	/// </summary>
	public void OnChangeMoney(long money)
	{
		if (MoneyLabel != null) {
			// The amount is formatted with the game money currency and the normal money type
			// before display.
			MoneyLabel.text = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.Normal);
		}
	}

	public void OnChangeLevelInfo(Grid levelInfo, bool isMe)
	{
		// Only other players' seats play the mini level-up, and only when levelInfo.IsActive is
		// true; its Rows are handed to SetLevelUp.
		if (isMe == false) {
			if (LevelUp != null) {
                if (levelInfo.IsActive) {
                    LevelUp.SetLevelUp(levelInfo.Rows);
				}
			}
		}
	}

	/// <summary>
	/// 유저 정보 갱신
	/// </summary>
	public virtual void OnUpdatePlayerInfo(ExtendedProfile pi)
	{
		// A null profile leaves the seat unchanged. Otherwise Publisher goes to the avatar,
		// Subtitle to the nickname and Amount to the money label, each through the matching
		// OnChange method.
		if (pi == null)
		{
			return;
		}
		
		OnChangeAvatar(pi.Publisher);
		OnChangeNickName(pi.Subtitle);
		OnChangeMoney(pi.Amount);
	}

	public virtual void SetFollowing(bool isFollowing, bool isFollowBetPlayer, bool isEnableFollowBet)
	{
		// Stores the flag for Start and applies it at once to every follow-bet object, so calling
		// this before or after Start leaves them in the same state.
		this.isFollowBetPlayer = isFollowBetPlayer;

		if (followBetObjs != null) {
			for (int i = 0; i < followBetObjs.Length; i++) {
				CommonTools.SetActive(followBetObjs[i], isFollowBetPlayer);
			}
		}
	}
}
