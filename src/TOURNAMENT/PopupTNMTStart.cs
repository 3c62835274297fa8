using UnityEngine;
using DrareVo.Common;

namespace TOURNAMENT
{
    /// <summary>
    /// Shown when a tournament room starts (TNMTGameMain.Startup): the credit to play with, the
    /// time limit and the prize, from the room's join info. Closing it starts the play.
    /// </summary>
    public class PopupTNMTStart : PopupBase<PopupTNMTStart>
    {
        [SerializeField] private UILabel startCredit;
        [SerializeField] private UILabel remainTime;
        [SerializeField] private UILabel prizeMoney;

        public void Initialize()
        {
            TNMTDataPool data = ZalbeZa<TNMTDataPool>.Instance;

            if (startCredit != null)
                startCredit.text = CommonTools.MoneyFormat(data.StartCredit, MoneyType.Normal);
            if (remainTime != null)
                remainTime.text = TNMTTimer.TimeString(data.RemainTime);
            if (prizeMoney != null)
                prizeMoney.text = CommonTools.MoneyFormat(data.PrizeMoney, MoneyType.Normal);
        }

        public void OnClickStart()
        {
            OnClose();
        }
    }
}
