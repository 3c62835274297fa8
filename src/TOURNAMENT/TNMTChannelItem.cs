using UnityEngine;
using App.Models;

namespace TOURNAMENT
{
    /// <summary>
    /// One tournament channel of TNMTChannel. Of the channel info the client reads Code (the
    /// channel id), Comment (the room prefix "ssn category" of the slot played) and Offset (the
    /// entry fee, paid in poker money).
    /// </summary>
    public class TNMTChannelItem : PopupItemBase
    {
        [SerializeField] private UILabel gameName;
        [SerializeField] private UILabel entryFee;

        private DetailRecord channelInfo;

        public DetailRecord ChannelInfo
        {
            get { return channelInfo; }
            set
            {
                channelInfo = value;
                SetItem();
            }
        }

        protected override void SetItem()
        {
            if (channelInfo == null)
                return;

            ItemKey = channelInfo.Code;

            if (gameName != null)
                gameName.text = CommonTools.GameName(CommonTools.ToRoomPrefix(channelInfo.Comment).Width);
            if (entryFee != null)
                entryFee.text = CommonTools.MoneyFormat(channelInfo.Offset, MoneyType.Normal);
        }

        private void OnClick()
        {
            if (TNMTLobbyMain.IsActive)
                TNMTLobbyMain.Instance.OnClickChannelItem(channelInfo);
        }
    }
}
