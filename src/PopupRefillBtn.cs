/*
 * Free-chip refill button. OnEnable subscribes to ContentsInfo's refill events and applies the
 * current state right away. The button is usable only when the player's money is below
 * RefillPokerMoney, RefillCount is positive, and GameModule allows outside money changes. The
 * disabled look comes from alpha values taken from the two serialized colours. A click sends a
 * refill request carrying the game session number when in a game, or 0 otherwise.
 */
using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;
using MyInfo = DataPool.MyInfo;

public class PopupRefillBtn : MonoBehaviour
{
	[SerializeField]
	UISprite bigCoin;
	[SerializeField]
	UISprite smallCoin;
	[SerializeField]
	UISprite stroke;

	[SerializeField]
	UILabel title;

	[SerializeField]
	UILabel counting;

	[SerializeField]
	UILabel chip;

	/// <summary>
	/// Found in Awake from the same GameObject. If it is missing, OnCanRefill does nothing and
	/// OnClick skips its disabled-state check.
	/// </summary>
	UIButton button;

    [SerializeField] private Color disableSpriteClr = Color.white;
    [SerializeField] private Color disableLabelClr = Color.white;

	void Awake()
	{	
		if (button == null)
		{
			button = GetComponent<UIButton>();
		}
	}
    void Update()
    {
    }

	void OnEnable()
	{
		ContentsInfo.Instance.OnCanRefill += OnCanRefill;
		ContentsInfo.Instance.OnRefillCount += OnRefillCount;
		// Applies the current state without waiting for ContentsInfo to raise its events, so the
		// button is correct as soon as it appears.
		OnCanRefill(MyInfo.Instance.PokerMoney < CommonDefine.RefillPokerMoney && ContentsInfo.Instance.RefillCount > 0 && GameModule.Instance.IsEnableChangeMyMoneyByOutside() ? true : false);
		OnRefillCount(ContentsInfo.Instance.RefillCount);
	}

	void OnDisable()
	{
		if (ContentsInfo.IsActive)
		{
			ContentsInfo.Instance.OnCanRefill -= OnCanRefill;
			ContentsInfo.Instance.OnRefillCount -= OnRefillCount;
		}
	}

	void OnCanRefill(bool canRefill)
	{
		if (button != null)
		{
			button.isEnabled = canRefill;
            UpdateColor(canRefill);
		}
	}

    private void UpdateColor(bool enable)
    {
        // Only the alpha of each disable colour is used, and its RGB is ignored. Example: a
        // disableSpriteClr alpha of 0.4 fades all three sprites to 0.4, and enabling resets them
        // to 1.
        float spriteAlpha = enable ? 1f : disableSpriteClr.a;
        float labelAlpha = enable ? 1f : disableLabelClr.a;
		
        bigCoin.alpha = spriteAlpha;
        smallCoin.alpha = spriteAlpha;
        stroke.alpha = spriteAlpha;

        title.alpha = labelAlpha;
		counting.alpha = labelAlpha;
		chip.alpha = labelAlpha;
    }

	void OnRefillCount(int refillCount)
	{
		counting.text = string.Format(SettingSystem.Instance.Localize("Popup.Shop.FreeChips.Count"), refillCount);
	}

	void OnClick()
	{
		if (button != null)
		{
			if (button.isEnabled == false) 
			{
				// Taps on a disabled button are tracked only in the lobby and then ignored.
				if (Sequence.Instance.State == Sequence.ClientState.LobbyIn)
				{
					UserTracking.Instance.OneGroupEvent("상점 팝업(로비)", "FREE Chips 클릭 - 비 활성화상태");
				}
					
				return;
			}
		}

        // The button is greyed and locked before the request so a second tap cannot send another
        // refill. It recovers only when ContentsInfo raises OnCanRefill again.
        UpdateColor(false);
		CommonTools.SetButtonEnable(button, false);

		// Stays 0 outside a game. Inside a game it takes the value of GetGSSN.
		int SSN = 0;
		if (Sequence.Instance.State == Sequence.ClientState.GameIn)
		{			
			SSN = (int)GameDataMan.Instance.GetGSSN();
		}

		// 마지막에 5칩 (초대 칩으로 표시 해야함)
		if (ContentsInfo.Instance.RefillCount == 1)
		{
			PopupTools.CreateInviteFriendsPopup(PopupTools.GetNextLayer(transform.localPosition));
		}
		SequenceContents.Instance.DoRefill( SSN );
		UserTracking.Instance.OneGroupEvent("상점 팝업(로비)", "FREE Chips 클릭 - 활성화상태");
	}
}
