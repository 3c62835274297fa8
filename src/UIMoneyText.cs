using UnityEngine;

/// <summary>
/// A money label that counts up (or down) to the money set, over updateCount frames;
/// MoneyReset shows a value at once. The label shows the amount through CommonTools.MoneyFormat.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Money Text")]
public class UIMoneyText : MonoBehaviour
{
	[SerializeField]
	private UILabel label;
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

	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	/// <summary>Counts from the shown amount to the value.</summary>
	public long Money
	{
		get { return money; }
		set
		{
			money = value;
			step = Step(shownMoney, money, updateCount);
			isPlaying = (money != shownMoney);
			UpdateLabel();
		}
	}

	/// <summary>Shows the value at once, with no count.</summary>
	public long MoneyReset
	{
		set
		{
			money = shownMoney = value;
			isPlaying = false;
			UpdateLabel();
		}
	}

	void Awake()
	{
		if (label == null) label = GetComponent<UILabel>();
	}

	void Update()
	{
		if (!isPlaying) return;

		isPlaying = Advance(ref shownMoney, money, step);
		UpdateLabel();
	}

	/// <summary>A frame's step of a count over count frames: at least one unit, so a small gap still ends.</summary>
	public static long Step(long shown, long money, int count)
	{
		long step = (money - shown) / Mathf.Max(1, count);
		return step != 0 ? step : money > shown ? 1 : -1;
	}

	/// <summary>
	/// Moves shown one step towards money; false once it is there. The last step is clamped, since
	/// the gap is seldom a multiple of the step.
	/// </summary>
	public static bool Advance(ref long shown, long money, long step)
	{
		shown += step;
		if ((step > 0 && shown < money) || (step < 0 && shown > money)) return true;
		shown = money;
		return false;
	}

	/// <summary>Stops the count and clears the label.</summary>
	public void Reset()
	{
		money = shownMoney = 0;
		isPlaying = false;
		if (label != null) label.text = string.Empty;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = CommonTools.MoneyFormat(shownMoney, moneyCurrency, moneyType);
	}
}
