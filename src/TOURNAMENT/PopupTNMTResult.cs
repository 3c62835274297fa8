using UnityEngine;
using DrareVo.Common;
using SlotMachine.Common;

namespace TOURNAMENT
{
    /// <summary>
    /// The end of the player's tournament (TNMTGameMain: one for credit run out, one for time over):
    /// the score made and the tournament's prize. Closing it leaves the room for the tournament
    /// lobby; the lobby button leaves for the main lobby (TNMTDataPool.ReturnToLobby).
    /// </summary>
    public class PopupTNMTResult : PopupBase<PopupTNMTResult>
    {
        [SerializeField] private UILabel score;
        [SerializeField] private UILabel prizeMoney;

        public void Initialize()
        {
            TNMTDataPool data = ZalbeZa<TNMTDataPool>.Instance;

            if (score != null)
                score.text = CommonTools.MoneyFormat(data.ResultScore, MoneyType.FullMoney);
            if (prizeMoney != null)
                prizeMoney.text = CommonTools.MoneyFormat(data.PrizeMoney, MoneyType.Normal);
        }

        /// <summary>A room holds two of them, so neither takes the popup's single instance.</summary>
        protected override void Awake()
        {
        }

        public override void OnClose()
        {
            base.OnClose();
            ExitGame();
        }

        public void OnClickLobby()
        {
            ZalbeZa<TNMTDataPool>.Instance.ReturnToLobby = true;
            OnClose();
        }

        private void ExitGame()
        {
            if (SlotMachineBase.IsActive)
                SlotMachineBase.Instance.OnClickExitGame(MSG_DEF.RESERVE_SLOTMACHINE_LOBBY);
        }
    }
}
