/*
 * Coordinates all reels: it starts them staggered with unbounded spin counts, later gives them
 * finite counts so they stop, and counts the stops each reel reports so the machine's result fires
 * after the last one. At each stop it checks the scatter and bonus counts, and when one more
 * symbol would reach the paying count it speeds up and lengthens the remaining reels, shows a
 * fever effect over the next reel and plays fever sounds. It also owns the looping spin and fever
 * sounds, the intro sequence, pay line highlighting and character animator triggers.
 */
using UnityEngine;
using System.Collections;

using DrareVo.Common;
using DrareVo.Util;

using System.Collections.Generic;

using SlotMachine.Common;

namespace SlotMachine.TYPE.G00
{
    public class SlotMachineReelPlayer : MonoBehaviour
    {
        public int FeverSoundIndex { get; set; }
        /// <summary>
        /// Stops reported in the current spin; it returns to 0 after the last reel and in Reset.
        /// </summary>
        public int StoppedReelCount{ get; set; }

        [SerializeField]
        SlotMachineReel[] reels;

        [SerializeField]
        SlotMachineLine[] lines;

        [SerializeField]
        GameObject prefabCard;

        [SerializeField]
        GameObject[] prefabCardAnimation;

        [SerializeField]
        Animation introFx;
        [SerializeField]
        Animator characterFx;
        [SerializeField]
        Animation scatterFeverFx;
        [SerializeField]
        Animation bonusFeverFx;

        /// <summary>
        /// Looping sound handles, kept so the matching stop call can end them and cleared
        /// afterwards, so that a second stop call does nothing.
        /// </summary>
        AudioSource spinPlayer = null;
        AudioSource feverWheelSoundPlayer = null;

        protected void Awake()
        {
            if(reels != null && reels.Length <= 0){}
            // Each reel takes its array position as its index, which it uses to read its column of
            // the reel and result tables.
            for(int i = 0; i < reels.Length; i++)
                reels[i].ReelIndex = i;

            if(lines != null && lines.Length <= 0){}
            if(prefabCard == null){}
        }

        public SlotMachineReel[] Reels{ get{ return reels;}}
        public SlotMachineLine[] Lines{ get{ return lines;}}
        public GameObject PrefabCard{ get{ return prefabCard;}}
        public GameObject[] PrefabCardAnimation{ get{ return prefabCardAnimation;}}
        public Animator CharacterFx{ get{ return characterFx;}}
        public Animation ScatterFeverFx{ get{ return scatterFeverFx;}}
        public Animation BonusFeverFx{ get{ return bonusFeverFx;}}
        public Animation IntroFx{ get{ return introFx;}}

        SlotMachineSound Sound{ get{ return SlotMachineSound.Instance;}}
        SlotMachineLogic Logic{ get{ return SlotMachineLogic.Instance;}}
        SlotMachine Machine{ get { return SlotMachineBase.Instance as SlotMachine; } }
        SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }
        
        /// <summary>
        /// The loops run to Logic.LineCount and Logic.ReelCount, not to the array lengths, so the
        /// serialized arrays must hold at least that many entries.
        /// </summary>
        public void Reset()
        {
            this.StoppedReelCount = 0;
            this.FeverSoundIndex = 0;

            for (int i = 0; i < Logic.LineCount; i++)
                this.Lines[i].Reset();
            for (int i = 0; i < Logic.ReelCount; i++)
                this.Reels[i].Reset();

            if (this.ScatterFeverFx != null)
                this.ScatterFeverFx.gameObject.SetActive(false);
            if (this.BonusFeverFx != null)
                this.BonusFeverFx.gameObject.SetActive(false);

            StopSounds();
        }
        void OnDestroy()
        {
            StopSounds();
        }

        void StopSounds()
        {
            PlayFeverSound(false);
            PlaySpinSound(false);
        }

        public void UpdateRandom()
        {
            for (int i = 0; i < Reels.Length; i++)
                Reels[i].UpdateRandom();
        }

        public void UpdateResult()
        {
            for(int i = 0; i < Reels.Length; i++)
            {
                Reels[i].UpdateResult();
            }
        }

        /// <summary>
        /// Coroutine: after the intro sound and character trigger, it waits for the intro clip plus
        /// IntroDelay when an intro effect exists. It then starts each visible card's intro one at
        /// a time, row by row from left to right, IntroCardDelay apart.
        /// </summary>
        public IEnumerator ShowIntro()
        {
            SoundSystem.Instance.PlaySound(Sound.IntroSound.clip, 0f, false, false, 1f);

            PlayCharacter("Intro");
            if(IntroFx != null)
            {
                IntroFx.Play("REELPLAYER.Intro");
                yield return new WaitForSeconds(IntroFx.GetClip("REELPLAYER.Intro").length + Logic.IntroDelay);
            }
            
            SlotMachineCard[,] cards = FindVisibleCards();
            for (int i = 0; i < Logic.RowCount; i++)
            {
                for (int j = 0; j < Logic.ReelCount; j++)
                {
                    float delay = cards[i,j].ShowIntro();
                    yield return new WaitForSeconds(Logic.IntroCardDelay);
                }
            }            
        }

        public void Show(bool show)
        {
            if (show)
            {
                gameObject.SetActive(true);
                PlayCharacter("Intro");
                if (this.IntroFx != null)
                    this.IntroFx.Play("REELPLAYER.Show");
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Transposes each reel's column of visible cards into a [row, reel] grid, so cards[r, c]
        /// is row r of reel c.
        /// </summary>
        public SlotMachineCard[,] FindVisibleCards()
        {
            SlotMachineCard[,] cards = new SlotMachineCard[Logic.RowCount, Logic.ReelCount];
            for (int i = 0; i < Logic.ReelCount; i++)
            {
                SlotMachineCard[] reelCards = Reels[i].VisibleCards;
                for(int j = 0; j < Logic.RowCount; j++)
                    cards[j, i] = reelCards[j];
            }
            return cards;
        }

        public bool IsPlayReels()
        {
            for (int i = 0; i < Logic.ReelCount; i++)
                if (Reels[i].IsPlay())
                    return true;

            return false;
        }
        
        /// <summary>
        /// Any current spin loop is stopped first, so passing true restarts the loop instead of
        /// stacking a second one.
        /// </summary>
        public void PlaySpinSound(bool play)
        {
            if (spinPlayer != null){
                SoundSystem.Instance.StopSound(spinPlayer, true);
                spinPlayer = null;
            }
            if(play){
                spinPlayer = SoundSystem.Instance.PlaySound(Sound.SpinWheelSound.clip, 0f, true, false, 1f);
            }
        }

        /// <summary>
        /// Gives every reel a target of reel 0's count plus one without restarting it, so each reel
        /// stops when it reaches that count and reels that started later reach it later.
        /// </summary>
        public void StopSpin()
        {
            for (int i = 0; i < Logic.ReelCount; ++i)
                this.Reels[i].Play(-1f, -1f, this.Reels[0].CurrentSpinCount + 1); 
        }

        /// <summary>
        /// Reels start SpinDelay apart with int.MaxValue spins, so they keep spinning until
        /// StopSpin or OnPlaySpin sets a finite count; with SpinDelay 0.2, reel 2 starts after 0.4
        /// seconds.
        /// </summary>
        public void PlaySpin()
        {
            PlaySpinSound(true);
            if (Machine.FreeSpinState(this.Machine.State))
            {
                this.PlayCharacter("FreeSpin");
            }
            else
            {
                this.PlayCharacter("Spin");
            }

            for (int i = 0; i < Logic.ReelCount; ++i)
                this.Reels[i].Play(Logic.SpinDelay * i, Logic.CurrentSpinSpeed, int.MaxValue);
        }

        public void OnPlaySpin()
        {
            // Uses Logic.SpinCount unless reel 0 has already reached it, and then one more than
            // reel 0's count: SpinCount 10 with a count of 12 gives 13.
            int spinCount = ((Reels[0].CurrentSpinCount >= Logic.SpinCount) ? Reels[0].CurrentSpinCount + 1 : Logic.SpinCount);

            for (int i = 0; i < Logic.ReelCount; ++i)
            {
                // A reel whose scatter count, or bonus count outside free spins, is at least one
                // below the paying count stays unbounded, so OnStopReel can give it a finite count
                // later.
                bool scatter = Logic.ScatterCount(i) >= Logic.PayCount(11) - 1;
                bool bonus = !Machine.FreeSpinState() && Logic.BonusCount(i) >= Logic.PayCount(12) - 1;
                
                this.Reels[i].Play(-1,-1,scatter || bonus ? int.MaxValue : spinCount);
            }
        }

        /// <summary>
        /// Each stop before the last ends the spin loop and runs the fever check for the next
        /// reels. The last stop zeroes the counter before OnResult, so the next spin counts from
        /// zero.
        /// </summary>
        public void OnStopReel(SlotMachineReel reel)
        {
            // A tournament's time-out resets the machine and shows its result: later stops count no more.
            if (SlotMachineCommon.IsTournament() && TOURNAMENT.TNMTGameMain.IsTimeOut) return;
            StoppedReelCount++;
            if (StoppedReelCount < Logic.ReelCount)
            {
                PlaySpinSound(false);
                OnStopReel(reel.ReelIndex);
            }
            else
            {
                StoppedReelCount = 0;
                OnResult();
            }
        }

        /// <summary>
        /// Counts are read for reelIndex + 1 and compared against the paying count minus one; bonus
        /// is ignored during free spins. Cards of the matching kind on every stopped reel start
        /// their fever effect.
        /// </summary>
        void OnStopReel(int reelIndex)
        {
            int result = Logic.ScatterCount(reelIndex + 1);
            int bonus = Logic.BonusCount(reelIndex + 1);           

            bool scatter = result >= Logic.PayCount(11) - 1;
            bool playBonusWheel = !Machine.FreeSpinState() && bonus >= Logic.PayCount(12) - 1;

            for (int i = 0; i <= reelIndex; i++)
            {
                SlotMachineCard[] cards = Reels[i].VisibleCards;
                foreach (SlotMachineCard card in cards)
                {
                    if (scatter && card.Kind == 11)
                    {
                        float delay = card.ScatterFever(result);
                    }

                    if (playBonusWheel && card.Kind == 12)
                    {
                        card.BonusFever(bonus);
                    }

                }
            }

            if (scatter)
            {
                for (int i = reelIndex + 1; i < Logic.ReelCount; i++)
                {
                    // The speed grows with the count: with 5 reels and result 3, each remaining
                    // reel gets 3/4 - 0.4 = 0.35 added. Only the next reel gets a finite count,
                    // its current count plus result plus one, so the reels after it stay unbounded
                    // until their own turn.
                    Reels[i].Play(-1f, Reels[i].CurrentSpinSpeed + ((float)result / (Logic.ReelCount - 1) - 0.4f), i == reelIndex + 1 ? Reels[i].CurrentSpinCount + result + 1 : int.MaxValue);
                }
                ShowScatterFever(true,reelIndex+1);

                // Vibration and the made sound fire only when the count grew from the previous
                // index. FeverMadeSound[result-1] is picked by the count and skipped when the
                // array is too short.
                if (Logic.ScatterCount(reelIndex) < result)
                {

                    ZalbeZaMono<NmVibration>.Instance.Vibrate(100,1);
                    if(Sound.FeverMadeSound.Length >= result)
                    {
                        AudioSource temp = SoundSystem.Instance.PlaySound(Sound.FeverMadeSound[result-1].clip,0f,false,false,1f);
                    }
                }
            }

            if (playBonusWheel)
            {
                for (int i = reelIndex + 1; i < Logic.ReelCount; i++)
                {
                    Reels[i].Play(-1f, Reels[i].CurrentSpinSpeed + ((float)bonus / (Logic.ReelCount - 1) - 0.4f), i == reelIndex + 1 ? Reels[i].CurrentSpinCount + bonus + 1 : int.MaxValue);
                }
                ShowBonusFever(true,reelIndex+1);

                if (Logic.BonusCount(reelIndex) < bonus)
                {
                    ZalbeZaMono<NmVibration>.Instance.Vibrate(100,1);
                    if(Sound.FeverMadeSound.Length >= bonus)
                    {
                        AudioSource temp = SoundSystem.Instance.PlaySound(Sound.FeverMadeSound[bonus-1].clip,0f,false,false,1f);
                    }
                }
            }
        }
        /// <summary>
        /// Closing both fever effects also stops the fever loop before the result goes to the
        /// machine.
        /// </summary>
        void OnResult()
        {
            ShowBonusFever(false, -1);
            ShowScatterFever(false, -1);

            Machine.OnResult(SlotMachine.PlayMode.Playing);
        }
        
        /// <summary>
        /// Moves the effect over the reel at index along x only, keeping its own y and z, then
        /// restarts it with the open clip queued before the run clip. Hiding plays the close clip
        /// only when the effect is active and leaves the object active.
        /// </summary>
        public void ShowScatterFever(bool show, int index)
        {
            if (show)
            {
                if (this.ScatterFeverFx != null)
                {
                    this.ScatterFeverFx.gameObject.SetActive(true);
                    this.ScatterFeverFx.transform.localPosition = new Vector3(this.Reels[index].transform.localPosition.x,
                        this.ScatterFeverFx.transform.localPosition.y, this.ScatterFeverFx.transform.localPosition.z);

                    this.ScatterFeverFx.Stop();
                    AnimationState temp = this.ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
                    AnimationState temp2 = this.ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");
                }
            }
            else
            {
                if (this.ScatterFeverFx != null)
                {
                    if (this.ScatterFeverFx.gameObject.activeSelf)
                    {
                        bool temp = this.ScatterFeverFx.Play("REELPLAYER.Fever.Close");
                    }
                }
            }
            PlayFeverSound(show);
        }

        public void ShowBonusFever(bool show, int index)
        {
            if (show)
            {
                if (this.BonusFeverFx != null)
                {
                    this.BonusFeverFx.gameObject.SetActive(true);
                    this.BonusFeverFx.transform.localPosition = new Vector3(this.Reels[index].transform.localPosition.x,
                        this.BonusFeverFx.transform.localPosition.y, this.BonusFeverFx.transform.localPosition.z);
                    this.BonusFeverFx.Stop();
                    AnimationState temp = this.BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
                    AnimationState temp2 = this.BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");
                }
            }
            else
            {
                if (this.BonusFeverFx != null)
                {
                    if (this.BonusFeverFx.gameObject.activeSelf)
                    {
                        this.BonusFeverFx.Play("REELPLAYER.Fever.Close");
                    }
                }
            }
            PlayFeverSound(show);
        }

        /// <summary>
        /// Starting does nothing while a fever loop already plays, and it stops the spin loop
        /// before the fever loop begins.
        /// </summary>
        public void PlayFeverSound(bool play)
        {
            if (play)
            {
                if (feverWheelSoundPlayer == null)
                {
                    PlaySpinSound(false);
                    feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(Sound.FeverWheelSound.clip, 0f, true, true, 1f);
                }
            }
            else
            {
                if (feverWheelSoundPlayer != null)
                {
                    SoundSystem.Instance.StopSound(feverWheelSoundPlayer, false);
                    feverWheelSoundPlayer = null;
                }
            }
        }

        /// <summary>
        /// For each line rank, lights the first count cards along the line, with LineRule[line, j]
        /// giving the row in reel j, then activates the line. Returns the value from the last line
        /// activated, or 0.1 when there is none or that value is not positive.
        /// </summary>
        public float ActivatePayLine(SlotMachineCard[,] resultCards)
        {
            float speed = 0f;

            for (int i = 0; i < Logic.ResultRank.Count; i++)
            {
                SlotMachineLogic.RankInfo rankInfo = Logic.ResultRank[i];
                
                if (rankInfo.rank == SlotMachineLogic.Rank.Line)
                {
                    for(int j = 0; j < rankInfo.count; j++)
                    {
                        resultCards[Logic.LineRule[rankInfo.line, j], j].Activate();
                    }
                    speed = Lines[rankInfo.line].Activate();
                }
            }

            return speed > 0 ? speed : 0.1f;
        }

        /// <summary>
        /// Lines below the machine's bet line count are shown and the rest are reset; passing false
        /// resets every line.
        /// </summary>
        public void ShowPayLine(bool show)
        {
            for (int i = 0; i < Logic.LineCount; i++)
            {
                if (show && i < Machine.BetLineCount)
                    Lines[i].Show(true);
                else
                    Lines[i].Reset();
            }
        }

        /// <summary>
        /// Activates the character object each time before firing the named trigger; does nothing
        /// without an animator.
        /// </summary>
        public void PlayCharacter(string action)
        {
            if(CharacterFx != null)
            {
                CharacterFx.gameObject.SetActive(true);
                CharacterFx.SetTrigger(action);
            }
        }
    }
}
