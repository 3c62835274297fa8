/*
 * Static helpers for Timing records, adding, zeroing and summing their five fields, and for
 * baccarat card values.
 */
using App.Models;
using UnityEngine;

public static class BaccaratTools
{
	public static void BettingAdd(Timing a, Timing b, ref Timing sum)
	{
		// If any argument is null, sum is left unchanged.
		if (a == null || b == null || sum == null)
		{
			return;
		}
		sum.Start = a.Start + b.Start;
		sum.Duration = a.Duration + b.Duration;
		sum.End = a.End + b.End;
		sum.Delay = a.Delay + b.Delay;
		sum.Interval = a.Interval + b.Interval;
	}

	public static void BettingReset(ref Timing betting)
	{
		betting.Start = 0L;
		betting.Duration = 0L;
		betting.End = 0L;
		betting.Delay = 0L;
		betting.Interval = 0L;
	}

	public static long BettingSum(Timing betting)
	{
		return betting.Start + betting.Duration + betting.End + betting.Delay + betting.Interval;
	}

	public static void DebugBetting(ref Timing betting)
	{
		if (betting == null)
		{
			return;
		}
	}

	public static int CardValue(int card)
	{
		if (card >= 0 && card <= 51)
		{
			// The card number modulo 13 selects the rank. Remainders 0 to 7 give 2 to 9, 12 gives
			// 1, and 8 to 11 give 0. For example, card 20 leaves 7 and scores 9, and card 25
			// leaves 12 and scores 1.
			card %= 13;
			if (card < 8)
			{
				return card + 2;
			}
			return (card == 12) ? 1 : 0;
		}
		else
		{
			// Numbers outside 0 to 51 score 0.
			return 0;
		}
	}
}
