using System;
using UnityEngine;
using DrareVo.Common;
using App.Models;

namespace TOURNAMENT
{
    /// <summary>
    /// One tournament the player took part in, on the board (PopupTNMTBoard). Of the board entry
    /// the client reads: Serial the tournament id (the row key, sent with GetMoney and
    /// GetBoardDetail), Label the room prefix "ssn category" of the slot played, Amount the
    /// player's score, Rank the player's rank (0: the tournament was cancelled), Slot the player
    /// count, Level the tournament's progress status (3: cancelled), Ceiling the prize's expiry
    /// time, Tag "Y" once the prize was received, Reward the prize money and Bonus the collection
    /// chips won.
    /// </summary>
    [ExecuteInEditMode]
    public class PopupTNMTBoardItem : PopupItemBase<Int64>
    {
        [SerializeField] UILabel gameName = null;
        [SerializeField] UILabel rank = null;
        [SerializeField] UILabel score = null;
        [SerializeField] UILabel prize = null;
        [SerializeField] GameObject getMoneyButton = null;
        [SerializeField] GameObject received = null;
        [SerializeField] GameObject cancelled = null;
        [SerializeField] GameObject over = null;
        [SerializeField] GameObject unreadMark = null;

        StatusRecord2 boardItemInfo;
        TNMTPrize.Type prizeType;

        public StatusRecord2 BoardItemInfo
        {
            get { return boardItemInfo; }
            set
            {
                boardItemInfo = value;
                SetItem();
            }
        }

        /// <summary>
        /// A prize not received yet: the first place's, a lucky rank's before it expires, or any
        /// other rank's money.
        /// </summary>
        public bool IsUnread()
        {
            if (boardItemInfo == null || boardItemInfo.Tag.ToUpper() == "Y")
                return false;

            return prizeType == TNMTPrize.Type._1st || prizeType == TNMTPrize.Type.Lucky ||
                   (prizeType == TNMTPrize.Type.Normal && (boardItemInfo.Reward > 0 || boardItemInfo.Bonus > 0));
        }

        protected override void SetItem()
        {
            if (boardItemInfo == null)
                return;

            ItemKey = boardItemInfo.Serial;

            prizeType = TNMTPrize.GetType(boardItemInfo.Tag, boardItemInfo.Level, boardItemInfo.Ceiling,
                                          boardItemInfo.Rank, boardItemInfo.Slot);

            if (gameName != null)
                gameName.text = CommonTools.GameName(CommonTools.ToRoomPrefix(boardItemInfo.Label).Width);
            if (rank != null)
                rank.text = boardItemInfo.Rank > 0 ? boardItemInfo.Rank.ToString() : string.Empty;
            if (score != null)
                score.text = CommonTools.MoneyFormat(boardItemInfo.Amount, MoneyType.FullMoney);
            if (prize != null)
                prize.text = CommonTools.MoneyFormat(boardItemInfo.Reward, MoneyType.Normal);

            bool unread = IsUnread();
            CommonTools.SetActive(getMoneyButton, unread);
            CommonTools.SetActive(unreadMark, unread);
            CommonTools.SetActive(received, boardItemInfo.Tag.ToUpper() == "Y");
            CommonTools.SetActive(cancelled, prizeType == TNMTPrize.Type.Cancelled);
            CommonTools.SetActive(over, prizeType == TNMTPrize.Type.Over);
        }

        /// <summary>
        /// The GetMoney answer for this row: on success (Hits 0) the prize is marked received and
        /// shows the money paid (Span).
        /// </summary>
        public void OnGetMoney(CounterRecord2 ack)
        {
            if (ack == null || boardItemInfo == null)
                return;

            if (ack.Hits == 0)
            {
                boardItemInfo.Tag = "Y";
                boardItemInfo.Reward = ack.Span;
            }

            SetItem();
        }

        private void OnClickGetMoney()
        {
            PopupTNMTBoard board = (eventReceiver != null) ? eventReceiver.GetComponent<PopupTNMTBoard>() : null;
            if (board != null)
                board.GetMoney(this);
        }

        private void OnClickDetail()
        {
            PopupTNMTBoard board = (eventReceiver != null) ? eventReceiver.GetComponent<PopupTNMTBoard>() : null;
            if (board != null)
                board.ShowBoardDetail(ItemKey);
        }
    }
}
