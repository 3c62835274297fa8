/*
 * Keeps a label showing the player's poker money in step with the shared MyInfo singleton. Awake
 * subscribes to its money and level events, Start pushes the current value once, and OnDestroy
 * unsubscribes only while the singleton is still active. Enabling and disabling the object opens
 * and closes a tracking group event, and a click asks GameModule to open chip buying and logs two
 * tracking events. The static money type is shared by every instance and sets the display format.
 */
using UnityEngine;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace GameCommon
{
    /// <summary>
    /// 내 소지 칩 정보
    /// </summary>
    public class MyChipsInfo : MonoBehaviour
    {
        [SerializeField] private UILabel gameMoney;

        /// <summary>
        /// Static and write-only from outside, so one assignment changes the format for every
        /// instance, but only from the next money update on.
        /// </summary>
        private static MoneyType moneyType = MoneyType.Normal;
        public static MoneyType MoneyType
        {
            set
            {
                moneyType = value;
            }
        }

        private void Awake()
        {
            ZalbeZa<MyInfo>.Instance.onPokerMoney += OnChangeMoney;
            ZalbeZa<MyInfo>.Instance.onLevel += OnChangeLevel;
        }

        private void Start()
        {
            // The event fires only on changes, so without this push the label would stay empty
            // until the first money change.
            OnChangeMoney(ZalbeZa<MyInfo>.Instance.PokerMoney);
        }

        private void OnDestroy()
        {
            // Unsubscribing is skipped when the singleton is no longer active, so teardown does
            // not reach for an inactive instance.
            if (ZalbeZa<MyInfo>.IsActive == true)
            {
                ZalbeZa<MyInfo>.Instance.onPokerMoney -= OnChangeMoney;
                ZalbeZa<MyInfo>.Instance.onLevel -= OnChangeLevel;
            }
        }

        private void OnEnable()
        {
            string userInfo = "_" + UserTracking.SSNtoName();
            ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("상단 좌측 고정 소지 칩 영역"+userInfo);
        }

        private void OnDisable()
        {
            // Same guard as OnDestroy: the end event is sent only while the tracking singleton is
            // still active.
            if (ZalbeZaMono<UserTracking>.IsActive == true)
            {
                string userInfo = "_" + UserTracking.SSNtoName();
                ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("상단 좌측 고정 소지 칩 영역" + userInfo);
            }
        }

        private void OnChangeMoney(long money)
        {
            // An unassigned label is skipped, so an event or the Start call never throws here.
            if (gameMoney != null)
            {
                gameMoney.text = CommonTools.MoneyFormat(money, MoneyCurrency.None, moneyType, true);
            }
        }
        private void OnChangeLevel(int level)
        {

        }

        public void OnClickMyChips()
        {
            NmZalderenMonoSingleton<GameModule>.Instance.OnClickBuyChips();

            string userInfo = "_" + UserTracking.SSNtoName();
            ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("상단 좌측 고정 소지 칩 영역"+userInfo, "소지 칩 영역");
            ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("슬롯 로비", "소지 칩 영역");
        }
    }
}
