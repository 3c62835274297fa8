/*
 * Drives a money input field with three jobs. It keeps the typed amount digits-only and formatted
 * as dollars. It caps the amount at the content limit. It reports each accepted amount to
 * eventReceiver by SendMessage. The money label holds the accepted value, and the alert and
 * tooltip objects follow the field's selection state.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class MoneyInput : MonoBehaviour {

	[SerializeField]
	private UILabel 	money;
	[SerializeField]
	private GameObject 	alert;				// 돈을 체우지 않았을 때 알려주는 알림
	[SerializeField]
	private GameObject 	toolTip;			// 남은 돈 깜빡임 알림
	[SerializeField]
	private GameObject 	eventReceiver;
	[SerializeField]
	private string 		functionName = "UpdateTotalMoney";	// 가격을 변경하기 위한 함수

	public long Money
	{
		get
		{
			if(null == money)
			{
				return 0;
			}
			if(string.Empty == money.text)
			{
				return 0;
			}
			// Non-digit characters are stripped before parsing, so a formatted "$1,250" reads back
			// as 1250; a null label or empty text gives 0.
			return long.Parse(Regex.Replace(money.text, @"\D", string.Empty));
		}
		set
		{
			if(null != money)
			{
				money.text = CommonTools.MoneyFormat(value, MoneyCurrency.Dollar, MoneyType.FullMoney);
			}
		}
	}

	void OnEnable()
	{
		if(null != money)
		{
			money.text = string.Empty;
		}
		// The text was just cleared, so passing false shows the alert and hides the tooltip.
		OnSelect(false);
	}

	void OnSelect(bool isSelected)
	{
		if(null != alert)
		{
			alert.SetActive(!isSelected && string.Empty == money.text);
		}

		if(null != toolTip)	// 선택이 된 경우 활성화
		{
			toolTip.SetActive(isSelected);
		}
	}

	void OnInputChanged(UIInput input)
	{
		long amount = 0;

		// When parsing fails, amount stays 0 and the field is cleared.
		if( false == long.TryParse(Regex.Replace(input.text, @"\D", string.Empty), out amount))
		{	// 변환 실패
			input.text = string.Empty;
		}

		long limitMoney = DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.LimitMoney;
		// A negative limit is raised to 0, so any positive entry is then over the limit.
		limitMoney = System.Math.Max(limitMoney, (long)0);	// 0 보다 작을 수 없다

		if(amount > limitMoney)
		{	// 입력된 금액에 제한
			// An over-limit entry falls back to the amount currently shown on the money label. For
			// example, with a limit of 1000 and 5000 typed, the value shown before stays.
			amount = this.Money;
		}

		if(null != toolTip)
		{
			if(toolTip.activeInHierarchy)
			{
				toolTip.SetActive(false);
			}
		}

		input.text = CommonTools.MoneyFormat(amount, MoneyCurrency.Dollar, MoneyType.FullMoney);

		if(null != eventReceiver)
		{
			eventReceiver.SendMessage(functionName, amount, SendMessageOptions.DontRequireReceiver);
		}
	}
}
