using UnityEngine;
using DrareVo.Common;

namespace TOURNAMENT
{
    /// <summary>
    /// Asks before a board prize is claimed; OK sends GetMoney for the row's tournament, whose
    /// answer the board handles (PopupTNMTBoard.OnGetMoney).
    /// </summary>
    public class PopupTNMTPrizeRequestConfirm : MonoBehaviour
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

            gameObject.SetActive(true);
        }

        private void OnEnable()
        {
            PopupTools.Register(gameObject);
        }

        private void OnDisable()
        {
            PopupTools.Unregister(gameObject);
        }

        public void OnClose()
        {
            boardItem = null;
            gameObject.SetActive(false);
        }

        public void OnClickOK()
        {
            if (boardItem != null)
                ZalbeZa<GetMoney>.Instance.Request(boardItem.ItemKey);

            OnClose();
        }
    }
}
