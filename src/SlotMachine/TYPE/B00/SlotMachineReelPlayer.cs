/*
 * Coordinates all reels and pay lines: starting a spin, deciding when and how each reel stops,
 * driving the scatter and bonus fever effects, and handing control to the machine once every reel
 * has stopped. PlaySpin starts the reels with staggered delays and no spin limit. OnPlaySpin or
 * StopSpin then give them finite counts, except reels where a scatter or bonus near-win keeps them
 * going. Each stopped reel calls OnStopReel; before the last stop the player checks for near-wins
 * on kinds 10 and 11 and retunes the remaining reels, and after the last it closes the fever
 * effects and calls Machine.OnResult. Spin and fever-wheel loop sounds are each held in one field
 * and stopped on Reset and OnDestroy.
 */
using System.Collections;
using UnityEngine;
using SlotMachine.Common;
using DrareVo.Common;
using DrareVo.Util;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineReelPlayer : MonoBehaviour, global::SlotMachine.Common.ISlotReelPlayer<SlotMachineCard, SlotMachineLine>
    {
        [SerializeField]
        private SlotMachineReel[] reels = null;

        [SerializeField]
        private SlotMachineLine[] lines = null;

        [SerializeField]
        private GameObject prefabCard = null;

        [SerializeField]
        private GameObject[] prefabCardAnimation = null;

        [SerializeField]
        private Animation introFx = null;

        [SerializeField]
        private Animation uiIntroFx = null;
        
        [SerializeField]
        private Animator characterFx = null;

        [SerializeField]
        private Animation scatterFeverFx = null;

        [SerializeField]
        private Animation bonusFeverFx = null;

        private AudioSource spinPlayer = null;
        private AudioSource feverWheelSoundPlayer = null;

        protected void Awake() 
        {
            // Reels are numbered by their array order. That index selects each reel's strip and
            // result column and is passed back through OnStopReel.
            for (int i = 0; i < this.reels.Length; i++)
            {
                this.reels[i].ReelIndex = i;
            }
        }

        public int StoppedReelCount { get; set; }
        public SlotMachineReel[] Reels { get { return this.reels; } }

        public SlotMachineLine[] Lines { get { return this.lines; } }

        public GameObject PrefabCard { get { return this.prefabCard; } }
        public GameObject[] PrefabCardAnimation { get { return this.prefabCardAnimation; } }

        public Animator CharacterFx { get { return this.characterFx; } }
        public Animation ScatterFeverFx { get { return this.scatterFeverFx; } }
        public Animation BonusFeverFx { get { return this.bonusFeverFx; } }

        public Animation IntroFx { get { return this.introFx; } }

        private SlotMachineLogic Logic
        {
            get
            {
                return SlotMachineLogic.Instance;
            }
        }

        private SlotMachine Machine
        {
            get
            {
                return SlotMachineBase.Instance as SlotMachine;
            }
        }

        private SlotMachineGRC Server
        {
            get
            {
                return SlotMachineGRC.Instance;
            }
        }

        public void Reset()
        {
            this.StoppedReelCount = 0;

            // Loops over the logic's LineCount and ReelCount, so the serialized arrays must be at
            // least that long.
            for (int i = 0; i < Logic.LineCount; i++)
            {
                this.Lines[i].Reset();
            }
            
            for (int i = 0; i < Logic.ReelCount; i++)
            {
                this.Reels[i].Reset();
            }

            // The fever effects are only hidden here; ShowScatterFever and ShowBonusFever play a
            // close clip but leave the object active.
            if (null != this.ScatterFeverFx)
            {
                this.ScatterFeverFx.gameObject.SetActive(false);
            }

            if (null != this.BonusFeverFx)
            {
                this.BonusFeverFx.gameObject.SetActive(false);
            }

            this.StopSounds();
        }

        void OnDestroy()
        {
            this.StopSounds();
        }

        private void StopSounds()
        {
            this.PlayFeverSound(false);
            this.PlaySpinSound(false);
        }

        public void UpdateRandom()
        {
            for (int i = 0; i < this.Reels.Length; i++)
            {
                this.Reels[i].UpdateRandom();
            }
        }

        public void UpdateResult()
        {
            for (int i = 0; i < this.Reels.Length; i++)
            {
                this.Reels[i].UpdateResult();
            }
        }

        /// <summary>
        /// Plays the intro sound, the character trigger and the intro clips that exist, then
        /// reveals cards in row-major order, waiting IntroCardDelay after each one. After the
        /// reveals it waits the longest of the sound and clip lengths. With 3 rows, 5 reels and a
        /// 0.1 s delay, the reveals take 1.5 s; with a 2.0 s sound and a 1.5 s clip, a further 2.0
        /// s follows.
        /// </summary>
        public IEnumerator ShowIntro()
        {
            float wait = (null == this.Machine.IntroSound) ? 0.0f : this.Machine.IntroSound.length;

            // 소리 출력
            AudioSource source = SoundSystem.Instance.PlaySound(this.Machine.IntroSound, 0.0f, false, false, 1.0f);

            // 캐릭터
            this.PlayCharacter("Intro");

            if (null != this.uiIntroFx)
            {
                this.uiIntroFx.Play("Main.Intro");

                wait = Mathf.Max(this.uiIntroFx.GetClip("Main.Intro").length, wait);
            }

            // 카드 이벤트
            if (this.IntroFx != null)
            {
                this.IntroFx.Play("REELPLAYER.Intro");

                wait = Mathf.Max(this.IntroFx.GetClip("REELPLAYER.Intro").length, wait);
            }

            SlotMachineCard[,] cards = this.FindVisibleCards();

            for (int row = 0; row < Logic.RowCount; row++)
            {
                for (int reel = 0; reel < Logic.ReelCount; reel++)
                {
                    float delay = cards[row, reel].ShowIntro();
                    
                    yield return new WaitForSeconds(Logic.IntroCardDelay);
                }
            }

            yield return new WaitForSeconds(wait);
        }

        public void Show()
        {
            // 캐릭터
            this.PlayCharacter("Intro");

            if (this.IntroFx != null)
            {
                this.IntroFx.Play("REELPLAYER.Show");
            }
        }

        /// <summary>
        /// uiIntroFx takes precedence; the IntroFx open clip plays only when no uiIntroFx is
        /// assigned and the clip exists.
        /// </summary>
        public void Open()
        {
            if (null != this.uiIntroFx)
            {
                if (this.Machine.IsRunSpecialGame)
                {
                    this.uiIntroFx.Play("SPECIALGAME.End");
                }
                else
                {
                    this.uiIntroFx.Play("BONUSGAME.End");
                }
            }
            else if (this.IntroFx != null)
            {
                if (null != this.IntroFx.GetClip("REELPLAYER.Open"))
                {
                    this.IntroFx.Play("REELPLAYER.Open");
                }
            }
        }

        /// <summary>
        /// With uiIntroFx assigned and a special game running, nothing plays.
        /// </summary>
        public void Close()
        {
            if (null != this.uiIntroFx)
            {
                if (false == this.Machine.IsRunSpecialGame)
                {
                    this.uiIntroFx.Play("BONUSGAME.Intro");
                }
            }
            else if (this.IntroFx != null)
            {
                if (null != this.IntroFx.GetClip("REELPLAYER.Close"))
                {
                    this.IntroFx.Play("REELPLAYER.Close");
                }
            }
        }

        /// <summary>
        /// Builds a [row, reel] grid by placing each reel's visible column into column i.
        /// </summary>
        public SlotMachineCard[,] FindVisibleCards()
        {
            SlotMachineCard[,] resultCards = new SlotMachineCard[Logic.RowCount, Logic.ReelCount];

            for (int i = 0; i < Logic.ReelCount; i++)
            {
                SlotMachineCard[] visibleCards = this.Reels[i].VisibleCards;

                for (int j = 0; j < Logic.RowCount; j++)
                {
                    resultCards[j, i] = visibleCards[j];
                }
            }

            return resultCards;
        }

        /// <summary>
        /// True as long as any reel reports playing, including reels whose delayed start is still
        /// pending.
        /// </summary>
        public bool IsPlayReels()
        {
            for (int i = 0; i < Logic.ReelCount; i++)
            {
                if (this.Reels[i].IsPlay())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any current loop is stopped first, so calling with true restarts the spin sound instead
        /// of layering a second one.
        /// </summary>
        public void PlaySpinSound(bool play)
        {
            if (this.spinPlayer != null)
            {
                SoundSystem.Instance.StopSound(this.spinPlayer, false);
                this.spinPlayer = null;
            }

            if (play == true)
            {
                this.spinPlayer = SoundSystem.Instance.PlaySound(this.Machine.SpinSound, 0.0f, true, false, 1.0f);
            }
        }

        /// <summary>
        /// Every reel's limit becomes one more than reel 0's count, and the negative delay and
        /// speed keep them running at their current speed. If reel 0 is at 7, the limit is 8, and a
        /// reel still at 6 spins twice more.
        /// </summary>
        public void StopSpin()
        {
            for (int i = 0; i < Logic.ReelCount; i++)
            {
                this.Reels[i].Play(-1, -1, Reels[0].CurrentSpinCount + 1);
            }
        }

        /// <summary>
        /// Reel i starts after SpinDelay × i seconds, so with 0.1 the fifth reel starts at 0.4 s.
        /// int.MaxValue keeps each reel spinning until OnPlaySpin or StopSpin sets a limit.
        /// </summary>
        public void PlaySpin()
        {
            this.PlaySpinSound(true);

            if (this.Machine.FreeSpinState(this.Machine.State))
            {
                this.PlayCharacter("FreeSpin");
            }
            else
            {
                this.PlayCharacter("Spin");
            }

            for (int i = 0; i < Logic.ReelCount; i++)
            {
                this.Reels[i].Play(Logic.SpinDelay * i, Logic.CurrentSpinSpeed, int.MaxValue);
            }
        }

        public void OnPlaySpin()
        {
            // The limit is Logic.SpinCount, or one past reel 0's count if that already reached it.
            // With SpinCount 10 and reel 0 at 12, the limit becomes 13.
            int spinCount = (Reels[0].CurrentSpinCount < Logic.SpinCount) ? Logic.SpinCount : Reels[0].CurrentSpinCount + 1;

            for (int i = 0; i < Logic.ReelCount; i++)
            {
                // A reel reaching one less than the pay count for kind 10 or 11 keeps an unlimited
                // count, so OnStopReel decides later when it stops.
                bool scatter = Logic.ScatterCount(i) >= Logic.PayCount(10) - 1;
                bool bonus = Logic.BonusCount(i) >= Logic.PayCount(11) - 1;

                this.Reels[i].Play(
                    -1,
                    -1,
                    (scatter || bonus) ? int.MaxValue : spinCount
                );
            }
        }

        /// <summary>
        /// On the last reel the counter goes back to 0 before OnResult, ready for the next spin.
        /// Every earlier stop cuts the spin loop sound.
        /// </summary>
        public void OnStopReel(SlotMachineReel reel)
        {
            this.StoppedReelCount++;

            if (this.StoppedReelCount < Logic.ReelCount)
            {
                this.PlaySpinSound(false);
                this.OnStopReel(reel.ReelIndex);
            }
            else
            {
                this.StoppedReelCount = 0;
                this.OnResult();
            }
        }

        /// <summary>
        /// Reads the scatter and bonus counts for the next reel index. When one reaches one less
        /// than its pay count, matching cards on the stopped reels start their fever effect.
        /// </summary>
        private void OnStopReel(int reelIndex)
        {
            int scatterCount = Logic.ScatterCount(reelIndex + 1);
            int bonusCount = Logic.BonusCount(reelIndex + 1);
            bool scatter = scatterCount >= Logic.PayCount(10) - 1;
            bool bonus = bonusCount >= Logic.PayCount(11) - 1;
            
            for (int i = 0; i <= reelIndex; i++)
            {
                foreach (SlotMachineCard card in Reels[i].VisibleCards)
                {
                    if (scatter && card.Kind == 10)
                    {
                        card.ScatterFever(scatterCount);
                    }

                    if (bonus && card.Kind == 11)
                    {
                        card.BonusFever(bonusCount);
                    }
                }
            }

            if (scatter)
            {
                // The remaining reels change speed by count / (ReelCount - 1) - 0.4. With 5 reels,
                // a count of 2 adds 0.1 and a count of 1 subtracts 0.15. Only the next reel gets
                // count + 1 extra spins; later ones stay unlimited, so they stop one at a time as
                // each stop repeats this check.
                for (int i = reelIndex + 1; i < Logic.ReelCount; i++)
                {
                    this.Reels[i].Play(
                        -1,
                        this.Reels[i].CurrentSpinSpeed + ((float)scatterCount / (float)(Logic.ReelCount - 1) - 0.4f),
                        (i == reelIndex + 1) ? Reels[i].CurrentSpinCount + scatterCount + 1 : int.MaxValue
                    );
                }

                this.ShowScatterFever(true, reelIndex + 1);

                // Vibration and the fever sound fire only when the count for the next index is
                // higher than the count for the stopped reel.
                if (Logic.ScatterCount(reelIndex) < scatterCount)
                {
                    ZalbeZaMono<NmVibration>.Instance.Vibrate(100, 1);
                    AudioSource source = SoundSystem.Instance.PlaySound(this.Machine.FeverMadeSound, 0.0f, false, false, 1.0f);
                }
            }

            if (bonus)
            {
                // These Play calls run after the scatter ones, so their speed and count win when
                // both near-wins apply.
                for (int i = reelIndex + 1; i < Logic.ReelCount; i++)
                {
                    this.Reels[i].Play(
                        -1,
                        this.Reels[i].CurrentSpinSpeed + ((float)bonusCount / (float)(Logic.ReelCount - 1) - 0.4f),
                        (i == reelIndex + 1) ? Reels[i].CurrentSpinCount + bonusCount + 1 : int.MaxValue
                    );
                }

                this.ShowBonusFever(true, reelIndex + 1);

                if (Logic.BonusCount(reelIndex) < bonusCount)
                {
                    ZalbeZaMono<NmVibration>.Instance.Vibrate(100, 1);
                    AudioSource source = SoundSystem.Instance.PlaySound(this.Machine.FeverMadeSound, 0.0f, false, false, 1.0f);
                }
            }
        }

        /// <summary>
        /// Both fever effects are closed before the machine receives the result.
        /// </summary>
        private void OnResult()
        {
            this.ShowBonusFever(false, -1);
            this.ShowScatterFever(false, -1);

            this.Machine.OnResult(true);
        }

        /// <summary>
        /// index picks the reel whose x position the effect moves to. Stopping first and then
        /// queuing Open and Run makes Run follow Open from a fresh start.
        /// </summary>
        public void ShowScatterFever(bool show, int index)
        {
            if (null == this.ScatterFeverFx)
            {
                return;
            }

            if (show == true)
            {
                this.ScatterFeverFx.gameObject.SetActive(true);
                this.ScatterFeverFx.transform.localPosition = new Vector3(
                    this.Reels[index].transform.localPosition.x,
                    this.ScatterFeverFx.transform.localPosition.y,
                    this.ScatterFeverFx.transform.localPosition.z
                );

                this.ScatterFeverFx.Stop();

                AnimationState animState = this.ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");

                this.ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");

                this.PlayFeverSound(true);
            }
            else
            {
                if (this.ScatterFeverFx.gameObject.activeSelf)
                {
                    this.ScatterFeverFx.Play("REELPLAYER.Fever.Close");

                    this.PlayFeverSound(false);

                    // Scatter cards keep their fever effect only when the logic reports a scatter
                    // was made.
                    if (!Logic.IsMadeScatter())
                    {
                        for (int i = 0; i < Logic.ReelCount; i++)
                        {
                            foreach (SlotMachineCard card in this.Reels[i].VisibleCards)
                            {
                                if (card.Kind == 10)
                                {
                                    card.StopFever();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like ShowScatterFever, but for kind 11 and the bonus effect.
        /// </summary>
        public void ShowBonusFever(bool show, int index)
        {
            if (null == this.BonusFeverFx)
            {
                return;
            }

            if (show == true)
            {
                this.BonusFeverFx.gameObject.SetActive(true);
                this.BonusFeverFx.transform.localPosition = new Vector3(
                    this.Reels[index].transform.localPosition.x,
                    this.BonusFeverFx.transform.localPosition.y,
                    this.BonusFeverFx.transform.localPosition.z
                );

                this.BonusFeverFx.Stop();

                AnimationState animState = this.BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
                AnimationState animStateRoop = this.BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");

                this.PlayFeverSound(true);
            }
            else
            {
                if (this.BonusFeverFx.gameObject.activeSelf)
                {
                    this.BonusFeverFx.Play("REELPLAYER.Fever.Close");

                    this.PlayFeverSound(false);

                    if (!Logic.IsMadeBonus())
                    {
                        for (int i = 0; i < Logic.ReelCount; i++)
                        {
                            foreach (SlotMachineCard card in this.Reels[i].VisibleCards)
                            {
                                if (card.Kind == 11)
                                {
                                    card.StopFever();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A play request while a loop already exists keeps it, so scatter and bonus share one
        /// fever loop, and closing either effect stops it for both.
        /// </summary>
        public void PlayFeverSound(bool play)
        {
            if (play == true)
            {
                if (this.feverWheelSoundPlayer == null)
                {
                    this.feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.FeverWheelSound, 0.0f, true, true, 1.0f);
                }
            }
            else if (this.feverWheelSoundPlayer != null)
            {
                SoundSystem.Instance.StopSound(this.feverWheelSoundPlayer, false);
                this.feverWheelSoundPlayer = null;
            }
        }

        public float ActivatePayLine(SlotMachineCard[,] resultCards)
        {
            float delay = 0.0f;

            for (int i = 0; i < Logic.ResultRank.Count; i++)
            {
                SlotMachineLogic.RankInfo rankInfo = Logic.ResultRank[i];
                
                if (rankInfo.rank != SlotMachineLogic.Rank.Line)
                {
                    continue;
                }

                for (int j = 0; j < rankInfo.count; j++)
                {
                    resultCards[Logic.LineRule[rankInfo.line, j], j].Activate();
                }

                delay = this.Lines[rankInfo.line].Activate();
            }

            return (delay > 0.0f) ? delay : 0.1f;
        }

        /// <summary>
        /// Lines below the machine's bet line count are shown and the rest reset, so with show
        /// false every line is reset.
        /// </summary>
        public void ShowPayLine(bool show)
        {
            for (int i = 0; i < Logic.LineCount; i++)
            {
                if (show == true && i < this.Machine.BetLineCount)
                {
                    this.Lines[i].Show(true);
                }
                else
                {
                    this.Lines[i].Reset();
                }
            }
        }

        /// <summary>
        /// Activates the character object before setting the trigger.
        /// </summary>
        public void PlayCharacter(string action)
        {
            if (null != this.CharacterFx)
            {
                this.CharacterFx.gameObject.SetActive(true);
                this.CharacterFx.SetTrigger(action);
            }
        }
    }
}
