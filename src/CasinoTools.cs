/*
 * Reads the player's poker money; setting it writes both MyInfo.PokerMoney and
 * GameDefine.MyTotalMoney.
 */
using UnityEngine;
using DataPool;

public static class CasinoTools
{
    public static long GameMoney
    {
        get { return DataPool.MyInfo.Instance.PokerMoney; }
        set
        {
            DataPool.MyInfo.Instance.PokerMoney = value;
            GameDefine.MyTotalMoney = value;
        }
    }
}
