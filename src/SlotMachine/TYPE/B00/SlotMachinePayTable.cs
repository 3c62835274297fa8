/*
 * Fills the pay table popup's labels from the logic singleton's pay table, once at Start and again
 * whenever the logic raises InitPayTable. The popup subscribes to that event in Awake and
 * unsubscribes in OnDestroy, but only while SlotMachineLogic reports itself active. Each card
 * label lists its non-zero rewards from the highest index down. The scatter label formats entry 10
 * with a localized string, and win-line objects are shown only up to the logic's maximum bet line
 * count.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.B00/SlotMachinePayTable")]
    public class SlotMachinePayTable : PopupBase<SlotMachinePayTable>, global::SlotMachine.Common.ISlotPayTable
    {
        [SerializeField]
        private UILabel[] rewardCards = null;

        [SerializeField]
        private UILabel rewardScatter = null;

        [SerializeField]
        private GameObject[] winLines = null;

        public void Reset()
        {
            this.gameObject.SetActive(false);
        }

        private SlotMachineLogic Logic
        {
            get
            {
                return SlotMachineLogic.Instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            this.Logic.InitPayTable += this.InitPayTable;
        }

        protected override void OnDestroy()
        {
            if (SlotMachineLogic.IsActive == true)
            {
                this.Logic.InitPayTable -= this.InitPayTable;
            }

            base.OnDestroy();
        }

        protected override void Start()
        {
            this.UpdatePayTable();

            base.Start();
        }

        /// <summary>
        /// The passed table is ignored; the labels are rebuilt from Logic.PayTable, so both sources
        /// must hold the same data.
        /// </summary>
        private void InitPayTable(SlotMachineLogic.PayInfo[] payTable)
        {
            this.UpdatePayTable();
        }

        private void UpdatePayTable()
        {
            string buff = string.Empty;

            // Label i reads PayTable[i], so the pay table needs at least as many entries as there
            // are card labels.
            for (int i = 0; i < this.rewardCards.Length; i++)
            {
                buff = string.Empty;

                // Walks rewards from the last index down and prints j + 1 with the reward,
                // skipping zeros. For rewards {0, 0, 5, 20} the label reads "4 : 20" then "3 : 5".
                for (int j = (this.Logic.PayTable[i].rewards.Length - 1); 0 <= j; j--)
                {
                    if (0 < this.Logic.PayTable[i].rewards[j])
                    {
                        if (false == string.IsNullOrEmpty(buff))
                        {
                            buff += "\n";
                        }

                        buff += (j + 1).ToString() + " : " + this.Logic.PayTable[i].rewards[j].ToString();
                    }
                }

                this.rewardCards[i].text = buff;
            }

            buff = string.Empty;

            // Entry 10 is shown on its own label. It uses the same highest-first order, but each
            // line comes from the localized format given the count (i + 1) and the reward.
            for (int i = (this.Logic.PayTable[10].rewards.Length - 1); 0 <= i; i--)
            {
                if (0 < this.Logic.PayTable[10].rewards[i])
                {
                    if (false == string.IsNullOrEmpty(buff))
                    {
                        buff += "\n";
                    }

                    buff += string.Format(SettingSystem.Instance.Localize("SlotMachine.PayTable.Card.10"), (i + 1), this.Logic.PayTable[10].rewards[i].ToString());
                }
            }

            this.rewardScatter.text = buff;

            // Line objects whose index is below MaxBetLineCount are shown and the rest hidden;
            // with 25 objects and a maximum of 20, the last 5 are hidden.
            for (int i = 0; (null != this.winLines) && (i < this.winLines.Length); i++)
            {
                CommonTools.SetActive(this.winLines[i], (i < this.Logic.MaxBetLineCount));
            }
        }
    }
}
