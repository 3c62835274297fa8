using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DrareVo.Common;

namespace TOURNAMENT
{
    /// <summary>
    /// The player's tournament collection in the lobby: the count the lobby info sends
    /// (TNMTDataPool.SetCollection) and the payment table (count -> rate) sent with it. The rate
    /// shown is that of the largest count the player has reached. Its button collects the bonus
    /// (GetCollectionBonus), paid once per rate reached.
    /// </summary>
    public class TNMTCollection : DrareVo.Network.NmZalderenMono
    {
        [SerializeField] private UILabel countLabel;
        [SerializeField] private UILabel rateLabel;
        [SerializeField] private string rateFormat = "X {0}";

        private Dictionary<int, double> paymentTable = new Dictionary<int, double>();

        private void Awake()
        {
            ZalbeZa<TNMTDataPool>.Instance.onCollection += OnCollection;
            ZalbeZa<GetCollectionBonus>.Instance.AddAnswerCallback(this, "OnGetCollectionBonus");
        }

        private void OnDestroy()
        {
            if (ZalbeZa<TNMTDataPool>.IsActive)
                ZalbeZa<TNMTDataPool>.Instance.onCollection -= OnCollection;
            if (ZalbeZa<GetCollectionBonus>.IsActive)
                ZalbeZa<GetCollectionBonus>.Instance.RemoveAnswerCallback(this, "OnGetCollectionBonus");
        }

        public void OnClickCollect()
        {
            ZalbeZa<GetCollectionBonus>.Instance.Request();
        }

        /// <summary>Hits 0: Span is the bonus paid into the money; else Hits is the ResultCode shown.</summary>
        private void OnGetCollectionBonus(object message)
        {
            App.Models.CounterRecord2 ack = message as App.Models.CounterRecord2;
            if (ack == null)
                return;
            if (ack.Hits == 0)
                ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney += ack.Span;
            else
                TNMTLobbyMain.ShowErrorMessagePopup(SettingSystem.Instance.Localize("SlotTNMT." + (App.Models.ResultCode)ack.Hits));
        }

        public void Visible(bool show)
        {
            gameObject.SetActive(show);
        }

        public void SetCollectionPaymentTable(Dictionary<int, double> paymentTable)
        {
            this.paymentTable = (paymentTable != null) ? new Dictionary<int, double>(paymentTable) : new Dictionary<int, double>();
            OnCollection(ZalbeZa<TNMTDataPool>.Instance.Collection);
        }

        private void OnCollection(int count)
        {
            if (countLabel != null)
                countLabel.text = count.ToString();

            double rate = 0;
            foreach (int key in paymentTable.Keys.OrderBy(k => k))
            {
                if (key > count)
                    break;
                rate = paymentTable[key];
            }

            CommonTools.SetActive(rateLabel, rate > 0);
            if (rateLabel != null)
                rateLabel.text = string.Format(rateFormat, rate);
        }
    }
}
