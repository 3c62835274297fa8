using System.Collections;

using UnityEngine;

using DrareVo.Common;


public class GameRefillBuyMoneyButton : GameWnd
{
	/// <summary> 화면 변경을 감지 하기 위한 버퍼들 </summary>
	private int screenWidth;
	private int screenHeight;


	/// <summary> 버튼 오브젝트들(좌측베팅나눈금) </summary>
	[SerializeField]
	private GameObject[] buttons;

	/// <summary> 버튼 배경 오브젝트들(좌측베팅나눈금) </summary>
	[SerializeField]
	private GameObject[] buttonBGs;

	/// <summary> 리필버튼 </summary>
	[SerializeField]
	private GameObject refillButton;

	/// <summary> 충전유도문구 오브젝트(리필 불가능할 때 표시) </summary>
	[SerializeField]
	private GameObject buyMoneyInfo;

	/// <summary> 충전유도문구 오브젝트 </summary>
	[SerializeField]
	private UILabel buyMoneyLabel;
	
	/// <summary> 이벤트를 받을 메세지 리스너 </summary>
	[SerializeField]
	private GameObject eventListener;

	/// <summary> 버튼 중앙 시작 위치의 오프셋(베팅 나눈금 테두리 방해 안되도록 하기 위함) </summary>
	[SerializeField]
	private float centerOffsetX = 133;
	
	/// <summary> 버튼 영역 최대 크기(베팅 테두리 방해 안되도록 하기 위함) </summary>
	[SerializeField]
	private float maxButtonAreaWidth = 431;
	
	/// <summary> 버튼간 간격(버튼 하나의 폭에 이 값이 추가됨) </summary>
	[SerializeField]
	private float buttonOffsetX = -9;
	
	/// <summary> 버튼 하나의 최소크기(베팅 나눈금 테두리 방해 안되도록 하기 위함) </summary>
	[SerializeField]
	private float minButtonWidth = 145;

	/// <summary> BattingQuotaStrip체인지 에드뷰에 붙은 버튼 배경은 크기가 고정이라 기존에  
	///  스크립트에서 계산한 버튼 크기와 버튼 배경 크기가 달랐다.
	/// 이를 위해 이만큼 크기와 위치를 보정해준다. </summary>
	[SerializeField]
	private Vector2 bgRelativeSize = new Vector2(40, 1);
	[SerializeField]
	private Vector2 bgRelativePosition = new Vector2(-36, 0);

	/// <summary> Inspector에서 변수 종류 표시(사실 의미 없음ㅠㅠ 유니티 그리드로 수평으로 배치한다거나 할 수 있게 더 화려하게 만들어져 있는건데 아직 미사용이라서) </summary>
	[SerializeField]
	private string __________________ = "__________________";
	

	/// <summary> 이벤트를 받을 함수 이름(별도의 메세지큐 객체가 없으면 이 오브젝트가 호출함) </summary>
	[SerializeField]
	private string eventMethod = "OnCloseBuyMoney";


	/// <summary>
	/// With an Animation component, opening plays "betbtnopen" and closing goes through the Hide
	/// coroutine. Setting the state it already has does nothing.
	/// </summary>
	public override void SetActive(bool value)
	{
		if (GetComponent<Animation>() != null) {
			bool isChanged = !(this.gameObject.activeSelf == value);
			if (isChanged) {
				if (value) {
					CommonTools.SetActive(this.gameObject, true);
					// 오픈 애니메이션이 끝났을 때 리필 여부에 따른 버튼 쇼/헤이드가 이루어지므로 이를 고려하여 오픈 애니메이션 실행
					GetComponent<Animation>().Play("betbtnopen");
				}
				else {
					StartCoroutine(Hide());
				}
			}
		}
		else {
			base.SetActive(value);
		}
	}

	/// <summary>
	/// 버튼 리스트가 닫혀 사라질 때 코루틴임을 보장해주는 함수(현재 닫기버튼 애니메이션이 없는 경우 닫혀 사라지진 않음)
	/// </summary>
	private IEnumerator Hide()
	{
		float duration = 0;
		if (GetComponent<Animation>() != null) {
			// Deactivation waits for the clip's length. A zero length deactivates immediately.
			bool r = GetComponent<Animation>().Play("betbtnclose");
			duration = GetComponent<Animation>().clip.length;
		}
		if (duration > 0) {
			yield return new WaitForSeconds(duration);
		}
		CommonTools.SetActive(gameObject, false);
	}


	/// <summary> 초기화 요함 </summary>
	private void OnEnable()
	{
		// The refill button starts hidden on every enable until SetEnableRefillButton decides.
		CommonTools.SetActive(this.refillButton, false);
	}

	protected override void Update()
	{
		// Lays out again whenever the resolution changes. The cached size starts at 0, so the
		// first Update always triggers a layout.
		if (screenWidth != Screen.width || screenHeight != Screen.height) {
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			
			Invalidate();
		}

		base.Update();
	}

	/// <summary>
	/// 리필여부 activeView 변경
	/// </summary>
	public void SetEnableRefillButton(bool enable)
	{
		CommonTools.SetActive(refillButton, enable);
		// Exactly one of the refill button or the buy-money prompt is shown.
		CommonTools.SetActive(buyMoneyInfo, !enable);
	}

	/// <summary>
	/// 버튼 선택
	/// 즉, 리필하기 버튼 누름
	/// </summary>
	private void OnClickRefill()
	{
	}

	/// <summary>
	/// 버튼 선택
	/// 즉, 머니충전하기 버튼 누름
	/// </summary>
	private void OnClickBuyMoney()
	{
	}

	/// <summary>
	/// 이벤트 전달
	/// </summary>
	private void OnCloseBuyMoney(object param)
	{
		if (eventListener != null)
		{
			// The message is sent without an argument, so the param passed in is not forwarded.
			eventListener.SendMessage(eventMethod);
		}
	}

	private void SetButtonSizeAndPosition(int index, float x, float buttonWidth)
	{
		if (buttons == null) {
			return;
		}

		if (buttons[index] != null) {
			buttons[index].transform.localPosition = new  Vector3(x, 0, 0);
			UISprite sprite = buttons[index].GetComponentInChildren<UISprite>();
			if(sprite != null) {
				sprite.cachedTransform.localScale = new Vector3(buttonWidth , sprite.cachedTransform.localScale.y, sprite.cachedTransform.localScale.z);
			}
			if (buttonBGs != null) {
				if (buttonBGs[index] != null) {
					Vector3 v = buttonBGs[index].transform.localScale;
					// The background is widened by bgRelativeSize.x beyond the button's width.
					buttonBGs[index].transform.localScale = new Vector3(buttonWidth + bgRelativeSize.x , v.y, v.z);
					Vector3 p = buttonBGs[index].transform.localPosition;
					// The background is anchored at the button's left edge plus an offset. For
					// example, x = 100 and width = 200 gives 100 - 100 - 36 = -36.
					buttonBGs[index].transform.localPosition = new Vector3(x - (buttonWidth / 2) + bgRelativePosition.x, p.y, p.z);
				}
			}
		}
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

		if (buyMoneyLabel != null) {
			buyMoneyLabel.text = CommonTools.MoneyFormat(GameDataMan.Instance.Rule_TableMin(), MoneyCurrency.Dollar, MoneyType.OneUnit);
		}

		if (buttons != null && buttons.Length <= 0) {
			return;
		}

		// 아래의 코드는 버튼의 위치와 크기를 조절한다.
		// 실제 디바이스에 적용된 해상도에서 이 로직이 잘 적용되지 않을 경우 MaxButtonAreaWidth, MinButtonWidth값을 조절해보자.
		float w = Screen.width * UIRoot.GetPixelSizeAdjustment(this.gameObject);
		// The area available is half the UI width minus centerOffsetX, capped at
		// maxButtonAreaWidth.
		float maxAv = w / 2 - centerOffsetX;
		if (maxAv > maxButtonAreaWidth) {
			maxAv = maxButtonAreaWidth;
		}
		// Gaps are subtracted before dividing, and a negative offset makes buttons overlap. For
		// example, area 431 with 3 buttons and offset -9 gives (431 + 18) / 3 ≈ 149.7, above the
		// 145 minimum.
		float buttonWidth = (maxAv - ((buttons.Length - 1) * buttonOffsetX)) / buttons.Length; // (maxAv / buttons.Length) + 적당히 보정
		if (buttonWidth < minButtonWidth) {
			buttonWidth = minButtonWidth;
		}
		// The first center sits half a width from the origin, and each next one steps by width
		// plus offset. For example: 74.8, 215.5, 356.2.
		float hw = buttonWidth / 2;
		for (int i = 0; i < buttons.Length; ++i) {
			SetButtonSizeAndPosition(i, hw, buttonWidth);
			hw += buttonWidth + buttonOffsetX;
		}
	}	
}
