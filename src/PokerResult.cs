/*
 * Shows a round-result panel with a signed money amount and animations. SetMoney writes the same
 * colored text to the label and its shadow. Show turns every part on and restarts both animations.
 * Hide clears the stored hand rank (jokbo) back to -1 so subclasses show none.
 */
using UnityEngine;
using System;

public class PokerResult : MonoBehaviour
{
	#region Field
	[SerializeField] Animation		resultAni;
	[SerializeField] UISprite		bg;
	[SerializeField] GameObject		moneyContainer;
	[SerializeField] UILabel		moneyLabel;
	[SerializeField] UILabel		moneyLabelShadow;
	[SerializeField] GameObject		effect;

	[SerializeField] Animation		titleAni;
	[SerializeField] Color32		moneyUnitColor	= new Color32(0x76, 0x67, 0x2D, 0xff);

	/// <summary>
	/// -1 means no hand; PokerResultHigh compares this against sprite indexes.
	/// </summary>
	protected int jokbo = -1;
	#endregion

	#region Methods
	public void SetJokbo(int jokbo)
	{
		this.jokbo = jokbo;
	}

	public void SetMoney(long resultMoney)
	{
		string	text = CommonTools.MoneyFormat(resultMoney, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);

		// Zero and gains get an explicit "+"; losses keep whatever sign MoneyFormat produces.
		if (resultMoney >= 0)
			text = "+" + text;

		//! 글씨 색 바꾸기
		for (int i = 0; i < 6; i++)
		{
			// Each of the six localized unit words, Digit0 to Digit5, is wrapped in an NGUI color
			// tag so that units show in moneyUnitColor while the digits keep the label color.
			string	localStr		= SettingSystem.Instance.Localize("Common.Money.Digit" + i.ToString());
			string	changeColorStr	= string.Format("[{0}]{1}[-]", CommonTools.Color32ToHex(moneyUnitColor), localStr);
			text = text.Replace(localStr, changeColorStr);
		}

		moneyLabel.text			= text;
		moneyLabelShadow.text	= text;
	}

	public virtual void Show()
	{
		CommonTools.SetActive(gameObject,		true);
		CommonTools.SetActive(bg,				true);
		CommonTools.SetActive(moneyContainer,	true);
		CommonTools.SetActive(moneyLabel,		true);
		CommonTools.SetActive(moneyLabelShadow,	true);
		CommonTools.SetActive(effect,			true);
		if (resultAni != null)
		{
			resultAni.Stop();
			resultAni.Play();
		}

		CommonTools.SetActive(titleAni, true);
		if (titleAni != null)
		{
			titleAni.Stop();
			titleAni.Play();
		}
	}

	public void ShowExceptTitle()
	{
		Show();
		// The title animation is still started by Show, and is then hidden straight away.
		CommonTools.SetActive(titleAni, false);
	}

	public virtual void Hide()
	{
		jokbo = -1;

		CommonTools.SetActive(gameObject, false);
		CommonTools.SetActive(titleAni, false);
	}
	#endregion
}
