/*
 * Rebuilds the stake category buttons each time the object is enabled. SetInfo destroys the old
 * buttons and sorts GameDefine.Categories by slot. It then instantiates one prefab per category,
 * and each click delegate passes the button's channelSrl to OnClickCategoryButton. SelectButton
 * records currentCategory, checks the matching button and moves a tail marker under it. Create and
 * join then send currentCategory as the room ID's Height. Scrolling is enabled only past
 * noScrollLimit buttons, and a flag defers one drag-finished callback to the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DrareVo.Common;
using DrareVo.Util;
using App.Models;

public class SelectCategoryEx : MonoBehaviour 
{
    [SerializeField]                private GameObject      categoryBtnPrefab;
    [SerializeField]                private GameObject      categorBtnRoot;
	[SerializeField]  private int noScrollLimit = 4;  // 이수 만큼 따와서 버튼 수량 채워져 있으면 스크롤을 비활성해줌.
    [SerializeField]                private UIGrid          uiGrid;
    [SerializeField]                private GameObject		underButtonTail; // 바닥 꽁지.


	private List<SelectCategoryChannelBtn> channelBtns = new List<SelectCategoryChannelBtn>();		// 동적으로 버튼을 추가해줍니다.
	private uint currentCategory;		// 현재 나는 어디 구간에 속하는 방에 들어가 있나 찾아.
	private bool updateCentering = false;  // 업데이트에 진행되는 사항은 즉각적으로 반영되지 않을 수 있으므로.

	/// <summary>
	/// Indices 0–3 are tail positions for a four-button row and 4–6 for a three-button row.
	/// </summary>
	private Vector3[] posUnderBtnTail = new Vector3[7]; // 구간 하단 버튼 꼬리 연출.



    void Awake()
    {
		//초기버튼갯수만큼 초기치수준비.
		posUnderBtnTail[0] = new Vector3(-370, 94, 0);
		posUnderBtnTail[1] = new Vector3(-120, 94, 0);
		posUnderBtnTail[2] = new Vector3(130, 94, 0);
		posUnderBtnTail[3] = new Vector3(380, 94, 0);
		posUnderBtnTail[4] = new Vector3(-260, 94, 0);
		posUnderBtnTail[5] = new Vector3(-10, 94, 0);
		posUnderBtnTail[6] = new Vector3(240, 94, 0);
	}
		
	void OnEnable()
	{
		NmDisplayRatio displayRatio = NmDisplay.GetRatio();
		// OnEnable runs after Awake and overwrites only the four-button positions, narrower for
		// 3:2 and 4:3 screens; indices 4–6 keep their Awake values.
		if (displayRatio == NmDisplayRatio.Ratio_3_2
		    || displayRatio == NmDisplayRatio.Ratio_4_3)
		{
			//초기버튼갯수만큼 초기치수준비.
			posUnderBtnTail[0] = new Vector3(-344, 94, 0);
			posUnderBtnTail[1] = new Vector3(-111, 94, 0);
			posUnderBtnTail[2] = new Vector3(120, 94, 0);
			posUnderBtnTail[3] = new Vector3(353, 94, 0);
		}
		else
		{
			//초기버튼갯수만큼 초기치수준비.
			posUnderBtnTail[0] = new Vector3(-370, 94, 0);
			posUnderBtnTail[1] = new Vector3(-120, 94, 0);
			posUnderBtnTail[2] = new Vector3(130, 94, 0);
			posUnderBtnTail[3] = new Vector3(380, 94, 0);
		}
		SetInfo();
	}

    // 구간 버튼 누름
    private void SelectButton(uint defaultCategory)
    {
		// currentCategory is stored even when no button has that slot, and create or join will
		// still send it.
		currentCategory = defaultCategory;


		for (int i = 0; i < channelBtns.Count; ++i)
		{
			if( (channelBtns[i]) != null)
			{
				// Each button is set explicitly, so only the matching button stays checked and the
				// rest are unchecked.
				channelBtns[i].SetChecked( (channelBtns[i].channelSrl == defaultCategory ));
			}
		}

		if (underButtonTail != null)
		{
			int offsetPosIndex = 0;
			//구간이 짝수일경우
			if (channelBtns.Count == 4)
			{
				CommonTools.SetActive(underButtonTail, true);
				offsetPosIndex = 0;
			}
			//구간이 홀수일경우
			else if (channelBtns.Count == 3)
			{
				CommonTools.SetActive(underButtonTail, true);
				offsetPosIndex = 4;
			}
			else {
				CommonTools.SetActive(underButtonTail, false);
			}

			//꼬리표시 위치 바꾸기.
			int posIndex = 0;
			// For four buttons and category 2 the index is 1, giving (-120, 94). For three buttons
			// and category 3 it is 3 - 1 + 4 = 6, giving (240, 94). Other counts hide the tail but
			// still move it with offset 0. Category 0 gives -1, which the range check skips.
			posIndex = (int)currentCategory - 1 + offsetPosIndex;
			if (posUnderBtnTail.Length > posIndex && posIndex >= 0)
			{
				underButtonTail.transform.localPosition = posUnderBtnTail [posIndex];
			}
		}

    }

    public void OnClickCreateRoom()
    {
        GameMain gameMain = GameModule.GameMain;
        if (gameMain != null)
        {
			Size3D kGameType = ZalbeZa<GameDataMan>.Instance.GetRoomID();
			kGameType.Height = currentCategory;
			// As in HandleFindOtherRoom, Height is the chosen category; Depth is cleared only when
			// creating a room.
			kGameType.Depth = 0;
			gameMain.OnClickExitGame(MSG_DEF.RESERVE_CREATE_ROOM, kGameType);

            ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("TABLE버튼", "New Table 버튼");
            ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("TABLE버튼");
        }
    }

    //다른 방 둘러보기
    private void OnClickFindOtherRoom()
    {
        HandleFindOtherRoom();

        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("TABLE버튼", "Others 버튼");
        ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("TABLE버튼");
    }

    private void HandleFindOtherRoom()
    {
        GameMain gameMain = GameModule.GameMain;
        if (gameMain != null)
        {
			Size3D kGameType = ZalbeZa<GameDataMan>.Instance.GetRoomID();
			kGameType.Height = currentCategory;
			gameMain.OnClickExitGame(MSG_DEF.RESERVE_JOIN_OTHERROOM, kGameType);
        }
    }

    /// <summary>
    /// 처음 구간 세팅
    /// </summary>
    public void SetInfo()
    {
		// ---------------------------------------------------------------
		// 방들어갈떈 1차타 버튼에 대한 배경이미지라도 기본적으로 갖고있습니다.
		// 다른구간으로 이동하면 기존에 있던 구간버튼을 삭제바로 해줍니다.
		foreach (var item in categorBtnRoot.GetComponentsInChildren<UIDragPanelContents>()) {
			// DestroyImmediate removes the old buttons at once. With Destroy they would stay in
			// the hierarchy until the end of the frame, and the grid reposition below would still
			// lay them out.
			DestroyImmediate (item.gameObject);
		}

		channelBtns.Clear ();

		// 정렬랩시다.
		GameDefine.Categories.Sort(delegate(Bundle2 a, Bundle2 b){ return a.Slot.CompareTo(b.Slot); });


        // The sort above reorders the shared GameDefine.Categories list in place by Slot, so
        // buttons are created in slot order and other readers of the list see that order too.
        for (int i = 0; i < GameDefine.Categories.Count; ++i)
        {
			Bundle2 category = GameDefine.Categories[i];
            string str = SettingSystem.Instance.Localize("GameCommon.SelectCategoryButtonFormat");
            if (string.IsNullOrEmpty(str) || str == "GameCommon.SelectCategoryButtonFormat")
            {
                str = "Max {0}";
            }
            string limitString = CommonTools.MoneyFormat(category.Sequence2.MaxLimit, CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit, true);
            string categoryName = string.Format(str, limitString);
			// Here any MaxLimit at or above this threshold becomes "NO LIMIT", with no GSSN
			// condition.
			if( category.Sequence2.MaxLimit >= 9999999999999 )
			{
				categoryName = "NO LIMIT";
			}

			GameObject tempObject = NGUITools.AddChild (categorBtnRoot.gameObject, categoryBtnPrefab);
			SelectCategoryChannelBtn channelBtnCom = tempObject.GetComponent<SelectCategoryChannelBtn> ();
			if (channelBtnCom) {
				channelBtnCom.SetChannelInfo (category.Slot, categoryName);

				UIEventTrigger eventTrigger = channelBtnCom.GetComponent<UIEventTrigger> ();
				if (eventTrigger != null) {
					EventDelegate eventDelegate = new EventDelegate ();
					eventDelegate.target = this;
					// The target method is found by this name string at click time, so renaming
					// OnClickCategoryButton breaks the binding without a compile error.
					eventDelegate.methodName = "OnClickCategoryButton";
					EventDelegate.Parameter param1 = new EventDelegate.Parameter ();

					param1.obj = channelBtnCom.GetComponent<SelectCategoryChannelBtn>();
					// The parameter reads the button's channelSrl field when the click happens, so
					// it passes the slot set by SetChannelInfo.
					param1.field = "channelSrl";
					eventDelegate.parameters [0] = param1;

					eventTrigger.onClick.Add (eventDelegate);
				}
				// Only buttons whose prefab carries SelectCategoryChannelBtn are tracked, and the
				// scroll and tail logic below counts only these.
				channelBtns.Add (channelBtnCom);
			}
        }

		//설정 끝난상태로 리포지셔닝 한번 하고,
		uiGrid.Reposition ();

		// 스크롤을 켜고 끌것을 판단합니다.
		UIDraggablePanel draggibalPanel = NGUITools.FindInParents<UIDraggablePanel>(uiGrid.gameObject);
		if (draggibalPanel != null) {
			// With the default limit of 4, five or more buttons enable dragging, and four or fewer
			// leave the panel fixed.
			draggibalPanel.enabled = (noScrollLimit < channelBtns.Count) && true;
		}

		// Grid layout changes may not take effect at once, so the drag-finished callback waits for
		// the next Update.
		updateCentering = true;

		//방입장후 현재구간 스킨 반영
		SelectButton(ZalbeZa<GameDataMan>.Instance.GetRoomCategory());
    }

    /// <summary>
    /// 구간 변경
    /// </summary>
    public void OnClickCategoryButton(int categorySrl)
    {
		SelectButton((uint)categorySrl);

			// SelectButton has just set currentCategory to the clicked slot, so this compares the
			// click with the room the player is in.
			if (currentCategory != ZalbeZa<GameDataMan>.Instance.GetRoomCategory()) {
			HandleFindOtherRoom ();
			//구간 버튼 눌렀을 경우.

			var currentButton = channelBtns.Find (x => x.channelSrl.Equals (categorySrl));
			// The button's GameObject name is its display text, so this detects the "NO LIMIT"
			// button.
			if (currentButton != null && currentButton.name.Equals ("NO LIMIT")) {
				ZalbeZaMono<UserTracking>.Instance.OneGroupEvent ("TABLE버튼", "NO LIMIT 구간 버튼");
			} else {
				ZalbeZaMono<UserTracking>.Instance.OneGroupEvent ("TABLE버튼", "현재 구간 제외한 타 구간 버튼");
			}

		
			ZalbeZaMono<UserTracking>.Instance.EndGroupEvent ("TABLE버튼");
		}
		else {
			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent ("TABLE버튼", "현재 구간 버튼");
		}

    }

	void Update()
	{
		//업데이트가 차지하는 절차는 OnClick리스너보다 느리기때문에.
		if (updateCentering) {
			if (uiGrid != null) {
				var draggibalPanel = NGUITools.FindInParents<UIDraggablePanel>(uiGrid.gameObject);
				if (draggibalPanel != null && draggibalPanel.onDragFinished != null) {
					draggibalPanel.onDragFinished();
				}
			}

			updateCentering = false;
		}
	}
}
