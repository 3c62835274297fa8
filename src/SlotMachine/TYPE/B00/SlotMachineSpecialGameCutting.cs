/*
 * Runs a timed slicing bonus round. StartGame plays the intro and then enables the target's
 * collider so that slices can arrive. Each slice reaches Cutting by name through SendMessage from
 * the target. Cutting counts the cut for the gauge's current section, raises the gauge and adds a
 * money popup to the running total. Update drains the gauge after a pause between slices, runs a
 * whole-second countdown and toggles the fever object. When the countdown reaches zero, EndCutting
 * stops the gauge and the target and sends the cut counts for each section over GameNetwork.
 */
using App.Models;
using SlotMachine.Common;
using System;
using System.Collections;
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameCutting : SlotMachineBonusGameSlice
    {
        [SerializeField] SlotMachineSpecialGameCuttingTarget cuttingTarget = null;
        [SerializeField] SlotMachineSpecialGameGauge gauge = null;
        /// <summary>
        /// Both arrays, like cutting, moneyPopup and the settings' moneyPerCut, are indexed by
        /// gauge.CurrentSection, so each needs an entry for every section the gauge can report.
        /// </summary>
        [SerializeField] int[] increase = null;
        [SerializeField] int[] decrease = null;
        /// <summary>
        /// Seconds of quiet after the last slice before the gauge starts draining; decreaseGap is
        /// the interval between drain steps after that.
        /// </summary>
        [SerializeField] float cuttingGap = 0.5f;
        [SerializeField] float decreaseGap = 0.1f;
        [SerializeField] float cuttingTime = 10000;

        /// <summary>
        /// Cut counts per gauge section; EndCutting reports indexes 0 to 2 as Small, Medium and
        /// Large.
        /// </summary>
        private int[] cutting = new int[3];

        [SerializeField] GameObject start = null;
        [SerializeField] GameObject fever = null;
        [SerializeField] GameObject timer = null;

        [SerializeField] Animation intro = null;
        [SerializeField] AnimationClip introClip = null;

        [SerializeField] UISpriteText rewardMoney = null;
        [SerializeField] GameObject[] moneyPopup = null;
        [SerializeField] Transform moneyPopupRoot = null;

        [SerializeField] Vector3 moneyPopupCenter = Vector3.zero;
        [SerializeField] Vector3 moneyPopupScale = Vector3.zero;

        private bool decreaseGauge = false;
        private float decreseTime = 0.0f;

        private bool checkLimitTime = false;
        private float checkTime = 0.0f;

        /// <summary>
        /// Remaining whole seconds of play, counted down once per second in Update.
        /// </summary>
        private float gamePlayTime = 0.0f;

        private SlotMachine Machine { get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; } }
        private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

        public int CuttingResult { get { return cuttingTarget.GetCuttingResult(); } }

        long totalRewardMoney;

        /// <summary>
        /// Setting the total also refreshes the on-screen reward text, so assign through this
        /// property rather than the field.
        /// </summary>
        private long TotalRewardMoney
        {
            get
            {
                return totalRewardMoney;
            }
            set
            {
                totalRewardMoney = value;
                rewardMoney.Text = CommonTools.MoneyFormat(totalRewardMoney, MoneyCurrency.None, MoneyType.FullMoney, true);
            }
        }

        void Awake()
        {
            Reset();
            cuttingTarget.name = TargetName;
        }

        /// <summary>
        /// Returns the round to its idle state and hides it. The collider stays off until StartGame
        /// enables it, so slices during the reset or the intro are ignored.
        /// </summary>
        public void Reset()
        {
            if(trailRenderer != null)
                trailRenderer.gameObject.SetActive(false);

            Array.Clear(cutting, 0, cutting.Length);

            cuttingTarget.GetComponent<Collider2D>().enabled = false;

            gauge.Reset();
            cuttingTarget.Reset();

            decreaseGauge = false;
            decreseTime = 0.0f;

            checkLimitTime = false;
            checkTime = 0.0f;

            CommonTools.SetActive(start, false);
            CommonTools.SetActive(timer, false);

            gameObject.SetActive(false);
        }

        public void Run()
        {
            gameObject.SetActive(true);

            StartCoroutine("StartGame");
        }

        IEnumerator StartGame()
        {
            SlotMachineBonusGameMoneyPopup.Clear(moneyPopupRoot);

            // The displayed total starts at the bet, and each cut adds to it.
            TotalRewardMoney = Machine.TotalBetMoney;

            if(intro != null)
            {
                bool res = intro.Play(introClip.name);

                // Waits frame by frame until the intro clip ends before showing the start object.
                while(intro.IsPlaying(introClip.name))    
                    yield return null;
            }
            
            CommonTools.SetActive(start, true);

            var Dummy = SoundSystem.Instance.PlaySound(Machine.SpecialGameStartSound);

            if(trailRenderer != null)
                trailRenderer.gameObject.SetActive(true);

            cuttingTarget.GetComponent<Collider2D>().enabled = true;

            checkLimitTime = true;
            checkTime = 0.0f;

            // Play length comes from settings indexed by the bonus symbol count, so 3 symbols
            // reads element 2; the countdown in Update only runs once checkLimitTime is set here.
            gamePlayTime = SlotMachineLogic.Instance.SpecialGameSettingsData.cuttingPlayTime[Machine.NumberOfBonusSymbols - 1];
        }

        protected override void Update()
        {
            base.Update();

            // Drain phase: each time more than decreaseGap seconds have built up, the gauge drops
            // by the amount for its current section. When the gauge reports no further decrease,
            // draining ends and the target's animation is stopped.
            if(decreaseGauge)
            {
                decreseTime += Time.deltaTime;
                if(decreseTime > decreaseGap)
                {
                    decreseTime = 0.0f;

                    gauge.Decrease(decrease[gauge.CurrentSection]);
                    cuttingTarget.DecreaseGauge(gauge.CurrentSection);

                    if(gauge.IsNoMoreDecrease)
                    {
                        decreaseGauge = false;
                        cuttingTarget.StopAni(false);
                    }
                }
            }

            if(checkLimitTime)
            {
                checkTime += Time.deltaTime;
                // Each full second lowers gamePlayTime by one and drops any leftover fraction.
                // Starting from 10, the warning sound and timer show on the ticks that leave 2 and
                // 1, and the tick that reaches 0 ends the round.
                if(checkTime >= 1.0f)
                {
                    checkTime = 0;
                    gamePlayTime--;

                    if(gamePlayTime <= 0.0f)
                    {
                        checkLimitTime = false;

                        EndCutting();
                    }
                    else if(gamePlayTime <= 2.0f)
                    {
                        var Dummy = SoundSystem.Instance.PlaySound(Machine.SpecialGameTimeSound);

                        CommonTools.SetActive(timer, true);
                    }
                }
            }

            if(fever != null)
            {
                fever.SetActive(gauge.IsFever);
            }
        }

        /// <summary>
        /// Called through SendMessage by the cutting target on each slice.
        /// </summary>
        private void Cutting()
        {
            if(gauge.IsFever)
                SoundSystem.Instance.PlaySound(Machine.SpecialGameFeverSound);

            // A new slice cancels both the active drain and any pending start of one, and the
            // Invoke at the end restarts the cuttingGap wait.
            decreaseGauge = false;
            CancelInvoke("DecreaseGauge");

            // The count and the increase use the section before the gauge rises, while the reward
            // and the popup use the section after it, which can differ when this cut crosses a
            // boundary.
            cutting[gauge.CurrentSection] += 1;

            gauge.Increase(increase[gauge.CurrentSection]);           
            cuttingTarget.IncreaseGauge(gauge.CurrentSection);

            // The reward is the bet times the section's percentage, multiplied before the integer
            // division: a bet of 150 at 3 gives 450 / 100 = 4.
            long reward = Machine.TotalBetMoney * 
                SlotMachineLogic.Instance.SpecialGameSettingsData.moneyPerCut[gauge.CurrentSection] / 100;

            // The popup lands at a random offset within plus or minus moneyPopupScale around
            // moneyPopupCenter.
            Vector3 randomPosition = new Vector3(UnityEngine.Random.Range(-moneyPopupScale.x, moneyPopupScale.x),
                UnityEngine.Random.Range(-moneyPopupScale.y, moneyPopupScale.y), 0.0f) + moneyPopupCenter;
            
             SlotMachineBonusGameMoneyPopup.Create(moneyPopupRoot, moneyPopup[gauge.CurrentSection], randomPosition, reward);
            TotalRewardMoney += reward;

            Invoke("DecreaseGauge", cuttingGap);
        }

        private void DecreaseGauge()
        {
            decreaseGauge = true;
            decreseTime = 0.0f;
        }

        /// <summary>
        /// Cancels the drain and its pending Invoke, halts the gauge and calls the target's
        /// StopAni, whose base version disables the collider, before reporting the counts.
        /// </summary>
        private void EndCutting()
        {
            if (trailRenderer != null)
                trailRenderer.gameObject.SetActive(false);

            decreaseGauge = false;
            CancelInvoke("DecreaseGauge");

            gauge.Stop();

            cuttingTarget.StopAni(true);

            PayoutRates param = new PayoutRates();
            param.Small = cutting[0];
            param.Medium = cutting[1];
            param.Large = cutting[2];

            GameNetwork.Send(GroupId.SLOT, 11u, param);
        }
    }
}
