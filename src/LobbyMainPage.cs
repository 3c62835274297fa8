/*
 * Fills one lobby page with the friend invite bonus and keeps the parent drag panel aligned to it.
 * Start finds the parent UIDraggablePanel, records this page's bounds relative to it and applies
 * the current invite info. Later invite info arrives through the OnFriendInviteInfo event
 * subscribed in Awake. Each Update sets the pager's CheckState and may retarget the spring.
 */
using UnityEngine;

/// <summary>
/// 메인 화면 페이지 스크립트.
/// </summary>
public class LobbyMainPage : MonoBehaviour
{
	[SerializeField]
	UIDragPanelPager	pager;
	public UIDragPanelPager Pager { set { pager = value; } }

	UIDraggablePanel dragPanel;	
	UIPanel uiPanel;
	Bounds desiredBounds;	//< 드래그 영역.
	
	[SerializeField]
	UILabel title;

	[SerializeField]
	UILabel text;

	#region MonoBehaviour
	protected void Awake()
	{
		CommunityInfo.Instance.OnFriendInviteInfo += OnFriendInviteInfo;
	}

	protected void OnDestroy()
	{
		if( CommunityInfo.IsActive)
		{ 
			CommunityInfo.Instance.OnFriendInviteInfo -= OnFriendInviteInfo;
		}
	}
	#endregion


	#region NGUI
	void Start()
	{
		dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if ( dragPanel != null )
		{
			uiPanel = dragPanel.panel;
			desiredBounds = NGUIMath.CalculateRelativeWidgetBounds(uiPanel.transform, transform);
		}
		
		OnFriendInviteInfo(CommunityInfo.Instance.FriendInviteInfoData);
	}
	#endregion NGUI

	private void OnFriendInviteInfo(FriendInviteInfo info)
	{
		if(info == null)
		{
			return;
		}

		string bonusMoney = CommonTools.MoneyFormat(info.totalBonus, MoneyType.OneUnit, true);
		if(title != null)
		{
			string titleText = string.Format(SettingSystem.Instance.Localize("Lobby.MainPage.Title"), bonusMoney);
			title.text = titleText;
		}
		if(text != null)
		{
			string bodyText = string.Format(SettingSystem.Instance.Localize("Lobby.MainPage.Text"), bonusMoney);
			text.text = bodyText;
		}
	}

	/// <summary>
	/// 업데이트.
	/// </summary>
	void Update()
	{
		if( uiPanel != null )
		{
			if ( pager != null ) 
			{
				Vector3 constrain = uiPanel.CalculateConstrainOffset(desiredBounds.min, desiredBounds.max);
				// CheckState turns false when the offset needed to bring this page into the clip
				// area is wider than the page itself.
				if ( Mathf.Abs(constrain.x) > desiredBounds.size.x ) //< Pager를 통해 이동할 때 페이지 넘김 모션 중지.
					pager.CheckState = false;
				else
					pager.CheckState = true;		
			}
		}

		SpringPanel spring = NGUITools.FindInParents<SpringPanel>(gameObject);
		if ( dragPanel != null ) {
			if ( spring != null ) {
				if (spring.enabled) {
					if ( !UIDragPanelPager.IsMoving ) {
						// When the panel is within 70 units of this page and no pager move is
						// running, the spring's x target snaps to the page and y is kept. For
						// example, a panel at x 40 and a page at x 0 give a target x of 0.
						if (Mathf.Abs(Vector3.Distance(dragPanel.transform.localPosition, transform.localPosition)) < 70)
						{
							spring.target = new Vector3( transform.localPosition.x, dragPanel.transform.localPosition.y , transform.localPosition.z);
						}
					}
				}
			}
		} 
	}
}
