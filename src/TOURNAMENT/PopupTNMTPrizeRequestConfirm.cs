using UnityEngine;
using DrareVo.Common;

namespace TOURNAMENT
{
    /// <summary>
    /// Asks before a board prize is claimed; OK sends GetMoney for the row's tournament, whose
    /// answer the board handles (PopupTNMTBoard.OnGetMoney).
    /// </summary>
    public class PopupTNMTPrizeRequestConfirm : PopupBase<PopupTNMTPrizeRequestConfirm>
    {
        [SerializeField] private UILabel prize;

        private PopupTNMTBoardItem boardItem;

        public void Show(PopupTNMTBoardItem boardItem)
        {
            if (boardItem == null)
                return;

            this.boardItem = boardItem;
            if (prize != null && boardItem.BoardItemInfo != null)
                prize.text = CommonTools.MoneyFormat(boardItem.BoardItemInfo.Reward, MoneyType.Normal);

            Visible(true);
        }

        public override void OnClose()
        {
            boardItem = null;
            base.OnClose();
        }

        public void OnClickOK()
        {
            if (boardItem != null)
                ZalbeZa<GetMoney>.Instance.Request(boardItem.ItemKey);

            OnClose();
        }
    }
}
