using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DrareVo.Common;

public class GameDataMan : ZalbeZa<GameDataMan>
{
    protected short practiceGame = 0;

    /* 게임 룸 정보 */
    protected global::App.Models.DocumentInfo roomInfo = new global::App.Models.DocumentInfo();

    /* 방나가기를 전송한 방 번호 */
    protected global::App.Models.Size3D lastRoomID = new global::App.Models.Size3D();

    /* RoomGameRuleInfo 의 행운룰을 하나의 Map 으로 처리 */
    protected Hashtable gameRule = new Hashtable();

    /* 본 게임이 들어가면서 리셋되어야할 데이터들 처리 */
    public void ClearAll()
    {
        // Only the room ID parts are zeroed; the roomInfo object itself and its Label and Metadata
        // stay as they were.
        roomInfo.Transform.Width = 0;
        roomInfo.Transform.Height = 0;
        roomInfo.Transform.Depth = 0;
        gameRule.Clear();
        practiceGame = 0;
    }

    /* 게임 룸 정보 저장 */
    public bool SetGameRoomInfo(global::App.Models.DocumentInfo roomInfo)
    {
        // A room with no rule metadata is rejected before roomInfo is replaced, so the previous
        // room's data is kept.
        if (roomInfo.Metadata.Count == 0)
            return false;

        this.roomInfo = roomInfo;

        string key;
        // Metadata entries are merged over existing keys without clearing first, so a rule missing
        // from this room keeps its value from the last room unless ClearAll ran.
        foreach (var keyName in roomInfo.Metadata.Keys)
        {
            key = keyName as string;
            gameRule[key] = roomInfo.Metadata[key];
        }

        // GETMONEYLIMIT defaults to on when the room does not send it.
        if (!gameRule.Contains("GETMONEYLIMIT"))
            gameRule["GETMONEYLIMIT"] = true;


        // Rule
        long ante = Convert.ToInt64(gameRule["UNITMONEY"]);

        // Returns false only after roomInfo and the rules were already stored, so callers must not
        // assume a false result left the state unchanged.
        if (ante <= 0)
            return false;

        return true;
    }

    public void SetVerifyGameRoomInfo(global::App.Models.DocumentInfo roomInfo, long unitMoney, long minTableMoney)
    {
        this.roomInfo = roomInfo;
        gameRule["UNITMONEY"] = unitMoney;
        gameRule["MINTABLEMONEY"] = minTableMoney;
    }

    /* 게임 룸 정보 획득 */
    public global::App.Models.DocumentInfo GetGameRoomInfo()
    {
        return roomInfo;
    }
    /* 방번호 획득 */
    public global::App.Models.Size3D GetRoomID(bool refValue = false)
    {
        // With refValue true the live Size3D is returned, so changes by the caller alter the
        // stored room ID.
        if (refValue)
            return roomInfo.Transform;
        else
            return roomInfo.Transform.Clone() as global::App.Models.Size3D;
    }

    /* 방번호 정보 저장 */
    public void SetRoomID(global::App.Models.Size3D roomID)
    {
        roomInfo.Transform = roomID;
    }

    /* 마지막으로 전송한 방나가기의 room id 를 잠시 저장 */
    public void SetLastRoomID(global::App.Models.Size3D roomID)
    {
        lastRoomID = roomID;
    }

    public void SetLastRoomSSN(uint ssn)
    {
        // This writes into whatever object was last passed to SetLastRoomID, so a caller still
        // holding that object sees the change.
        lastRoomID.Width = ssn;
    }

    /* 획들된 정보가 현재 저장된 정보가 동일 테이블인지 확인 */
    public bool IsCurrentRoom(global::App.Models.Size3D roomID)
    {
        return CommonTools.RoomIDEquals(roomInfo.Transform, roomID);
    }

    /* 게임서버 SSN획득 */
    public uint GetGSSN()
    {
        return roomInfo.Transform.Width;
    }
    /* 마지막 나간 게임서버 SSN획득 */
    public uint GetLastGSSN()
    {
        return lastRoomID.Width;
    }
    /* 마지막 나간 게임서버 Tier획득 */
    public uint GetLastGCategory()
    {
        return lastRoomID.Height;
    }

    /* 방 카테고리 (속도별) 획득 */
    public uint GetRoomCategory()
    {
        return roomInfo.Transform.Height;
    }

    /// <summary>
    /// 착석하기전 조건 체크(RETURN:Error_Login)
    /// </summary>
    public int TestCondition_SitDown(long userMoney)
    {
        uint gSSN = GetGSSN();

        // Servers 100, 101, 400 and 401 need both the ante and the table minimum; 200 only needs
        // the table minimum; any other server always allows sitting.
        switch (gSSN)
        {
            case 100:
            case 101:
            case 400:
            case 401:
                if (userMoney < Rule_BETTING_Ante())
                {
                    // 4022 is returned for both failures, so the caller cannot tell which limit
                    // was missed.
                    return 4022;
                }
                else if (userMoney < Rule_TableMin())
                {
                    return 4022;
                }

                break;

            case 200:
                if (userMoney < Rule_TableMin())
                {
                    return 4022;
                }

                break;
        }


        return 0;
    }


    /* 방별 입장가능 타입 획득 */
    public GameRoomJoinOption.Prority GetRoomJoinOption()
    {
        // A missing JOINOPTION becomes 0 through Convert.ToInt16(null).
        return (GameRoomJoinOption.Prority)Convert.ToInt16(gameRule["JOINOPTION"]);
    }

    /* 방별 입장가능 타입 설정 */
    public void SetRoomJoinOption(GameRoomJoinOption.Prority prority)
    {
        // Stored as a string so it converts back the same way as server metadata.
        gameRule["JOINOPTION"] = ((int)prority).ToString();
    }

    /* 비밀번호 유무 check */
    public bool IsSecretRoom()
    {
        // This throws if Label is null, and any non-empty label counts as a password.
        if (roomInfo.Label.Length > 0)
            return true;

        return false;
    }

    /* Practice Game 인지 확인 */
    public bool IsPracticeGame()
    {
        return practiceGame == 1;
    }

    public void SetPracticeGame(short practiceGame)
    {
        this.practiceGame = practiceGame;
    }

    /* 카드 전체 개수 획득 */
    public int GetTotalCardCount()
    {
        int totalCardCount = 0;

        uint gSSN = GetGSSN();

        // Unknown servers give 0 cards.
        switch (gSSN)
        {
            // 기본은 조커제거 52장
            case 100:
            case 101:
            case 300:
            case 400:
            case 401:
                totalCardCount = 52;
                break;
            // 조커포함
            case 301:
                totalCardCount = 53;
                break;
            // (48)장 + (옵션3PI, 옵션2PI) 1장
            case 200:
                // Example: with both 3PI and 2PI set the deck is 48 + 1 + 1 = 50.
                totalCardCount = 48;

                // 옵션 체크
                if (Rule_GS_CheckOption("3PI"))
                    ++totalCardCount;

                if (Rule_GS_CheckOption("2PI"))
                    ++totalCardCount;

                break;
        }

        return totalCardCount;
    }

    #region POKER Rule
    /* 베팅 룸 최소 베팅금 */
    public long Rule_MinBetMoney()
    {
        return Convert.ToInt64(gameRule["MINBETMONEY"]);
    }

    /* 베팅 룸 최대 베팅금 */
    public long Rule_MaxBetMoney()
    {
        return Convert.ToInt64(gameRule["MAXBETMONEY"]);
    }

    /* 게임 룸 베팅 진입 제한 (UCU) */
    public long Rule_EntryLimitMoney()
    {
        return Convert.ToInt64(gameRule["ENTRYLIMITMONEY"]);
    }

    /* 테이블 금액 제한 존재 여부 */
    public bool Rule_IsTableMoney()
    {
        // Missing keys convert to 0, so a room sending neither limit has no table limit.
        if (Rule_TableMin() == 0 && Rule_TableMax() == 0)
            return false;

        return true;
    }

    /* 테이블 최소 금액 */
    public long Rule_TableMin()
    {
        return Convert.ToInt64(gameRule["MINTABLEMONEY"]);
    }

    /* 테이블 최대 금액 */
    public long Rule_TableMax()
    {
        return Convert.ToInt64(gameRule["MAXTABLEMONEY"]);
    }

    /* 게임 유닛. ANTE */
    public long Rule_BETTING_Ante()
    {
        return Convert.ToInt64(gameRule["UNITMONEY"]);
    }

    /* ROOM 듀티 베팅 룸 Half 야야바 */
    public ushort Rule_BETTING_IsDutyBetting5Half()
    {
        // DUTY 1 and DUTY 2 exclude each other, and any other value gives 0 for both.
        return (ushort)(Convert.ToInt16(gameRule["DUTY"]) == 1 ? 1 : 0);
    }
    /* ROOM 듀티 베팅 룸 10 Half 야야바 */
    public ushort Rule_BETTING_IsDutyBetting10Half()
    {
        return (ushort)(Convert.ToInt16(gameRule["DUTY"]) == 2 ? 1 : 0);
    }

    /* 베팅 룸 뚱땅 머니 베팅 게임 적용 (UCU) */
    public bool Rule_BETTING_IsDDangMoney()
    {
        return Convert.ToBoolean( gameRule["DDANG"]);
    }

    /* 패낚시 찬스 카드 적용 여부 */
    public bool Rule_PK_IsChoice()
    {
        return Convert.ToBoolean(gameRule["CHOICE"]);
    }

    /* 봄카드(커뮤니티, 조커, 8카드) 적용 여부 */
    public bool Rule_PK_IsBonusCard()
    {
        // BONUS holds one value, so at most one bomb card type is active.
        return Rule_PK_IsBombCommunity() || Rule_PK_IsBomb8Card() || Rule_PK_IsJoker();
    }

    /* 봄카드(커뮤니티)적용 여부 */
    public bool Rule_PK_IsBombCommunity()
    {
        return Convert.ToInt16(gameRule["BONUS"]) == 1;
    }

    /* 봄카드(조커)적용 여부 */
    public bool Rule_PK_IsJoker()
    {
        return Convert.ToInt16(gameRule["BONUS"]) == 2;
    }

    /* 봄카드(8카드)적용 여부 */
    public bool Rule_PK_IsBomb8Card()
    {
        return Convert.ToInt16(gameRule["BONUS"]) == 3;
    }
    #endregion

    #region HighLow Rule
    public bool Rule_HighLow_Swing_FourOfKind()
    {
        return false;
    }
    #endregion

    #region Texas
    /* 텍사스 퍼펙트 5탑 적용 여부(UCU) */
    public bool Rule_HighLow_Perfect5Top()
    {
        return true;
    }
    #endregion

    #region GostopSeven
    /* 고스톱 줌 옵션 (UCU) */
    public long Rule_GS_JumMoney()
    {
        return Convert.ToInt64(gameRule["UNITMONEY"]);
    }

    /* 고스톱 옵션 체크 */
    public bool Rule_GS_CheckOption(string name)
    {
        // A missing option converts to 0 and reads as off; a non-numeric value throws.
        return Convert.ToInt16(gameRule[name]) > 0;
    }
    
    /* 고스톱 문서 (UCU) */
    public bool Rule_GS_IsMission()
    {
        return Convert.ToInt16(gameRule["MISSION"]) > 0;
    }

    /* 고스톱 설사 2러개 처리 옵션 (UCU) */
    public bool Rule_GS_Is2PaeBomb()
    {
        return true;
    }

    /* 고스톱 설사 갑빠 조건(2장포함옵션) */
    public bool Rule_GS_SelfBBuck_Get2Pi()
    {
        return true;
    }

    /* 고스톱 쪽(옵션) 조건(상대방 피없음(뻑,싸폐제외),1장만 있는 경우)(UCU) */
    public bool Rule_GS_IsJJockTakePi()
    {
        return true;
    }

    /* 고스톱 2배 적용 옵션(UCU) */
    public bool Rule_GS_IsGoBak2Times()
    {
        return Convert.ToInt16(gameRule["BACKGO"]) > 0;
    }

    /* 고스톱 판돌리기 (UCU) */
    public short Rule_GS_PanDealCount()
    {
        return Rule_GS_PanDealCount(2, null);
    }

    /* 고스톱 판돌리기 (UCU) */
    public short Rule_GS_PanDealCount(short dealingRepeatCount, List<short> panDealCount)
    {
        // Only server 200 deals; every other server returns 0 and leaves the list untouched.
        short pandealCount = 0;

        uint gSSN = GetGSSN();

        switch (gSSN)
        {
            case 200:
                if (panDealCount != null)
                {
                    // A repeat count of 2 splits the 8 floor cards as 4 + 4, and any other value
                    // deals them all at once.
                    if (dealingRepeatCount == 2)
                    {
                        panDealCount.Add(4);
                        panDealCount.Add(4);
                    }
                    else
                    {
                        panDealCount.Add(8);
                    }
                }

                pandealCount = 8;
                break;
        }

        return pandealCount;
    }

    /* 고스톱 개인 몫 분배 (UCU) */
    public short Rule_GS_PlayerDealCount()
    {
        return Rule_GS_PlayerDealCount(2, null);
    }

    /* 고스톱 개인 몫 분배 (UCU) */
    public short Rule_GS_PlayerDealCount(int dealingRepeatCount, List<short> playerDealCount)
    {
        short playerDealCnt = 0;

        uint gSSN = GetGSSN();

        switch (gSSN)
        {
            case 200:
                if (playerDealCount != null)
                {
                    // Split 5 + 5 for a repeat count of 2, otherwise all 10 at once; the total is
                    // 10 either way.
                    if (dealingRepeatCount == 2)
                    {
                        playerDealCount.Add(5);
                        playerDealCount.Add(5);
                    }
                    else
                    {
                        playerDealCount.Add(10);
                    }
                }

                playerDealCnt = 10;
                break;
        }
        return playerDealCnt;
    }

    /* 고스톱 기리와 마이머니 조건 (UCU) */
    public bool Rule_GS_GetMoneyLimit()
    {
        return Convert.ToInt16(gameRule["GETMONEYLIMIT"]) > 0;
    }

    #endregion
}
