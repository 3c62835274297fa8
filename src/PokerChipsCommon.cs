/*
 * Converts chip denominations between an enum and their money amounts, and picks chips for an
 * amount. BuildChipStackInfo repeatedly takes the largest allowed chip that is not above the
 * remaining amount. It stops when the remainder drops below the smallest allowed chip or when the
 * count cap is reached, so the chips chosen can total less than requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PokerChipsCommon : MonoBehaviour
{
    /// <summary>
    /// The enum's numeric values are not money amounts; the amounts live only in ChipMoneyToLong
    /// and LongToChipMoney.
    /// </summary>
    public enum CHIPMONEY
    {
        Chip_NONE = 0,
        Chip_1 = 256,   // 1 chip
        Chip_10 = 257,  // 10 chip
        Chip_50 = 1281, // 50 chip
        Chip_100 = 258,
        Chip_1K = 259,
        Chip_5K = 1283,
        Chip_10K = 260,
        Chip_50K = 1284,
        Chip_100K = 261,
        Chip_500K = 1285,
        Chip_1M = 262,
        Chip_5M = 1286,
        Chip_10M = 263,
        Chip_50M = 1287,
        Chip_100M = 264,
        Chip_500M = 1288,
        Chip_1B = 265,
        Chip_10B = 272,//0x110
        /// <summary>
        /// Converts to the amount 0 in both directions.
        /// </summary>
        Chip_ALLIN = 36864,
    }
    
    /// <summary>
    /// 칩 머니 변환
    /// ChipMoneyToLong
    /// </summary>
    public static long ChipMoneyToLong(CHIPMONEY money)
    {
        long result = 0;
        // Values with no case, such as Chip_NONE, leave the result at 0.
        switch (money)
        {
            case CHIPMONEY.Chip_1: result = 1; break;
            case CHIPMONEY.Chip_10: result = 10; break;
            case CHIPMONEY.Chip_50: result = 50; break;
            case CHIPMONEY.Chip_100: result = 100; break;
            case CHIPMONEY.Chip_1K: result = 1000; break;
            case CHIPMONEY.Chip_5K: result = 5000; break;
            case CHIPMONEY.Chip_10K: result = 10000; break;
            case CHIPMONEY.Chip_50K: result = 50000; break;
            case CHIPMONEY.Chip_100K: result = 100000; break;
            case CHIPMONEY.Chip_500K: result = 500000; break;
            case CHIPMONEY.Chip_1M: result = 1000000; break;
            case CHIPMONEY.Chip_5M: result = 5000000; break;
            case CHIPMONEY.Chip_10M: result = 10000000; break;
            case CHIPMONEY.Chip_50M: result = 50000000; break;
            case CHIPMONEY.Chip_100M: result = 100000000; break;
            case CHIPMONEY.Chip_500M: result = 500000000; break;
            case CHIPMONEY.Chip_1B: result = 1000000000; break;
            // This amount is beyond the int range, which is why amounts are long.
            case CHIPMONEY.Chip_10B: result = 10000000000; break;
            case CHIPMONEY.Chip_ALLIN: result = 0; break;
        }
        return result;
    }
    
    /// <summary>
    /// 인트 ->칩 머니형식
    /// LongToChipMoney
    /// </summary>
    public static CHIPMONEY LongToChipMoney(long money)
    {
        // Any amount without a case stays Chip_NONE.
        CHIPMONEY result = CHIPMONEY.Chip_NONE;
        switch (money)
        {
            case 1: result = CHIPMONEY.Chip_1; break;
            case 10: result = CHIPMONEY.Chip_10; break;
            case 50: result = CHIPMONEY.Chip_50; break;
            case 100: result = CHIPMONEY.Chip_100; break;
            case 1000: result = CHIPMONEY.Chip_1K; break;
            case 5000: result = CHIPMONEY.Chip_5K; break;
            case 10000: result = CHIPMONEY.Chip_10K; break;
            case 50000: result = CHIPMONEY.Chip_50K; break;
            case 100000: result = CHIPMONEY.Chip_100K; break;
            case 500000: result = CHIPMONEY.Chip_500K; break;
            case 1000000: result = CHIPMONEY.Chip_1M; break;
            case 5000000: result = CHIPMONEY.Chip_5M; break;
            case 10000000: result = CHIPMONEY.Chip_10M; break;
            case 50000000: result = CHIPMONEY.Chip_50M; break;
            case 100000000: result = CHIPMONEY.Chip_100M; break;
            case 500000000: result = CHIPMONEY.Chip_500M; break;
            case 1000000000: result = CHIPMONEY.Chip_1B; break;
            case 10000000000: result = CHIPMONEY.Chip_10B; break;
            // An amount of 0 maps to Chip_ALLIN, not to Chip_NONE.
            case 0: result = CHIPMONEY.Chip_ALLIN; break;
        }
        return result;
    }
    
    /// <summary>
    /// 가용 칩들에서 요청 금액에 매치되는 칩들을 개수에 맞게 선택.
    /// 총합이 요청 금액에는 못미칠 수 있음.
    /// chips : 가용 칩 리스트
    /// money : 요청 금액
    /// maxCount : 최대 개수
    /// </summary>
    public static List<CHIPMONEY> BuildChipStackInfo(List<CHIPMONEY> chips, long money, int maxCount)
    {
        List<CHIPMONEY> result = new List<CHIPMONEY>();
        long minChipMoney = GetMinChipMoney(chips);
        int cnt = 0;
        // Example with allowed chips 1 and 100, money 2000 and maxCount 15: the loop stops at
        // fifteen 100s, so 1500 is shown and 500 is dropped.
        while (money >= minChipMoney && cnt < maxCount)
        {
            CHIPMONEY chip = FindProperChipMoney(chips, money);
            result.Add(chip);
            // Subtracting the chosen chip's value moves the next pick down to a smaller or equal
            // chip.
            money -= ChipMoneyToLong(chip);
            ++cnt;
        }
        return result;
    }
    
    /// <summary>
    /// 목록에 있는 칩들 중 가장 작은 금액 리턴
    /// </summary>
    public static long GetMinChipMoney(List<CHIPMONEY> chips)
    {
        // A null list gives 0.
        if (chips == null)
            return 0;

        long result = 0;
        for (int i = 0; i < chips.Count; ++i)
        {
            // A result of 0 counts as not yet set, so the first entry seeds it. Example: for 10, 1
            // and 100, the result goes 10, then 1, then 1.
            result = result <= 0 ? ChipMoneyToLong(chips[i]) : Math.Min(result, ChipMoneyToLong(chips[i]));
        }
        return result;
    }
    
    /// <summary>
    /// 요청 금액에 맞는 칩 찾기
    /// chips : 가용 칩 리스트
    /// money : 요청 금액
    /// </summary>
    public static CHIPMONEY FindProperChipMoney(List<CHIPMONEY> chips, long money)
    {
        if (chips == null)
            return CHIPMONEY.Chip_NONE;

        // Scans from the end and returns the first chip that fits. Example: with 1, 10 and 100 and
        // money 57, it returns 10.
        for (int i = chips.Count - 1; i >= 0; --i)
        {
            if (money >= ChipMoneyToLong(chips[i]))
                return chips[i];
        }
        // When no chip fits, it returns Chip_NONE, whose value is 0.
        return CHIPMONEY.Chip_NONE;
    }
    

    

}
