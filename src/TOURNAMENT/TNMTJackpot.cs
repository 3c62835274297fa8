/*
 * Shows a tournament jackpot amount and keeps it refreshed by requesting it from the server. Awake
 * clears the display, registers OnGetJackpotMoney for GetJackpotMoney answers and subscribes
 * OnJackpotMoney to the TNMTDataPool jackpot event. An answer is written into the pool's
 * JackpotMoney. Each value that reaches OnJackpotMoney is displayed and schedules the next Request
 * after repeatPeriod seconds.
 */
using UnityEngine;
using DataPool;
using DrareVo.Common;

namespace TOURNAMENT
{
    public class TNMTJackpot : DrareVo.Network.NmZalderenMono
    {
        private const string LP = "[TNMTJackpot.";
        
        [SerializeField] private UIMoneySpriteText jackpotMoney;

        [SerializeField] private bool requestOnEnable = false;

        private bool initialized = false;
        /// <summary>
        /// Delay in seconds between a displayed value and the next Request, passed to Unity's
        /// Invoke.
        /// </summary>
        [SerializeField] private float repeatPeriod = +10f;

        #region Override Functions
        private void Awake()
        {
            if (jackpotMoney != null)
                jackpotMoney.Reset();

            ZalbeZa<GetJackpotMoney>.Instance.AddAnswerCallback(this, "OnGetJackpotMoney");
            ZalbeZa<TNMTDataPool>.Instance.onJackpotMoney += OnJackpotMoney;
        }

        private void OnDestroy()
        {
            if (ZalbeZa<TNMTDataPool>.IsActive)
            {
                ZalbeZa<TNMTDataPool>.Instance.onJackpotMoney -= OnJackpotMoney;
            }

            if (ZalbeZa<GetJackpotMoney>.IsActive)
            {
                ZalbeZa<GetJackpotMoney>.Instance.RemoveAnswerCallback(this, "OnGetJackpotMoney");
            }
            // Drops any Request still scheduled, so a destroyed component never sends another
            // request.
            CancelInvoke("Request");
        }

        private void OnEnable()
        {
            if (requestOnEnable)
            {
                Request();
            }
        }
        #endregion

        private void Request()
        {
            ZalbeZa<GetJackpotMoney>.Instance.Request();
        }

        private void OnGetJackpotMoney(object message)
        {
            App.Models.Usage answer = message as App.Models.Usage;

            if (answer == null)
                return;

            ZalbeZa<TNMTDataPool>.Instance.JackpotMoney = answer.Bytes;
        }

        public void OnJackpotMoney(long money)
        {
            // The first value goes to BaseMoney and every later value goes to Money.
            if (!initialized)
            {
                jackpotMoney.BaseMoney = money;
                initialized = true;
            }
            else
            {
                jackpotMoney.Money = money;
            }
            // Cancelling before Invoke keeps at most one Request pending, so values that arrive
            // close together do not stack extra timers.
            CancelInvoke("Request");
            Invoke("Request", repeatPeriod);
        }
    }
}
