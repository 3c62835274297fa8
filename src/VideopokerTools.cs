using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers of the video poker table: chip money on the player's side, card and chip sprite names,
/// and the chip list of the room.
/// </summary>
public static class VideopokerTools
{
	/// <summary>Card 0..51, 52 the joker, 53 the back: "cards_00".."cards_53".</summary>
	public static string CardSpriteName(int index)
	{
		return VideopokerDefine.CARD_SPRITENAME + index.ToString("00");
	}

	/// <summary>The chip moneys of the room's category, smallest first (the betting chips and the keno stakes).</summary>
	public static long[] ChipMoneys()
	{
		int roomCategory = (int)GameDataMan.Instance.GetRoomCategory();
		for (int i = 0; i < GameDefine.Categories.Count; i++)
		{
			if (GameDefine.Categories[i] != null && GameDefine.Categories[i].category == roomCategory)
			{
				List<long> chips = GameDefine.Categories[i].winnerData.Samples;
				if (chips != null)
					return chips.ToArray();
			}
		}
		return new long[0];
	}

	/// <summary>The sprite index of a thrown chip: its place in the room's chip list.</summary>
	public static int ChipSpriteIndex(GameObject chip)
	{
		long chipMoney = PokerChipsCommon.ChipMoneyToLong(chip.GetComponentInChildren<PokerChip>().chipMoney);
		int index = System.Array.IndexOf(ChipMoneys(), chipMoney);
		return Mathf.Clamp(index, 0, VideopokerDefine.CHIP_SPRITEINDEX - 1);
	}

	/// <summary>The big chip sprite laid in the pot: "bigchip_" and the index.</summary>
	public static string ChipSpriteName(int index)
	{
		return VideopokerDefine.CHIP_SPRITENAME + index;
	}

	/// <summary>Adds the money (negative: takes it) to the player's chips; the chip display and the usable chips follow.</summary>
	public static void UpdateGameMoney(long money)
	{
		CasinoTools.GameMoney = CasinoTools.GameMoney + money;

		Videopoker game = Videopoker.Instance;
		if (game.MG != null && game.MG.bettingScript != null)
			game.MG.bettingScript.OnChangeMoney(CasinoTools.GameMoney);
	}

	/// <summary>Adds a round's winnings to the chips and to the shown betting result.</summary>
	public static void UpdateGameMoneyWithDelta(long money)
	{
		UpdateGameMoney(money);

		Videopoker game = Videopoker.Instance;
		if (game.MY != null)
			game.MY.ResultBettingMoney(money);
	}

	/// <summary>Shows the "+money" effect over the chip display (after a refill).</summary>
	public static void PlusMoneyEffect(long money)
	{
		GameObject effect = Videopoker.Instance.plusMoneyEffect;
		if (effect == null)
			return;

		UILabel label = effect.GetComponentInChildren<UILabel>(true);
		if (label != null)
			label.text = "+" + CommonTools.MoneyFormat(money, CasinoDefine.MONEY_CURRENCY, MoneyType.FullMoney, true, false);

		CommonTools.SetActive(effect, true);
		Animation animation = effect.GetComponent<Animation>();
		if (animation != null)
		{
			animation.Stop();
			animation.Play();
		}
	}
}
