/*
 * Runs a multi-stage bonus round. PlayGame locks every stage from the current index onward, sets
 * the starting money and multiple, and schedules OnClickStage, which starts OnStartGameStage to
 * move the ship and unlock the current stage. OnResult waits for the stage's own reveal, then
 * replaces index, money, multiple and final reward with the values passed in. Depending on the
 * machine state it either ends the round with the win or lose sequence and calls
 * Machine.OnResult(true), or runs OnStageClear, which shows the reward and schedules the next
 * OnClickStage. Multiples and item Depth values are stored in hundredths: money × multiple / 100.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;

namespace SlotMachine.TYPE.A00
{
    /// <summary>
    /// 슬롯머신 보너스 게임 컨트롤러
    /// </summary>
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineBonusGame")]
    public class SlotMachineBonusGame : MonoBehaviour
    {
        /// <summary>
        /// 우주선 돌아가는 fx 애니메이션
        /// </summary>
        [SerializeField]
        private Animation shipFx;

        /// <summary>
        /// 마지막 도착 완료 fx
        /// </summary>
        [SerializeField]
        private GameObject finalStage;

        /// <summary>
        /// 게임오버시 성공 fx
        /// </summary>
        [SerializeField]
        private GameObject gameOverWin;

        /// <summary>
        /// 게임 오버시 실패 fx
        /// </summary>
        [SerializeField]
        private GameObject gameOverLose;

        /// <summary>
        /// 보너스 게임 스테이지 오브젝트
        /// </summary>
        [SerializeField]
        private SlotMachineBonusGameStage[] gameStages;

        /// <summary>
        /// 보상 프리팹 오브젝트
        /// </summary>
        [SerializeField]
        private GameObject rewardContainer;

        /// <summary>
        /// 보상 라벨
        /// </summary>
        [SerializeField]
        private UILabel[] rewardLabel;

        /// <summary>
        /// 획득 점수 표시용 라벨
        /// </summary>
        [SerializeField]
        private UILabel scoreCalculatorLabel;

        /// <summary>
        /// 획득 점수 스프라이트 표시 텍스트
        /// </summary>
        [SerializeField]
        private UIMoneySpriteText scoreResult;

        /// <summary>
        /// 파이널 머니 스프라이트 표시 텍스트
        /// </summary>
        [SerializeField]
        private UIMoneySpriteText finalResult;

        /// <summary>
        /// 파이널 시드 머니 표시 텍스트
        /// </summary>
        [SerializeField]
        private UIMoneySpriteText finalSeedMoney;

        /// <summary>
        /// 현재 보너스게임 스테이지 
        /// </summary>
        private int currentGameStageIndex = 0;

        /// <summary>
        /// 누적 머니
        /// </summary>
        private long accumulatedMoney = 0;

        /// <summary>
        /// 누적 배수
        /// </summary>
        private int accumulatedMultiple = 0;

        /// <summary>
        /// 보너스게임 도달시 보상받을 머니
        /// </summary>
        private long finalRewardMoney = 0;

        /// <summary>
        /// 계산값 포멧
        /// </summary>
        [SerializeField]
        private string scoreFormat = "{0}  [C0A984]x[-]  {1}  [C0A984]=[-]";

        /// <summary>
        /// Last revealed item, set by OnResult. Width selects its kind (money, multiple or hurdle)
        /// and Depth carries its value in hundredths. OnStageClear, OnGameOverWin and Reward read
        /// it.
        /// </summary>
        private Metrics2 currentItem = new Metrics2();

        #region Unity Event

        protected void Awake()
        {
        }
        #endregion

        #region Property

        /// <summary>
        /// Returns a instance of SlotMachineLogic
        /// </summary>
        private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }

        /// <summary>
        /// The "as" cast yields null if the shared instance is not this SlotMachine type.
        /// </summary>
        private SlotMachine Machine { get { return SlotMachine.Instance as SlotMachine; } }

        /// <summary>
        /// Returns a instance of SlotMachineGRC
        /// </summary>
        private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

        /// <summary>
        /// These public setters let OnRestore and OnResult overwrite round state wholesale with the
        /// values their callers pass.
        /// </summary>
        public long AccumulatedMoney { get { return accumulatedMoney; } set { accumulatedMoney = value; } }

        public int AccumulatedMultiple { get { return accumulatedMultiple; } set { accumulatedMultiple = value; } }

        public long FinalRewardMoney { get { return finalRewardMoney; } set { finalRewardMoney = value; } }

        public Metrics2 CurrentItem { get { return currentItem; } set { currentItem = value; } }

        /// <summary>
        /// 현재 보너스 게임 스테이지
        /// </summary>
        public int CurrentGameStageIndex { get { return currentGameStageIndex; } set { currentGameStageIndex = value; } }

        /// <summary>
        /// 현재 보너스게임 정보 반환
        /// </summary>
        public SlotMachineBonusGameStage CurrentGameStage { get{ return gameStages[CurrentGameStageIndex]; } }

        /// <summary>
        /// 최종껀지 확인
        /// </summary>
        public bool IsFinalStage
        {
            // Compares against Logic.BonusGameStageCount rather than gameStages.Length. For
            // example, with 5 stages this is true at index 4.
            get { return CurrentGameStageIndex == (Logic.BonusGameStageCount - 1); }
        }

        /// <summary>
        /// 마지막 스테이지 클리어 확인 
        /// </summary>
        public bool IsClearLastStage
        {
            // True once the index has moved past the last stage, for example index 5 with 5
            // stages. CurrentGameStage must not be read then if gameStages holds exactly that many
            // entries.
            get { return CurrentGameStageIndex >= Logic.BonusGameStageCount; }
        }

        /// <summary>
        /// Returns to stage 0 with zero money and multiple, hides every result object and
        /// deactivates this object. finalRewardMoney and currentItem keep their values.
        /// </summary>
        public void Reset()
        {
            currentGameStageIndex = 0;
            accumulatedMoney = 0;
            accumulatedMultiple = 0;
            scoreResult.Reset();
            finalResult.Reset();
            finalSeedMoney.Reset();

            for (int index = 0; index < gameStages.Length; index++)
            {
                gameStages[index].Reset();
            }

            finalStage.SetActive(false);
            gameOverWin.SetActive(false);
            gameOverLose.SetActive(false);
            rewardContainer.SetActive(false);
            gameObject.SetActive(false);
        }
        #endregion

        public void PlayGame()
        {
            gameObject.SetActive(true);

            // Stages before the current index are shown unlocked and the rest locked, so a
            // restored round resumes at its stage. The returned delays are not waited on.
            for (int index = 0; index < currentGameStageIndex; index++)
            {
                float start = gameStages[index].UnlockStage();
            }

            for (int index = currentGameStageIndex; index < gameStages.Length; index++)
            {
                float start = gameStages[index].LockStage();
            }

            // Money never starts below the total bet. A larger restored amount stays; a fresh
            // round at 0 starts at TotalBetMoney.
            if (AccumulatedMoney > Machine.TotalBetMoney)
            {
                AccumulatedMoney = AccumulatedMoney;
            }
            else
            {
                AccumulatedMoney = Machine.TotalBetMoney;
            }
            // Keeps the larger of the stored multiple and the logic's bonus multiple, truncated to
            // int.
            AccumulatedMultiple = Mathf.Max(AccumulatedMultiple, (int)Logic.RewardBonusGame());

            // A speed of -1 plays the current stage's ship clip backwards. At index 0 that is clip
            // "BONUSGAME.ShipMove.00".
            MovingShip(-1.0f);
            UpdateResultScore();
            CurrentGameStage.EnableStage = true;

            Machine.PlayBGM(GameCue.SMA00S_BonusGameStart);

            // The final stage advances at once. Other stages advance after 5 seconds, or earlier
            // on a click or Space press.
            Invoke("OnClickStage", IsFinalStage?0.0f:5.0f);
        }

        #region Game Event
        public void OnClickStage()
        {
            // Cancelling first stops the scheduled call from firing again after a manual trigger.
            CancelInvoke("OnClickStage");

            //다음 스테이지로 이동
            if (!gameObject.activeInHierarchy)
            {
                // The pending Invoke can still fire after Reset has deactivated the object.
                // StartCoroutine cannot run on an inactive object, so the call stops here.
                return;
            }

            StartCoroutine(OnStartGameStage());
        }

        public IEnumerator OnStartGameStage()
        {
            // Forward speed plays the move clip for the current index.
            MovingShip(1.0f);

            AudioSource source = SoundSystem.Instance.PlaySound(Machine.BonusGameMoveSound, 0.0f, false, false);

            // Disabling the stage stops Space from retriggering OnClickStage while the ship moves.
            CurrentGameStage.EnableStage = false;

            //우주선 이동 완료
            if (IsFinalStage)
            {
                //도착!!
                finalStage.SetActive(true);

                // The arrival sequence runs only when finalStage has an Animation. It waits for
                // the clip, shows FinalRewardMoney, unlocks and starts the stage. Without an
                // Animation the code falls through to the normal unlock path below.
                if (finalStage.GetComponent<Animation>() != null)
                {
                    finalStage.GetComponent<Animation>().Play();
                    yield return new WaitForSeconds(finalStage.GetComponent<Animation>().clip.length);

                    finalSeedMoney.Money = FinalRewardMoney;

                    float unlockDelay = CurrentGameStage.UnlockStage();
                    yield return new WaitForSeconds(unlockDelay);

                    CurrentGameStage.StartGame();
                    yield break;
                }
            }

            // Waits for the unlock animation's reported length before the stage starts taking
            // picks.
            float delay = CurrentGameStage.UnlockStage();
            yield return new WaitForSeconds(delay);

            CurrentGameStage.StartGame();
        }
        #endregion

        /// <summary>
        /// 우주선 움직이기
        /// </summary>
        private void MovingShip(float direction)
        {
            // The clip name uses the two-digit index, so stage 3 gives "BONUSGAME.ShipMove.03".
            // Every reachable index needs a matching clip, or the indexer returns null.
            string clipName = "BONUSGAME.ShipMove." + currentGameStageIndex.ToString("00");

            shipFx[clipName].speed = direction;
            shipFx.Play(clipName);
        }

        //게임 복구
        public void OnRestore(int stage, long accMoney, int accMultiple, long finalRewardMoney)
        {
            gameObject.SetActive(true);
            // Hides the spin UI and reels while a round is restored. Stage visuals are rebuilt
            // later from the index by PlayGame.
            Machine.UISpin.gameObject.SetActive(false);
            Machine.ReelPlayer.gameObject.SetActive(false);

            CurrentGameStageIndex = stage;
            AccumulatedMoney = accMoney;
            AccumulatedMultiple = accMultiple;
            FinalRewardMoney = finalRewardMoney;
        }

        /// <summary>
        /// 게임 리절트
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="resultItems">Result items.</param>
        public IEnumerator OnResult(int index, List<Metrics2> resultItems, int stage, long accMoney, int accMultiple, long finalMoney)
        {
            //아이템 까기
            yield return StartCoroutine(CurrentGameStage.OnResult(index, resultItems));

            //상태 갱신
            CurrentGameStageIndex = stage;
            // Together with the index line above, this runs only after the stage reveal has
            // finished. From here on, CurrentGameStage and IsFinalStage refer to the new index.
            AccumulatedMoney = accMoney;
            AccumulatedMultiple = accMultiple;
            FinalRewardMoney = finalMoney;

            // index must be a valid position in resultItems.
            CurrentItem = resultItems[index];

            // The BonusGameResult state means the round is over. It counts as a win only when the
            // new index is past the last stage.
            if (Machine.State == GameCue.SMA00S_BonusGameResult)
            {
                if (IsClearLastStage)
                {
                    yield return StartCoroutine(OnGameOverWin());
                }
                else
                {
                    yield return StartCoroutine(OnGameOverLose());
                }

                // Reports the result only after the win or lose coroutine has finished.
                Machine.OnResult(true);
            }
            else
            {
                // Not awaited: OnResult returns while the stage-clear display carries on.
                Coroutine process = StartCoroutine(OnStageClear());
            }
        }

        public IEnumerator OnStageClear()
        {
            // Re-enables the stage so Space can advance it again.
            CurrentGameStage.EnableStage = true;

            if (IsFinalStage)// 마지막 스테이지라면 
            {
                // On the final stage it advances at once, with no reward popup.
                OnClickStage();
            }
            else
            {
                //보상 이펙트
                float rewardDealy = (rewardContainer.GetComponent<Animation>() != null && rewardContainer.GetComponent<Animation>().clip != null) ? rewardContainer.GetComponent<Animation>().clip.length : 3.0f;

                // Schedules the next stage after the reward clip's length, or 3 seconds when there
                // is no clip.
                Invoke("OnClickStage", rewardDealy);

                //획득 점수 갱신 
                UpdateResultScore();

                switch (CurrentItem.Width)
                {
                    case BonusGameItemInfo.Money:
                        rewardContainer.SetActive(true);
                        foreach (UILabel label in rewardLabel)
                        {
                            label.text = "+";
                            // Shows a money reward as a share of the bet. For example, a bet of
                            // 1000 with Depth 150 gives 1000 × 1.5 = +1500.
                            label.text += CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (CurrentItem.Depth / 100.0)), MoneyCurrency.None, MoneyType.FullMoney,true, false);
                        }
                    break;
                    case BonusGameItemInfo.Multiple:
                        rewardContainer.SetActive(true);
                        foreach (UILabel label in rewardLabel)
                        {
                            // Depth 250 displays "X2.5".
                            label.text = "X" + (CurrentItem.Depth / 100.0f);
                        }
                        break;
                    case BonusGameItemInfo.Hurdle:
                        // A hurdle shows no reward popup.
                        break;
                }
                // Waits the same delay as the scheduled OnClickStage, so hiding the popup and
                // advancing happen together.
                yield return new WaitForSeconds(rewardDealy);
                rewardContainer.SetActive(false);
            }
        }

        public IEnumerator OnGameOverWin()
        {
            finalStage.SetActive(false);

            gameOverWin.SetActive(true);

            Machine.PlayBGM(GameCue.SMA00S_Reset);

            AudioSource source = SoundSystem.Instance.PlaySound(Machine.BonusGameWinSound, 0.0f, false, false);

            if (gameOverWin.GetComponent<Animation>() != null)
            {
                // Final prize is FinalRewardMoney × Depth / 100, so 10000 with Depth 300 shows
                // 30000. It is set only when an Animation exists.
                finalResult.Money = (long)(FinalRewardMoney * (CurrentItem.Depth / 100.0));
                gameOverWin.GetComponent<Animation>().Play();
                yield return new WaitForSeconds(gameOverWin.GetComponent<Animation>().clip.length);
            }
        }

        public IEnumerator OnGameOverLose()
        {
            finalStage.SetActive(false);
            gameOverLose.SetActive(true);

            Machine.PlayBGM(GameCue.SMA00S_Reset);

            AudioSource source = SoundSystem.Instance.PlaySound(Machine.BonusGameLoseSound, 0.0f, false, false);

            if (gameOverLose.GetComponent<Animation>() != null)
            {
                gameOverLose.GetComponent<Animation>().Play();
                // Waits only half the clip, so Machine.OnResult runs while the lose animation is
                // still playing.
                yield return new WaitForSeconds(gameOverLose.GetComponent<Animation>().clip.length / 2);
            }
        }

        /// <summary>
        /// 보상 받기
        /// </summary>
        /// <returns>The reward.</returns>
        public long Reward()
        {
            // Stays 0 unless the machine is in the BonusGameResult state.
            long totalReward = 0;

            if (Machine.State == GameCue.SMA00S_BonusGameResult)
            {
                // Clearing every stage adds the final prize. For example, money 2000 with multiple
                // 350 gives 7000, plus 10000 × 200 / 100 = 20000, for 27000 in total.
                if (CurrentGameStageIndex == Logic.BonusGameStageCount)
                {
                    //보너스 게임 결과보상
                    totalReward += (long)(AccumulatedMoney * (AccumulatedMultiple / 100.0));
                    totalReward += (long)(FinalRewardMoney * (CurrentItem.Depth / 100.0));
                }
                else
                {
                    // A loss pays only the accumulated money times the multiple.
                    totalReward += (long)(AccumulatedMoney * (AccumulatedMultiple / 100.0));
                }
            }

            return totalReward;
        }

        /// <summary>
        /// 보너스 게임중 스코어 갱신 
        /// </summary>
        private void UpdateResultScore()
        {
            // Same formula as Reward's base part: 2000 with 350 gives 7000.
            long result = (long)(AccumulatedMoney * (AccumulatedMultiple / 100.0));

            // Repeated calls with unchanged state leave both the label and the counter untouched.
            if (scoreResult.Money != result)
            {
                // The format shows the money, then the multiple as a decimal (350 becomes 3.5);
                // the bracket tags color the "x" and "=".
                scoreCalculatorLabel.text = string.Format(scoreFormat, CommonTools.MoneyFormat(AccumulatedMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false), (AccumulatedMultiple / 100.0f));
                scoreResult.Money = result;
            }
        }

        private void Update()
        {
            // Space advances only while the current stage is enabled. That window runs from
            // PlayGame or OnStageClear until the move starts.
            if (Input.GetKeyUp(KeyCode.Space))
            {
                if (CurrentGameStage.EnableStage)
                {
                    OnClickStage();
                }
            }
        }
    }
}
