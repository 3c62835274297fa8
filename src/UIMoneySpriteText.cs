using UnityEngine;

/// <summary>
/// Sprite text that shows money: setting Money counts from the shown amount to the value in
/// UpdateCount frames, as UIMoneyText counts; BaseMoney shows a value at once.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Money Sprite Text")]
public class UIMoneySpriteText : UISpriteText
{
	[SerializeField]
	private MoneyCurrency moneyCurrency = MoneyCurrency.None;
	[SerializeField]
	private MoneyType moneyType = MoneyType.FullMoney;
	[SerializeField]
	private int updateCount = 30;

	long shownMoney;
	long money;
	long step;
	bool isPlaying;

	public MoneyCurrency MoneyCurrency
	{
		get { return moneyCurrency; }
	}

	public MoneyType MoneyType
	{
		get { return moneyType; }
	}

	/// <summary>Frames the next count takes; set it before Money.</summary>
	public int UpdateCount
	{
		get { return updateCount; }
		set { updateCount = value; }
	}

	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	public long Money
	{
		get { return money; }
		set
		{
			money = value;
			step = UIMoneyText.Step(shownMoney, money, updateCount);
			isPlaying = (money != shownMoney);
			ShowMoney();
		}
	}

	public long BaseMoney
	{
		get { return shownMoney; }
		set
		{
			money = shownMoney = value;
			isPlaying = false;
			ShowMoney();
		}
	}

	protected override void Update()
	{
		base.Update();

		if (!isPlaying) return;

		isPlaying = UIMoneyText.Advance(ref shownMoney, money, step);
		ShowMoney();
	}

	/// <summary>Ends the count; with complete the final amount is shown, else the count stays where it is.</summary>
	public void StopPlaying(bool complete)
	{
		if (complete) shownMoney = money;
		else money = shownMoney;
		isPlaying = false;
		ShowMoney();
	}

	public override void Reset()
	{
		money = shownMoney = 0;
		isPlaying = false;
		base.Reset();
	}

	void ShowMoney()
	{
		Text = CommonTools.MoneyFormat(shownMoney, moneyCurrency, moneyType);
	}
}
