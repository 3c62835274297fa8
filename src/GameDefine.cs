/*
 * Static state for the current game session: the room boss and dealer ids, a cached profile for
 * the local player, session flags, and callbacks that fire when money or status changes. Money
 * values live on MyInfo. Amount is table money, Total is keep money, and their sum is the total.
 * When MyInfo is null, the getters return 0 or false and the setters skip storing. Clear resets
 * the session, but it leaves the callbacks and GameMoneyCurrency as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Models;

public static class GameDefine
{
    public static int RoomBossUSN { get; set; }
    public static Color2 GameInfo { get; set; }
    /// <summary>
    /// Falls back to 0 when no profile is set.
    /// </summary>
    public static int MyUSN { get { return MyInfo != null ? MyInfo.Code : 0; } }
    public static string MyNickName { get { return MyInfo != null ? MyInfo.Subtitle : string.Empty; } }

    // 게임 내에서만 사용하는 info
    public static ProfileRecord myInfo = new ProfileRecord();
	
	public enum Emoticon
	{
        Greeting = 0,
        Happy,
        Sad,
        Warning,
        Angry,
        Embarrassed,
        Boring
    }

    public static List<Bundle2> Categories = new List<Bundle2>();

    /// <summary>
    /// Clearing IsPlayerMe always fires onChangePlayerMe. IsFirstInviteeMe fires its callback only
    /// if it was true.
    /// </summary>
    public static void Clear()
    {
        RoomBossUSN = 0;
        GameInfo = null;
        MyInfo = null;
        IsPlayerMe = false;
        IsFirstInviteeMe = false;
        IsPracticeGame = false;
		IsReconnect = false;
        Categories.Clear();

        showLimitMoneyPopup = false;
    }

    public static System.Action<long>   onChangeMyTableMoney = null;
    public static System.Action<long>   onChangeMyKeepMoney = null;

    public static bool                  isPlayerMe = false;
    public static System.Action<bool>   onChangePlayerMe = null;

    /// <summary>
    /// The setter fires the callback on every set, even when the value is unchanged.
    /// </summary>
    public static bool IsPlayerMe
    {
        get {
            return isPlayerMe;
        }
        set {
            isPlayerMe = value;
            if (onChangePlayerMe != null)
            {
                onChangePlayerMe(value);
            }
        }
    }

    public static int DealerUSN
    {
        // The dealer id is stored in GameInfo.Red. Reads return 0 and writes are dropped while
        // GameInfo is null.
        get { return GameInfo != null ? GameInfo.Red : 0; }
        set
        {
            if (GameInfo != null)
            {
                GameInfo.Red = value;
            }
        }
    }


    public static bool IsPracticeGame
    {
        get;
        set;
    }

	public static bool IsReconnect
	{
		get;
		set;
	}

    /// <summary>
    /// A null value only clears the cache. Otherwise the result of value.Clone() is stored, and the
    /// money and level values are pushed into the MyInfo instance in DataPool.
    /// </summary>
    public static ProfileRecord MyInfo
    {
        get {
            return myInfo;
        }
        set {
            if (value == null)
            {
                myInfo = null;
                return;
            }

            myInfo = value.Clone() as ProfileRecord;

            // This runs after myInfo is assigned. Because the MyTotalMoney setter subtracts the
            // cached Total, Amount ends up as value.Amount again, and onChangeMyTableMoney fires.
            MyTotalMoney = value.Amount + value.Total;

            DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney = MyTotalMoney;

            DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.Level = value.Dimensions.nkn;
            DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.LevelGrade = value.Dimensions.nko;
        }
    }

    /// <summary>
    /// For example, with Amount 700 and Total 300 the getter gives 1000. Setting 1200 keeps Total
    /// at 300 and sets table money to 900.
    /// </summary>
    public static long MyTotalMoney
    {
        get { return MyInfo != null ? MyInfo.Amount + MyInfo.Total : 0; }
        set 
        {
            if (MyInfo != null)
            {
                MyTableMoney = value - MyKeepMoney;
            }
        }
    }

    public static long MyTableMoney
    {
        get { return MyInfo != null ? MyInfo.Amount : 0; }
        set
        {
            if (MyInfo != null)
            {
                MyInfo.Amount = value;
            }

            // The callback fires even without a profile, and in that case it receives 0.
            if (onChangeMyTableMoney != null)
            {
                onChangeMyTableMoney(MyTableMoney);
            }
        }
    }

    public static long MyKeepMoney
    {
        get { return MyInfo != null ? MyInfo.Total : 0; }
        set
        {
            if (MyInfo != null)
            {
                MyInfo.Total = value;
            }

            if (onChangeMyKeepMoney != null)
            {
                onChangeMyKeepMoney(value);
            }
        }
    }

    public static long BuyInMoney
    {
        get { return MyInfo != null ? MyInfo.Balance : 0; }
        set
        {
            if (MyInfo != null)
            {
                MyInfo.Balance = value;
            }
        }
    }

    public static bool BuyInAuto
    {
        get { return MyInfo != null ? MyInfo.IsPublished : false; }
        set
        {
            if (MyInfo != null)
            {
                MyInfo.IsPublished = value;
            }
        }
    }

    private static bool isFirstInviteeMe = false;
    public static System.Action<bool>   onChangeInviteStatus = null;
    /// <summary>
    /// The callback fires only when the value actually changes.
    /// </summary>
    public static bool IsFirstInviteeMe
    {
        get {
            return isFirstInviteeMe;
        }
        set {
            if (isFirstInviteeMe != value)
            {
                isFirstInviteeMe = value;
                if (onChangeInviteStatus != null)
                {
                    onChangeInviteStatus(value);
                }
            }
        }
    }

	
	public static bool showLimitMoneyPopup = false;

	public static MoneyCurrency GameMoneyCurrency = MoneyCurrency.None;
}
