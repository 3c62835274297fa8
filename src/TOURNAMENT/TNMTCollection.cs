using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DrareVo.Common;

namespace TOURNAMENT
{
    /// <summary>
    /// The player's tournament collection in the lobby: the count the lobby info sends
    /// (TNMTDataPool.SetCollection) and the payment table (count -> rate) sent with it. The rate
    /// shown is that of the largest count the player has reached.
    /// </summary>
    public class TNMTCollection : MonoBehaviour
    {
        [SerializeField] private UILabel countLabel;
        [SerializeField] private UILabel rateLabel;
        [SerializeField] private string rateFormat = "X {0}";

        private Dictionary<int, double> paymentTable = new Dictionary<int, double>();

        private void Awake()
        {
            ZalbeZa<TNMTDataPool>.Instance.onCollection += OnCollection;
        }

        private void OnDestroy()
        {
            if (ZalbeZa<TNMTDataPool>.IsActive)
                ZalbeZa<TNMTDataPool>.Instance.onCollection -= OnCollection;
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
