/*
 * Returns the payout for 1, 2 or 3 matches as 1, 10 or 100 times the stake.
 */
using UnityEngine;

public static class KenoLogic {
    public static long Reward(long money, int match) {
        if (match == 1)
            return money * 1;
        if (match == 2)
            return money * 10;
        if (match == 3)
            return money * 100;
        return 0;
    }
}
