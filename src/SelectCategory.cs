/*
 * Lets the player pick a stake category with inspector-configured checkbox buttons. SetInfo runs
 * at Start. It writes a "Max {0}" style label onto each button whose number matches a
 * GameDefine.Categories slot, checks the button for the current room category and shows its
 * submenu. Create and join actions read the category back from whichever checkbox is checked. They
 * leave the game with the room ID and that category in Height. A category click leaves only when
 * the checked category differs from the current room's category.
 */
using System;
using UnityEngine;
using DrareVo.Common;
using App.Models;

public class SelectCategory : MonoBehaviour
{
    [Serializable]
    public class CategoryButton
    {
        public GameObject button;
        public GameObject submenu;
        public int categoryNum;
    }
	
    public CategoryButton[] categoryButtons;

    private void Start()
    {
        SetInfo();
    }

	/// <summary>
	/// Scans in array order and returns the categoryNum of the first button whose UICheckbox is
	/// checked. It returns 0 when the array is null, nothing is checked, or no button has a
	/// checkbox.
	/// </summary>
	int GetSelectedCategory()
	{
		if (categoryButtons == null)
			return 0;
		
		for (int i=0; i<categoryButtons.Length; ++i)
		{
			if( categoryButtons[i].button != null )
			{
				UICheckbox checkBox = categoryButtons[i].button.GetComponent<UICheckbox>();
				if (checkBox != null)
				{
					if (checkBox.isChecked)
						return categoryButtons[i].categoryNum;
				}
			}
		}
		return 0;
	}

    // 구간 버튼 누름
    private void SelectButton(uint defaultCategory)
    {
        // Checks only the first matching button that has a checkbox and stops there; other buttons
        // are not unchecked here.
        if (categoryButtons == null)
            return;

        // 각 버튼 안의 놈들을 갖고 있지 않은 놈은 스킨 표시를 못하기 때문에 명시.
        for (int i = 0; i < categoryButtons.Length; ++i)
        {
            if (categoryButtons[i].button != null)
            {
                if(categoryButtons[i].categoryNum == defaultCategory)
                {
                    UICheckbox checkBox = categoryButtons[i].button.GetComponent<UICheckbox>();
                    if (checkBox != null)
                    {
                        checkBox.isChecked = true;
                        break;
                    }
                }
            }
        }
    }

    // Category는 Bundle2.Slot이다.
    // 관련 Limit은 SelectCategory에서 SubMenu로 별도 뺐으므로, 구간명 Label만 세팅하여 주면 됨.
    private void SetButtonLabel(int category, string text)
    {
        if (categoryButtons == null)
            return;

        for (int i = 0; i < categoryButtons.Length; ++i)
        {
            if (categoryButtons[i].button != null && categoryButtons[i].categoryNum == category)
            {
                // The true argument includes inactive children, so hidden labels get the text too
                // and show it once they are activated.
                UILabel[] labels = categoryButtons[i].button.GetComponentsInChildren<UILabel>(true);
                if (labels != null)
                {
                    for (int j = 0; j < labels.Length; ++j)
                    {
                        labels[j].text = text;
                    }
                    // GetComponentsInChildren returns an array, not null, so in practice the loop
                    // stops at the first button with a matching category.
                    break;
                }
            }
        }
    }

    public void OnClickCreateRoom()
    {
        GameMain gameMain = GameModule.GameMain;
        if (gameMain != null)
        {
			Size3D kGameType = ZalbeZa<GameDataMan>.Instance.GetRoomID();
			// Height carries the checked category, 0 when nothing is checked. Depth is cleared for
			// room creation, while joining another room keeps the Depth from the current room ID.
			kGameType.Height = (uint)GetSelectedCategory ();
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
			kGameType.Height = (uint)GetSelectedCategory ();
			gameMain.OnClickExitGame(MSG_DEF.RESERVE_JOIN_OTHERROOM, kGameType);
        }
    }

    /// <summary>
    /// 처음 구간 세팅
    /// </summary>
    public void SetInfo()
    {
        for (int i = 0; i < GameDefine.Categories.Count; ++i)
        {
            Bundle2 category = GameDefine.Categories[i];
            string str = SettingSystem.Instance.Localize("GameCommon.SelectCategoryButtonFormat");
            // Localize returning empty or the key itself is treated as a missing translation, and
            // the built-in format is used.
            if (string.IsNullOrEmpty(str) || str == "GameCommon.SelectCategoryButtonFormat")
            {
                str = "Max {0}";
            }
            string limitString = CommonTools.MoneyFormat(category.Sequence2.MaxLimit, CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit, true);
            string categoryName = string.Format(str, limitString);
			// Only this exact MaxLimit value, and only when GetGSSN returns 102, swaps the
			// formatted "Max" text for "NO LIMIT".
			if( category.Sequence2.MaxLimit == 999999999999 )
			{
				if( ZalbeZa<GameDataMan>.Instance.GetGSSN() == 102u )
				{
					categoryName = "NO LIMIT";
				}
			}

			SetButtonLabel(category.Slot, categoryName);
        }

		//방입장후 현재구간 스킨 반영
		uint curKind = ZalbeZa<GameDataMan>.Instance.GetRoomCategory ();

		// Runs after all labels are set, so the checked button and its submenu match the room
		// already joined.
		SelectButton(curKind);
		ShowSubMenu (curKind, true);
    }

    /// <summary>
    /// 구간 변경
    /// </summary>
    public void OnClickCategoryButton()
    {
		// If the checked category matches the room's category, the click is only logged. If it
		// differs, the player leaves to join another room with the new category.
		if (GetSelectedCategory () != (long)ZalbeZa<GameDataMan>.Instance.GetRoomCategory ()) {
			HandleFindOtherRoom ();
			//구간 버튼 눌렀을 경우.

			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent ("TABLE버튼", "현재 구간 제외한 타 구간 버튼");
			ZalbeZaMono<UserTracking>.Instance.EndGroupEvent ("TABLE버튼");
		}
		else {
			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent ("TABLE버튼", "현재 구간 버튼");
		}
    }

    private void ShowSubMenu(uint category, bool show)
    {
        if (categoryButtons == null)
            return;

        // Only buttons with both a submenu and a button assigned count; only the first match is
        // changed, and other submenus are left as they are.
        for (int i = 0; i < categoryButtons.Length; ++i)
        {
            if (categoryButtons[i].submenu != null)
            {
                if (categoryButtons[i].button != null && categoryButtons[i].categoryNum == category)
                {
                    categoryButtons[i].submenu.SetActive(show);
                    break;
                }
            }
        }
    }
}
