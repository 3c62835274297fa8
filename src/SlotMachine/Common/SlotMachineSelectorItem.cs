/*
 * Represents one machine entry in the selector. It carries the serialized SSN and category that
 * the selector matches against, shows either a level lock or the bet range, and greys its labels
 * while the game is under maintenance. Two flags combine into the button state: isEnable comes
 * from the player's level against MinLevel, and isOpen comes from MaintenanceInfo. A click is
 * forwarded, with the entry's SSN and category, to the parent selector.
 */
using UnityEngine;

using DrareVo.Common;
using DataPool;

namespace SlotMachine.Common
{
    public class SlotMachineSelectorItem : MonoBehaviour
    {
        [SerializeField] private SlotMachineSelector slotMachieSelector;
        /// <summary>
        /// Exposed as uint through SSN so the selector can compare it with channel ids.
        /// </summary>
        [SerializeField] private zalderen.GALVELIOGameSSN ssn = zalderen.GALVELIOGameSSN.NGSSN_MAX;
        [SerializeField] private int category = 0;
        [SerializeField] private GameObject lockContainer;
        [SerializeField] private UILabel lockLabel;
        [SerializeField] private GameObject moneyContainer;
        [SerializeField] private UILabel moneyLabel;
        [SerializeField] private UICheckbox checkBox;
        [SerializeField] private GameObject underMaintenance;
        [SerializeField] private GameObject eventIcon;
        [SerializeField] private Color normalColor = Color.white;
        [SerializeField] private Color underMaintenanceColor = Color.gray;

        /// <summary>
        /// Starts at 1, which is also the only value that shows the event icon.
        /// </summary>
        private int minLevel = 1;
        bool isEnable = true;
        bool isOpen = true;

        public uint SSN { get { return (uint)ssn; } }
        public uint Category { get { return (uint)category; } }

        void Awake()
        {
            // When none is assigned in the Inspector, this falls back to the nearest
            // SlotMachineSelector on this object or its parents.
            if(slotMachieSelector == null)
            {
                slotMachieSelector = GetComponentInParent<SlotMachineSelector>();
            }
            // Removed in OnDestroy. Start runs the handler once so the initial maintenance state
            // is applied.
            MaintenanceInfo.Instance.OnChangeMaintenanceInfo += OnChangeMaintenance;
        }

        void Start()
        {
            OnChangeMaintenance();
        }

        void OnDestroy()
        {
            if(MaintenanceInfo.IsActive)
            {
                MaintenanceInfo.Instance.OnChangeMaintenanceInfo -= OnChangeMaintenance;
            }
        }

        void Update()
        {

        }

        public int MinLevel
        {
            get
            {
                return minLevel;
            }
            set
            {
                minLevel = value;

                // 이벤트 아이콘 활성화
                CommonTools.SetActive(eventIcon, value == 1);

                // 레벨제한은 최소레벨보다 높은지 검사한다.
                SetEnable(MyInfo.Instance.Level >= value);
                // Re-applies the stored maintenance state because the button needs both isOpen and
                // isEnable. Example: at player level 10 with value 15, the entry locks, shows the
                // lock container labelled LV.15 and hides the money container.
                SetOpen(isOpen);

                if (lockLabel != null)
                {
                    lockLabel.text = "LV." + value.ToString();
                }
            }
        }

        public void SetBetMoney(int minBetMoney, int maxBetMoney)
        {
            if (moneyLabel != null)
            {
                moneyLabel.text = string.Format("{0}/{1}", CommonTools.MoneyFormat(minBetMoney), CommonTools.MoneyFormat(maxBetMoney));
            }
        }

        bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
                SetOpen(isOpen);
            }
        }

        /// <summary>
        /// The parameter shadows the field, hence this.isEnable. The lock and money containers are
        /// always in opposite states.
        /// </summary>
        private void SetEnable(bool isEnable)
        {
            this.isEnable = isEnable;

            SlotMachineTools.EnableButton(gameObject, isEnable);
            CommonTools.SetActive(lockContainer, !isEnable);
            CommonTools.SetActive(moneyContainer, isEnable);
        }

        /// <summary>
        /// Here isOpen is the parameter while isEnable is the field set by SetEnable, so the button
        /// is usable only when the game is open and the level check passed.
        /// </summary>
        private void SetOpen(bool isOpen)
        {
            CommonTools.SetActive(underMaintenance, !isOpen);
            CommonTools.SetButtonEnable(gameObject, isOpen && isEnable);

            if (isOpen)
            {
                if (lockLabel != null)
                {
                    lockLabel.color = normalColor;
                }
                if (moneyLabel != null)
                {
                    moneyLabel.color = normalColor;
                }
            }
            else
            {
                if (lockLabel != null)
                {
                    lockLabel.color = underMaintenanceColor;
                }
                if (moneyLabel != null)
                {
                    moneyLabel.color = underMaintenanceColor;
                }
            }
        }

        public void SetCheck()
        {
            if(checkBox != null)
            {
                checkBox.isChecked = true;
            }
        }

        private void OnChangeMaintenance()
        {
            // A global closure overrides the per-game check.
            if (!MaintenanceInfo.Instance.IsOpen())
            {
                IsOpen = false;
                return;
            }

            IsOpen = MaintenanceInfo.Instance.IsGameOpen((int)SSN);
        }

        void OnClickMachine()
        {
            if (slotMachieSelector != null)
            {
                // Without a selector the click is dropped.
                slotMachieSelector.OnClickMachine(SSN, Category);
            }
        }
    }
}
