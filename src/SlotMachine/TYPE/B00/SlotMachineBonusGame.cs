/*
 * Runs a swipe-to-cut bonus round and its reward display. While the button is held, Update samples
 * pointer positions and slices sprites along the swipe. Each cut item is handled in one of two
 * ways: a trap breaks the combo, and any other item extends it, adds bet-scaled money and spawns a
 * popup. Reset, PlayGame and the StartGame coroutine (started by OnClickStart) open a round, while
 * ReconnectGame with OnRestore resumes one. NextStage reports the combo to the server, and
 * OnResult either plays the next wave or, in the paused state, runs OnGameOver and hands the
 * result back to the machine. The Money and Multiple setters keep their labels in sync and pulse
 * an animation when the value changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SlotMachine.Common;
using App.Models;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineBonusGame : SlotMachineBonusGameSlice
	{
		#region Member
		[SerializeField]
		private SlotMachineBonusGameStage[]			gameStages;
		[SerializeField]
		private SlotMachineBonusGameCombo			combo;
		[SerializeField]
		private SlotMachineBonusGameCharacter		character;
		[SerializeField]
		private GameObject							popup;
		[SerializeField]
		private GameObject							wave;
		[SerializeField]
		private GameObject							score;
		[SerializeField]
		private UILabel								waveLabel;
		[SerializeField]
		private UILabel								debugMsg;

		[SerializeField]
		private Animation							rewardMoneyAnimation;
		[SerializeField]
		private UILabel								rewardMoney;
		[SerializeField]
		private Animation							rewardMultipleAnimation;
		[SerializeField]
		private UILabel								rewardMultiple;
		[SerializeField]
		private GameObject[]						moneyPopup;
		[SerializeField]
		private Transform							moneyPopupRoot;

		private int									currentGameStageIndex = 0;

		/// <summary>
		/// Set when the swipe sound starts and cleared by ResetPlayCuttingSound 0.3 s later, so the
		/// sound plays at most once per 0.3 s.
		/// </summary>
		private bool								playCuttingSound = false;

		/// <summary>
		/// Holds the running StartGame coroutine; while it is non-null, OnClickStart ignores
		/// clicks. StartGame clears it when it finishes, and so does Reset.
		/// </summary>
		private IEnumerator							startGameFx;

		private long								money = 0;
		private int									multiple = 0;

		public long Money
		{
			get { return money; }
			set
			{
				// The label is rewritten on every assignment, but the pulse only restarts when the
				// value actually changes; Stop before Play rewinds a pulse already running.
				rewardMoney.text = CommonTools.MoneyFormat(value, MoneyCurrency.None, MoneyType.OneUnit, true);
				if (money != value)
				{
					money = value;
					rewardMoneyAnimation.Stop();
					rewardMoneyAnimation.Play("BONUSGAME.TotalMoney");
				}
			}
		}

		public int Multiple
		{
			get { return multiple; }
			set
			{
				rewardMultiple.text = string.Format("X{0}", value);
				if (multiple != value)
				{
					multiple = value;
					rewardMultipleAnimation.Stop();
					rewardMultipleAnimation.Play("BONUSGAME.TotalMulti");
				}
			}
		}

		public long RewardBonusGame 
		{ 
			set; 
			get; 
		}
		#endregion

		#region MonoBehaviour
		protected void Awake()
		{
		}

		private SlotMachineLogic Logic
		{
			get { return SlotMachineLogic.Instance; }
		}

		private SlotMachine Machine
		{
			get { return SlotMachineBase.Instance as SlotMachine; }
		}

		private SlotMachineGRC Server
		{
			get { return SlotMachineGRC.Instance; }
		}

		public int CurrentGameStageIndex
		{
			get { return currentGameStageIndex; }
			set { currentGameStageIndex = value; }
		}

		public SlotMachineBonusGameStage CurrentGameStage
		{
			// No range check here, so an index set through OnRestore or OnResult outside
			// gameStages throws.
			get { return gameStages[CurrentGameStageIndex]; }
		}

		protected override void Update()
		{
			if (true == Input.GetMouseButton(0))
			{
				// The do/while(false) lets a break skip the rest of the body, including the trail
				// update, while still reaching slicedSpriteInfo.Clear below.
				do
				{
					// 마우스 좌표 기록호출.
					bool record = false;
					mouseRecordTimer -= Time.deltaTime;
					// A point is recorded once per mouseRecordInterval; a pointer outside the
					// screen ends processing for this frame.
					if (mouseRecordTimer <= 0)
					{
						Rect screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
						if (false == screenRect.Contains(Input.mousePosition))
							break;

						MousePosition mp = new MousePosition();
						mp.worldPosition = cam.ScreenToWorldPoint(Input.mousePosition);
						mp.time = Time.time;
						mousePositions.Add(mp);
						mouseRecordTimer = mouseRecordInterval;
						record = true;

						// The buffer keeps at most maxMousePositions points, dropping the oldest.
						if (mousePositions.Count > maxMousePositions)
						{
							mousePositions.RemoveAt(0);
						}
					}

					// 몇몇의 경우 mouseposition에 넣을 좌표가 남아있는 경우가 발생함.
					{
						// 처리 완료 수치 이상되면 리스트에서 삭제
						if (mousePositions.Count > 0)
						{
							// Also drops the oldest point once it is older than the whole buffer
							// window, e.g. 0.02 s times 10 points gives 0.2 s, so a paused pointer
							// does not join stale points to new ones; only one point goes per
							// frame.
							if (Time.time - mousePositions[0].time > (mouseRecordInterval * maxMousePositions))
								mousePositions.RemoveAt(0);
						}
					}

					// Slicing runs only on frames that recorded a new point, so the buffer is
					// never empty here.
					if (record == true)
					{
						Vector3 first = mousePositions[0].worldPosition;
						Vector3 last = mousePositions[mousePositions.Count - 1].worldPosition;

						for (int i = 0; i < mousePositions.Count - 1; ++i)
						{
							// Each older point is paired with the newest one, so cuts are tested
							// along every segment ending at the current pointer; the first segment
							// that cuts anything ends the loop.
							SpriteSlicer2D.SliceAllSprites(mousePositions[i].worldPosition, mousePositions[mousePositions.Count - 1].worldPosition, false, ref slicedSpriteInfo, targetName, special);
							if (slicedSpriteInfo.Count > 0)
							{
								for (int k = 0; k < slicedSpriteInfo.Count; ++k)
								{
									SlotMachineBonusGameItem gameItem = slicedSpriteInfo[k].SlicedObject.GetComponent<SlotMachineBonusGameItem>();
									// A trap plays the bad reaction, vibrates and cancels the
									// combo with trap set, which settles the combo's multiplier
									// and reports it.
									if (true == gameItem.IsTrap)
									{
										if (null != character)
										{
											character.PlayBad();
										}

										DrareVo.Common.ZalbeZaMono<DrareVo.Util.NmVibration>.Instance.Vibrate(100, 1);
										combo.Cancel(true);
									}
									else
									{
										// 콤보 활성화
										combo.Show(slicedSpriteInfo[k].SlicedObject.transform.localPosition);

										// 보상팝업 생성
										GameObject popupPrefab = null;
										// combo.Show has already incremented the count, so the
										// first good cut counts as 1; the popup tier uses the same
										// cutlines as the combo sounds.
										if (combo.CurrentCombo <= Logic.ComboSmallCutline)
										{
											popupPrefab = moneyPopup[0];
										}
										else if (combo.CurrentCombo <= Logic.ComboMiddleCutline)
										{
											popupPrefab = moneyPopup[1];
										}
										else
										{
											popupPrefab = moneyPopup[2];
										}

										// Example: a total bet of 1000 with GetBonusGameMoney
										// returning 5 adds 50; integer division drops fractions.
										// This local shadows the field, and Money += goes through
										// the setter.
										long money = (Machine.TotalBetMoney * Logic.GetBonusGameMoney(combo.CurrentCombo)) / 100;
										Money += money;

										SlotMachineBonusGameMoneyPopup.Create(moneyPopupRoot, popupPrefab, slicedSpriteInfo[k].SlicedObject.transform.localPosition, money);
									}

								}
								// Clearing the points after a hit means a new swipe must build
								// fresh points before the next cut; the break skips the trail
								// update.
								mousePositions.Clear();
								break;
							}

							// 잘리지않았을 경우.
							{
								// With no cut, a swipe spanning at least 0.6 world units between
								// the oldest and newest point plays the cutting sound.
								float dist = Mathf.Abs((Vector3.Distance(first, last)));
								if (dist >= 0.6f)
								{
									if (false == playCuttingSound)
									{
										playCuttingSound = true;
										AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.CuttingSound, 0f, false, false, 1f);
										Invoke("ResetPlayCuttingSound", 0.3f);
									}
								}
							}
						}
					}

					// 잔상 이펙트 처리.
					if (null != trailRenderer)
					{
						Vector3 mpos = cam.ScreenToWorldPoint(Input.mousePosition);
						trailRenderer.transform.position = mpos;
						// The trail follows the pointer but stays at local z 0.
						trailRenderer.transform.localPosition = new Vector3(trailRenderer.transform.localPosition.x, trailRenderer.transform.localPosition.y, 0f);
					}
				} while (false);
			}
			else
			{
				// Releasing the button discards the current swipe.
				mousePositions.Clear();
			}

			// Runs every frame so slice results never carry into the next frame's SliceAllSprites
			// call.
			slicedSpriteInfo.Clear();
		}

		private void ResetPlayCuttingSound()
		{
			playCuttingSound = false;
		}

		/// <summary>
		/// Returns to the pre-round state and hides the object. Money starts at the total bet, not
		/// zero, and the wave label shows 0, while the wave display elsewhere shows index + 1.
		/// </summary>
		public void Reset()
		{
			startGameFx = null;

			CurrentGameStageIndex = 0;
			Money = Machine.TotalBetMoney;
			Multiple = 0;

			RewardBonusGame = 0;

			if (null != trailRenderer)
			{
				trailRenderer.gameObject.SetActive(false);
			}

			for (int i = 0; i < gameStages.Length; ++i)
			{
				gameStages[i].Reset();
			}
			combo.Reset();

			waveLabel.text = CurrentGameStageIndex.ToString();
			CommonTools.SetActive(wave, false);
			CommonTools.SetActive(popup, false);

			if (null != score)
			{
				CommonTools.SetActive(score, false);
			}

			if (null != character)
			{
				character.gameObject.SetActive(false);
			}

			gameObject.SetActive(false);
		}

		public void PlayGame()
		{
			rewardMoney.text = CommonTools.MoneyFormat(Machine.TotalBetMoney, MoneyCurrency.None, MoneyType.OneUnit, true);

			if (0 < Machine.NumberOfBonusSymbols)
			{
				// The initial multiple is indexed by bonus symbol count minus one, e.g. 3 symbols
				// reads entry 2. With zero symbols, Multiple keeps its current value.
				Multiple = Logic.BonusGameSettingsData.initialMultiple[Machine.NumberOfBonusSymbols - 1];
			}

			SlotMachineBonusGameMoneyPopup.Clear(moneyPopupRoot);

			gameObject.SetActive(true);
			GetComponent<Animation>().Play();

			Machine.PlayBGM(BackgroundMusic.Ch1_BonusGame);
		}

		/// <summary>
		/// Skips the intro popup and Start2 and plays Start3 instead; the wave shown comes from
		/// CurrentGameStageIndex, which OnRestore sets.
		/// </summary>
		public void ReconnectGame()
		{
			// 돈 출력
			SlotMachineBonusGameMoneyPopup.Clear(moneyPopupRoot);
			Machine.ReelPlayer.Close();
			gameObject.SetActive(true);
			StartCoroutine(ContinueGame());

			Machine.PlayBGM(BackgroundMusic.Ch1_BonusGame);
		}

		#endregion

		#region Event Handler
		private void OnClickStart()
		{
			if (null == startGameFx)
			{
				StartCoroutine(startGameFx = StartGame());
			}
		}

		/// <summary>
		/// Each step waits for its animation to finish before the stage starts; startGameFx stays
		/// set until the end, so clicks during the sequence are ignored.
		/// </summary>
		private IEnumerator StartGame()
		{
			// 팝업 닫기 연출
			Animation anim = popup.GetComponent<Animation>();
			anim.Play("BONUSGAME.Popup.Close");
			while (true == anim.isPlaying)
				yield return null;

			// SCORE INFO 라벨 출력
			if (null != score)
			{
				score.SetActive(true);
			}

			// 시작 연출
			{
				anim = gameObject.GetComponent<Animation>();
				anim.Play("BONUSGAME.Start2");
				if (null != character)
				{
					character.gameObject.SetActive(true);
				}
				while (true == anim.isPlaying)
					yield return null;
			}

			// 잔상
			if (null != trailRenderer)
			{
				trailRenderer.gameObject.SetActive(true);
			}

			// 웨이브 출력
			{
				waveLabel.text = (CurrentGameStageIndex + 1).ToString();
				wave.SetActive(true);
				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.BonusGameWaveSound, 0f, false, false, 1f);
				while (true == wave.GetComponent<Animation>().isPlaying)
					yield return null;
				wave.SetActive(false);
			}

			// 게임 시작
			CurrentGameStage.StartGame();

			startGameFx = null;
		}

		private IEnumerator ContinueGame()
		{
			// 시작 연출
			Animation anim = GetComponent<Animation>();
			anim.Play("BONUSGAME.Start3");
			if (null != score)
			{
				// SCORE INFO 라벨 출력
				score.SetActive(true);
			}
			while (true == anim.isPlaying)
				yield return null;

			// 잔상
			if (null != trailRenderer)
			{
				trailRenderer.gameObject.SetActive(true);
			}

			// 웨이브 출력
			waveLabel.text = (CurrentGameStageIndex + 1).ToString();
			wave.SetActive(true);
			AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.BonusGameWaveSound, 0f, false, false, 1f);
			while (true == wave.GetComponent<Animation>().isPlaying)
				yield return null;
			wave.SetActive(false);

			CurrentGameStage.StartGame();
		}

		/// <summary>
		/// Going through the setters refreshes both labels for the restored values.
		/// </summary>
		public void OnRestore(int bonusGameWave, long money, int multiple)
		{
			CurrentGameStageIndex = bonusGameWave;
			Money = money;
			Multiple = multiple;
		}

		public IEnumerator OnResult(int bonusGameWave, long rewardBonusGame)
		{
			Multiple = multiple;
			// In the paused state the round ends. RewardBonusGame must be stored first, because
			// OnGameOver picks the result tier from it before Machine.OnResult runs.
			if (BackgroundMusic.OnPaused == Machine.State)
			{
				RewardBonusGame = rewardBonusGame;

				// 비운다.
				{
					yield return StartCoroutine(combo.BigFrameClose());
				}

				yield return StartCoroutine(OnGameOver());

				Machine.OnResult(true);
			}
			else
			{
				// Otherwise the server-given wave becomes current and its stage starts after the
				// wave animation.
				CurrentGameStageIndex = bonusGameWave;
				waveLabel.text = (CurrentGameStageIndex + 1).ToString();
				wave.SetActive(true);
				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.BonusGameWaveSound, 0f, false, false, 1f);
				while (true == wave.GetComponent<Animation>().isPlaying)
					yield return null;
				wave.SetActive(false);

				CurrentGameStage.StartGame();
			}
		}

		private IEnumerator OnGameOver()
		{
			// Adds the final combo's multiplier and hides the counter, without resetting the combo
			// or sending a message as Cancel does.
			combo.UpdateMultiple(Logic.GetBonusGameMultiple(combo.CurrentCombo), true);

			yield return new WaitForSeconds(2f);

			// trailRenderer
			if (null != trailRenderer)
			{
				trailRenderer.gameObject.SetActive(false);
			}

			// 결과 처리
			string ani = "BONUSGAME.Result.";
			bool isBad = false;
			// Tiers are tested from highest down, so the first match wins; anything below BigWin
			// plays Bad.
			if (true == Logic.IsMegaWin(Machine.TotalBetMoney, RewardBonusGame))
			{
				ani += "MegaWin";
			}
			else if (true == Logic.IsSuperWin(Machine.TotalBetMoney, RewardBonusGame))
			{
				ani += "SuperWin";
			}
			else if (true == Logic.IsBigWin(Machine.TotalBetMoney, RewardBonusGame))
			{
				ani += "BigWin";
			}
			else
			{
				ani += "Bad";
				isBad = true;
			}

			if (true == isBad)
			{
				if (null != character)
				{
					character.ResultBad();
				}

				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.BonusGameLoseSound, 0f, false, false, 1f);
			}
			else
			{
				if (null != character)
				{
					character.ResultGood();
				}

				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.BonusGameWinSound, 0f, false, false, 1f);
			}

			GetComponent<Animation>().Play(ani);
			// Waits the clip's length so OnResult continues only after the result animation.
			yield return new WaitForSeconds(GetComponent<Animation>().GetClip(ani).length);
		}

		/// <summary>
		/// Sends the current combo count to the server; the combo itself is left unchanged.
		/// </summary>
		public void NextStage()
		{
			CoinCounter req = new CoinCounter();
			req.Count = combo.CurrentCombo;

			GameNetwork.Send(GroupId.Reel, 9u, req);
		}

		/// <summary>
		/// A non-trap cancel: it settles and reports the combo without playing the break animation.
		/// </summary>
		public void CancelCombo()
		{
			combo.Cancel(false);
		}

		private void OnToggleTestPlay()
		{
		}

		private IEnumerator ShowDebugMsg(string message)
		{
			// Does nothing when no debug label is assigned; otherwise the message clears after 3
			// s.
			if (null != debugMsg)
			{
				debugMsg.text = message;
				yield return new WaitForSeconds(3f);
				debugMsg.text = string.Empty;
			}
		}
		#endregion
	}
}
