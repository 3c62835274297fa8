/*
 * One row in the tournament detail list. SetInfo stores the group's progress status, expiry,
 * player count and the member's record, then SetItem maps that record onto the widgets. These are
 * the avatar and nickname, a highlight for the local player, a rank badge chosen by Index, the
 * score, and a single prize display. The prize display is chosen from TNMTPrize.GetType and the
 * record's amounts. Clicking the player opens a profile popup for the record's Version.
 */
using System;
using UnityEngine;
using DrareVo.Common;
using CONNECTION;
using DataPool;
using App.Models;

namespace TOURNAMENT
{
    [ExecuteInEditMode]
    public class PopupTNMTBoardDetailItem : PopupItemBase
    {
        [SerializeField]
        UserAvatar avatar = null;
        [SerializeField]
        UILabel nickName = null;
        [SerializeField]
        GameObject meBg = null;

        [SerializeField]
        GameObject rank_1st = null;
        [SerializeField]
        GameObject rank_25 = null;
        [SerializeField]
        UILabel rank_25_Label = null;
        [SerializeField]
        GameObject rank_610 = null;
        [SerializeField]
        UILabel rank_610_Label = null;

        [SerializeField]
        GameObject cancelIcon = null;

        [SerializeField]
        UILabel score = null;

        [SerializeField]
        UILabel prizeNormal = null;
        [SerializeField]
        GameObject prizeCollection = null;
        [SerializeField]
        UILabel prizeCollectionChip = null;
        [SerializeField]
        UILabel prizeCollectionMoney = null;

        [SerializeField]
        GameObject prizeCollectionOnly = null;
        [SerializeField]
        UILabel prizeCollectionOnlyChip = null;

        [SerializeField]
        GameObject prize1st = null;

        [SerializeField]
        GameObject prizeLucky = null;

        [SerializeField]
        GameObject prizeOver = null;

        [SerializeField]
        GameObject prizeCancelled = null;

        [SerializeField]
        string prizeCollectoinChipFormat = "X {0}";



        TNMTPrize.Type prizeType;

        int progressStatus = 2;
        Int64 expireDate;
        int playerCount = 0;

        InfoRecord boardDetailInfo;

        public void SetInfo(int progressStatus, Int64 expireDate, int playerCount, InfoRecord boardDetailInfo)
        {
            this.progressStatus = progressStatus;
            this.expireDate = expireDate;
            this.playerCount = playerCount;
            this.boardDetailInfo = boardDetailInfo;
            SetItem();
        }

        private void Update()
        {
        }

        protected override void SetItem()
        {
            // Without a record the widgets keep their current state.
            if(boardDetailInfo == null)
            {
                return;
            }



            // Version is the list key. Below it is also compared with USN for the highlight and
            // passed to the profile popup.
            ItemKey = boardDetailInfo.Version;

            CommonTools.SetActive(avatar, true);
            if(avatar != null)
            {
                avatar.SetAvatar(boardDetailInfo.Caption);
            }

            CommonTools.SetActive(nickName, true);
            if(nickName != null)
            {
                nickName.text = boardDetailInfo.Title;
            }

            CommonTools.SetActive(meBg, boardDetailInfo.Version == ZalbeZa<MyInfo>.Instance.USN);

            // Rank badges by Index: 1 shows the first-place badge, 2 to 5 the numbered badge, and
            // 6 to 10 the other numbered badge. Index 0 shows the rank_610 background with no
            // label, plus the cancel icon. For example, 7 shows rank_610 with "7", and 12 shows no
            // badge at all.
            CommonTools.SetActive(rank_1st, boardDetailInfo.Index == 1);
            CommonTools.SetActive(rank_25, boardDetailInfo.Index >= 2 && boardDetailInfo.Index <= 5);
            CommonTools.SetActive(rank_25_Label, boardDetailInfo.Index >= 2 && boardDetailInfo.Index <= 5);
            if(rank_25_Label != null)
            {
                rank_25_Label.text = boardDetailInfo.Index.ToString();
            }

            // && binds tighter than ||, so this reads as 6 to 10, or Index 0.
            CommonTools.SetActive(rank_610, boardDetailInfo.Index >= 6 && boardDetailInfo.Index <= 10 ||
                                            boardDetailInfo.Index == 0);
            CommonTools.SetActive(rank_610_Label, boardDetailInfo.Index >= 6 && boardDetailInfo.Index <= 10);
            if(rank_610_Label != null)
            {
                rank_610_Label.text = boardDetailInfo.Index.ToString();
            }

            CommonTools.SetActive(cancelIcon, boardDetailInfo.Index == 0);

            CommonTools.SetActive(score, true);
            if(score != null)
            {
                // The record's Timestamp is what is shown as the score, in full money format.
                score.text = CommonTools.MoneyFormat(boardDetailInfo.Timestamp, MoneyType.FullMoney);
            }

            // Every prize label's text is filled in whatever the type. The visibility lines below
            // then choose which prize widget shows.
            prizeType = TNMTPrize.GetType(boardDetailInfo.Note, progressStatus, expireDate, boardDetailInfo.Index, playerCount);

            if(prizeNormal != null)
            {
                prizeNormal.text = CommonTools.MoneyFormat(boardDetailInfo.Duration, MoneyType.Normal);
            }
            if(prizeCollectionChip != null)
            {
                prizeCollectionChip.text = string.Format(prizeCollectoinChipFormat, boardDetailInfo.KindCode);
            }
            if(prizeCollectionMoney != null)
            {
                prizeCollectionMoney.text = CommonTools.MoneyFormat(boardDetailInfo.Duration, MoneyType.Normal);
            }
            if(prizeCollectionOnlyChip != null)
            {
                prizeCollectionOnlyChip.text = string.Format(prizeCollectoinChipFormat, boardDetailInfo.KindCode);
            }

            // For a Normal prize with Duration above zero, KindCode of zero or less shows money
            // only, and KindCode above zero shows chips plus money. Duration of zero or less shows
            // chips only. For example, KindCode 3 with Duration 0 shows prizeCollectionOnly
            // reading "X 3" under the default format.
            CommonTools.SetActive(prizeNormal, prizeType == TNMTPrize.Type.Normal && boardDetailInfo.KindCode <= 0 && boardDetailInfo.Duration > 0);
            CommonTools.SetActive(prizeCollection, prizeType == TNMTPrize.Type.Normal && boardDetailInfo.KindCode > 0 && boardDetailInfo.Duration > 0);
            CommonTools.SetActive(prizeCollectionOnly, prizeType == TNMTPrize.Type.Normal && boardDetailInfo.Duration <= 0);

            // Each other type turns on its own marker. A type not tested here shows no prize
            // widget.
            CommonTools.SetActive(prize1st, prizeType == TNMTPrize.Type._1st);
            CommonTools.SetActive(prizeLucky, prizeType == TNMTPrize.Type.Lucky);
            CommonTools.SetActive(prizeOver, prizeType == TNMTPrize.Type.Over);
            CommonTools.SetActive(prizeCancelled, prizeType == TNMTPrize.Type.Cancelled);
        }

        private void OnClickPlayer()
        {
            // Nothing opens until SetInfo has supplied a record.
            if(boardDetailInfo == null)
            {
                return;
            }

            PopupTools.CreateProfilePopup(PopupTools.Layer.INGAME, boardDetailInfo.Version);
        }
    }
}
