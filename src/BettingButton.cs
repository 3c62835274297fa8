/*
 * Drives the row of betting buttons. SetBettingMask turns a bit mask of allowed actions into
 * enabled buttons, and each click handler sends its action's bit over GameNetwork only if that bit
 * is still allowed. Before sending, a click clears every button and the stored mask, so a second
 * click does nothing until the next SetBettingMask. OnUpdateUI lays the buttons out from the
 * screen width. Invalidate is called at start and again whenever the screen size changes.
 */
using UnityEngine;
using App.Models;

[ExecuteInEditMode]
public class BettingButton : GameWnd 
{
	/// <summary>
	/// Last screen size seen by Update; both start at 0, so the first Update also calls Invalidate.
	/// </summary>
	int screenWidth;
	int screenHeight;
	
	/// <summary>
	/// 0.BblingButton,1.CheckButton,2.CallButton,3.DieButton,4.QuarterButton,5.HalfButton,6.FullButton
	/// </summary>
	[SerializeField] GameObject[] buttons;

	/// <summary>
	/// Mask of allowed actions that the click handlers test; BettingDisableAll sets it to 0.
	/// </summary>
	_BettingMASK bettingMask = _BettingMASK.BET_Die;

	void Awake()
	{
	}
	
	void Start () 
	{
		Invalidate();
	}

	protected override void Update()
	{
		if(screenWidth != Screen.width || screenHeight != Screen.height)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			Invalidate();
		}
		
		base.Update();
	}
	
	GameObject GetButton(BettingDefine.BettingKind kind)
	{
		// Kinds whose index is past the end of the serialized array give null, and every caller
		// then returns without doing anything.
		if((int)kind < buttons.Length)
			return buttons[(int)kind];
		return null;
	}
	
	void SetButtonSizeAndPosition(BettingDefine.BettingKind kind, float x, float buttonWidth)
	{
		if(GetButton(kind) == null) return;

		// The button is activated for a moment because GetComponentInChildren without
		// includeInactive skips inactive objects; its earlier inactive state is restored
		// afterwards.
		bool baseState = GetButton(kind).activeSelf;
		GetButton(kind).SetActive(true);
		GetButton(kind).transform.localPosition = new Vector3(x, 0f, 0f);

		UISprite sprite = GetButton(kind).GetComponentInChildren<UISprite>();
		if(sprite != null)
		{
			// Only the X scale is changed, so the sprite's height and depth stay as authored.
			sprite.cachedTransform.localScale = new Vector3(buttonWidth, sprite.cachedTransform.localScale.y, sprite.cachedTransform.localScale.z);
		}
		
		if(baseState == false)
			GetButton(kind).SetActive(false);
	}
	
	void ShowButton(BettingDefine.BettingKind kind, bool isShow)
	{
		if(GetButton(kind) == null) return;
		GetButton(kind).SetActive(isShow);
	}

	void EnableButton(BettingDefine.BettingKind kind, bool isEnable)
	{
		if(GetButton(kind) == null) return;

		UIImageButtonColor button = GetButton(kind).GetComponent<UIImageButtonColor>();
		if(button != null)
		{
			button.Enable(isEnable);
		}
	}

	public void BettingDisableAll()
	{
		for(BettingDefine.BettingKind i = BettingDefine.BettingKind.Die; i < BettingDefine.BettingKind.Max; ++i)
		{
			EnableButton(i, false);	
		}
		ShowButton(BettingDefine.BettingKind.Check, false);
		// Check and Call share one slot, so Call is the default and SetBettingMask swaps in Check
		// when that bit is set.
		ShowButton(BettingDefine.BettingKind.Call, true);

		bettingMask = 0;
	}
	
	public void SetBettingMask(int _bettingMask)
	{
		// Every call starts from the cleared state, so bits missing from the new mask never leave
		// a button enabled from an earlier mask.
		BettingDisableAll();
		bettingMask = (_BettingMASK)_bettingMask;
		
		if((int) _BettingMASK.BET_Die == ((int)_BettingMASK.BET_Die & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.Die, true);
		}
        if ((int)_BettingMASK.BET_Call == ((int)_BettingMASK.BET_Call & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.Call, true);
		}
		// For example, a mask of BET_Die | BET_Check enables Die, shows and enables Check, and
		// hides Call.
		if((int) _BettingMASK.BET_Check == ((int)_BettingMASK.BET_Check & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.Check, true);
			ShowButton(BettingDefine.BettingKind.Check, true);
			ShowButton(BettingDefine.BettingKind.Call, false);
		}
		if((int) _BettingMASK.BET_BBing == ((int)_BettingMASK.BET_BBing & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.BBing, true);
		}
		if((int) _BettingMASK.BET_Quarter == ((int)_BettingMASK.BET_Quarter & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.Quarter, true);
		}
		if((int) _BettingMASK.BET_Half == ((int)_BettingMASK.BET_Half & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.Half, true);
		}
		if((int) _BettingMASK.BET_Full == ((int)_BettingMASK.BET_Full & (int)bettingMask))
		{
			EnableButton(BettingDefine.BettingKind.Full, true);
		}
	}
	
	public void OnClickDie()
	{
		if((int) _BettingMASK.BET_Die == ((int)_BettingMASK.BET_Die & (int)bettingMask))
		{
			// Clearing first means that clicking again before the next mask arrives fails the bit
			// test and sends nothing.
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_Die);
		}
	}
	
	public void OnClickCheck()
	{
		if((int) _BettingMASK.BET_Check == ((int)_BettingMASK.BET_Check & (int)bettingMask))
		{
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_Check);
		}
	}
	
	public void OnClickCall()
	{
        if ((int)_BettingMASK.BET_Call == ((int)_BettingMASK.BET_Call & (int)bettingMask))
		{
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_Call);
		}
	}
	
	public void OnClickBBing()
	{
		if((int) _BettingMASK.BET_BBing == ((int)_BettingMASK.BET_BBing & (int)bettingMask))
		{
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_BBing);
		}
	}

	public void OnClickQuarter()
	{
		if((int) _BettingMASK.BET_Quarter == ((int)_BettingMASK.BET_Quarter & (int)bettingMask))
		{
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_Quarter);
		}
	}
	
	public void OnClickHalf()
	{
		if((int) _BettingMASK.BET_Half == ((int)_BettingMASK.BET_Half & (int)bettingMask))
		{
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_Half);
		}
	}

	public void OnClickFull()
	{
		if((int) _BettingMASK.BET_Full == ((int)_BettingMASK.BET_Full & (int)bettingMask))
		{
			BettingDisableAll();
			GameNetwork.Send(GroupId.SEND_TX_ACTION, 2, (int)_BettingMASK.BET_Full);
		}
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		
		// Width in UI units, so the layout follows UIRoot scaling and not raw pixels.
		float screenWidth = Screen.width * UIRoot.GetPixelSizeAdjustment(gameObject);
		
		// For an adjusted width of 1280: 640 - 129 = 511, capped at 440, so width = (440 + 18) / 3
		// ≈ 152.7. For 600: 171 gives 63, raised to the minimum of 90.
		float bblingX = screenWidth / 2f - 129f;
		if(bblingX > 440f) bblingX = 440f;
		
		float width = (bblingX - -18f) / 3f;
		if(width < 90f) width = 90f;
		
		float currentX = 0f;
		
#region Center buttons
		currentX = -width / 2;
		SetButtonSizeAndPosition(BettingDefine.BettingKind.BBing, currentX, width);
		// Each step is width - 9, so neighbours overlap by 9 units. With width 152.7, BBing sits
		// at -76.3, Check and Call at -220 and Die at -363.7.
		currentX -= width + -9;
		SetButtonSizeAndPosition(BettingDefine.BettingKind.Check, currentX, width);
		SetButtonSizeAndPosition(BettingDefine.BettingKind.Call, currentX, width);
		currentX -= width + -9;
		SetButtonSizeAndPosition(BettingDefine.BettingKind.Die, currentX, width);
#endregion
		
#region Right buttons
		// Mirrors the centre group: Quarter, Half and Full at +76.3, +220 and +363.7 for the same
		// width.
		currentX = width / 2;
		SetButtonSizeAndPosition(BettingDefine.BettingKind.Quarter, currentX, width);
		currentX += width + -9;
		SetButtonSizeAndPosition(BettingDefine.BettingKind.Half, currentX, width);
		currentX += width + -9;
		SetButtonSizeAndPosition(BettingDefine.BettingKind.Full, currentX, width);
#endregion
	}
}
