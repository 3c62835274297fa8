/*
 * Drives the reels and paylines of a slot machine through a spin, with the sounds and effects
 * around it. PlaySpin starts every reel with an open-ended count, OnPlaySpin then gives each reel
 * a finite count, and each reel reports back through OnStopReel, which extends later reels while a
 * scatter or bonus fever is building. When the last reel stops, the fever effects close and
 * Machine.OnResult takes over. ActivatePayLine and ShowPayLine mark paylines on the card grid.
 * StoppedReelCount, FeverSoundIndex and the two looping AudioSource handles are shared state that
 * Reset clears.
 */
using System.Collections;
using DrareVo.Common;
using DrareVo.Util;
using SlotMachine.Common;
using UnityEngine;
using System.Collections.Generic;

namespace SlotMachine.TYPE.H00 {
	/// <summary>
	/// @brief	슬롯머신용 SlotMachineReel(Monobehaviour) 관리자.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineReelPlayer")]
	public class SlotMachineReelPlayer : MonoBehaviour, global::SlotMachine.Common.ISlotReelPlayer<SlotMachineCard, SlotMachineLine> {

		/// <summary>
		/// Array order sets each reel's ReelIndex in Awake, so it must match the reel order Logic
		/// uses for its counts and for LineRule columns.
		/// </summary>
		[SerializeField]			
		SlotMachineReel[]			reels;

		/// <summary>
		/// Indexed by line number, matching rank.line in ActivatePayLine and the first index of
		/// Logic.LineRule; needs at least Logic.LineCount entries.
		/// </summary>
		[SerializeField]
		SlotMachineLine[]			lines;						///< 모든 라인.

		[SerializeField]			GameObject			prefabCard;
		[SerializeField]			GameObject[]		prefabCardAnimation;
		[SerializeField]			float				cardIdleIntervalMin;
		[SerializeField]			float				cardIdleIntervalMax;
		[SerializeField]			float				cardIdleFadeOutTime;
		[SerializeField]			GameObject[]		prefabCardIdleAnimation;

		[SerializeField]			Animation			introFx;
		[SerializeField]			Animator			characterFx;

		[SerializeField]			Animation			scatterFeverFx;
		[SerializeField]			Animation			bonusFeverFx;
		[SerializeField]			Animation			backgroundFeverFx;

		/// <summary>
		/// Index into Machine.FeverMadeSound, advanced each time a fever count grows at a reel
		/// stop; Reset puts it back to 0, so the array needs an entry for every increase between
		/// resets.
		/// </summary>
		public int FeverSoundIndex { get; set; }
		/// <summary>
		/// Counts reel stop reports; OnStopReel wraps it back to 0 after the last reel.
		/// </summary>
		public int StoppedReelCount { get; set; }

		/// <summary>
		/// Handle to the looping spin sound, null when none is playing.
		/// </summary>
		AudioSource					spinPlayer;
		/// <summary>
		/// One handle shared by scatter and bonus fever, so only one fever loop plays at a time,
		/// and closing either fever stops it.
		/// </summary>
		AudioSource					feverWheelSoundPlayer;
		
		/// <summary>
		/// 모든 릴.
		/// </summary>
		public SlotMachineReel[] Reels
		{
			get { return reels; }
		}

		/// <summary>
		/// 모든 라인.
		/// </summary>
		public SlotMachineLine[] Lines
		{
			get { return lines; }
		}
		public GameObject PrefabCard
		{
			get { return prefabCard; }
		}
		public float CardIdleIntervalMin
		{
			get { return cardIdleIntervalMin; }
		}
		public float CardIdleIntervalMax
		{
			get { return cardIdleIntervalMax; }
		}
		public float CardIdleFadeOutTime
		{
			get { return cardIdleFadeOutTime; }
		}
		public GameObject[] PrefabCardAnimation
		{
			get { return prefabCardAnimation; }
		}
		public GameObject[] PrefabCardIdleAnimation
		{
			get { return prefabCardIdleAnimation; }
		}
		public Animator  CharacterFx
		{
			get { return characterFx; }
		}
		
		public Animation ScatterFeverFx
		{
			get { return scatterFeverFx;}
		}

		public Animation BonusFeverFx
		{
			get { return bonusFeverFx;}
		}

		public Animation BackgroundFeverFx
		{
			get { return backgroundFeverFx;}
		}

		public Animation IntroFx
		{
			get { return introFx; }
		}

		SlotMachineLogic Logic
		{
			get { return SlotMachineLogic.Instance; }
		}

		SlotMachine Machine
		{
			get { return SlotMachineBase.Instance as SlotMachine; }
		}

		SlotMachineGRC Server
		{
			get { return SlotMachineGRC.Instance; }
		}


		/// <summary>
		/// OnStopReel(SlotMachineReel) relies on this index to know which reel stopped.
		/// </summary>
		void Awake() {
			for(int i = 0; i < reels.Length; i++ ) {
				reels[i].ReelIndex = i;
			}
		}

		/// <summary>
		/// Only the first Logic.LineCount lines and Logic.ReelCount reels are reset, so both arrays
		/// must hold at least that many. Fever effects are deactivated here because the hide
		/// branches of ShowScatterFever and ShowBonusFever only play a close clip and leave the
		/// object active.
		/// </summary>
		public void Reset() {
			this.StoppedReelCount = 0;
			this.FeverSoundIndex = 0;

			for( int i = 0; i < Logic.LineCount; i++ )
				Lines[ i ].Reset();

			for( int i = 0; i < Logic.ReelCount; i++ )
				Reels[ i ].Reset();

			if( this.ScatterFeverFx != null )
				this.ScatterFeverFx.gameObject.SetActive( false );

			if( this.BonusFeverFx != null )
				this.BonusFeverFx.gameObject.SetActive( false );

			StopSounds();
		}

		/// <summary>
		/// Stops both loops so no looping sound outlives the component.
		/// </summary>
		void OnDestroy() {
			StopSounds();
		}

		/// <summary>
		/// Both calls do nothing when their sound is not playing, so this can run at any time.
		/// </summary>
		private void StopSounds() {
			PlayFeverSound(false);
			PlaySpinSound(false);
		}

		public void UpdateRandom() {
			for( int i = 0; i < Reels.Length; i++ ) {
				Reels[ i ].UpdateRandom();
			}
		}

		public void UpdateResult() {
			for( int i = 0; i < Reels.Length; i++ ) {
				Reels[ i ].UpdateResult();
			}
		}

		/// <summary>
		/// 릴 외부 준비 연출. 카드 생성 등이 이루어지는 시간 동안 개별 카드 애니메이션(idle) 시작.
		/// </summary>
		public IEnumerator ShowIntro() {
			// 인트로 사운드
			AudioSource playedIntro = SoundSystem.Instance.PlaySound( Machine.IntroSound, 0f, false, false );

			PlayCharacter("Intro");

			// Without IntroFx the coroutine goes straight to the card intros with no wait.
			if( this.IntroFx != null ) {
				bool isPlayed = this.IntroFx.Play( "REELPLAYER.Intro" );

				// 전체 연출 대기
				yield return new WaitForSeconds( this.IntroFx.GetClip( "REELPLAYER.Intro" ).length + Logic.IntroDelay );
			}

			// 카드 연출 시간의 최대값을 구한다.
			float durationSum = 0f;

			SlotMachineCard[,] visibleCards = FindVisibleCards();

			// Cards are visited row by row, reel by reel within a row. With 3 rows and 5 reels, 15
			// card intros start IntroCardDelay apart, and the wait for the longest returned
			// duration begins after the last one has started.
			for( int r = 0; r < Logic.RowCount; r++ ) {
				for( int c = 0; c < Logic.ReelCount; c++ ) {
					durationSum = Mathf.Max( durationSum, visibleCards[ r,c ].ShowIntro() ); 
					yield return new WaitForSeconds( Logic.IntroCardDelay );
				}
			}
				
			// 최대 카드 연출 시간만큼 대기
			yield return new WaitForSeconds( durationSum );

			// 릴별 Idle 연출 시작
			for( int i = 0; i < Reels.Length; i++ ) {
				// Reel idle animations start only after the card intros have had time to finish.
				Reels[ i ].ShowIdleAnimation();
			}
		}

		/// <summary>
		/// 릴 외부 준비 연출
		/// </summary>
		public void Show() {
			// Fires the same "Intro" trigger as ShowIntro, but plays the "REELPLAYER.Show" clip
			// and waits for nothing.
			PlayCharacter("Intro");

			if( this.IntroFx != null ) {
				bool isPlayed = this.IntroFx.Play( "REELPLAYER.Show" );
			}
		}

		/// <summary>
		/// Regroups each reel's VisibleCards into a [row, reel] grid; each reel needs at least
		/// Logic.RowCount visible cards. For example, row 2 of reel 4 ends up at cards[2, 4].
		/// </summary>
		public SlotMachineCard[,] FindVisibleCards() {
			SlotMachineCard[,] cards = new SlotMachineCard[ Logic.RowCount, Logic.ReelCount ];
			for( int i = 0; i < Logic.ReelCount; i++ ) {
				SlotMachineCard[] visiblecards = Reels[i].VisibleCards;
				for( int j = 0; j < Logic.RowCount; j++ ) {
					cards[j, i] = visiblecards[j];
				}
			}

			return cards;
		}

		/// <summary>
		/// True as soon as any of the first Logic.ReelCount reels reports playing; false only when
		/// all of them are idle.
		/// </summary>
		public bool IsPlayReels() {
			for( int i = 0; i < Logic.ReelCount; i++ ) {
				if( Reels[i].IsPlay() ) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Any running spin loop is stopped first, so true restarts the loop from the beginning and
		/// false just stops it.
		/// </summary>
		public void	PlaySpinSound(bool play) {
			if (spinPlayer != null) {
				SoundSystem.Instance.StopSound(spinPlayer, false);
				spinPlayer = null;
			}

			if (play) {
				spinPlayer = SoundSystem.Instance.PlaySound(Machine.SpinSound, 0f, true);
			}
		}

		/// <summary>
		/// Every reel gets the same count, one more than reel 0's current spin count, with -1 for
		/// the other two arguments.
		/// </summary>
		public void StopSpin() {
			for( int i = 0; i < Logic.ReelCount; i++ ) {
				Reels[i].Play(-1f, -1f, Reels[0].CurrentSpinCount + 1);
			}
		}

		/// <summary>
		/// The character trigger depends on whether the machine's current state is a free-spin
		/// state. Each reel gets int.MaxValue as its count, and its start value is staggered by
		/// reel index; with a SpinDelay of 0.1, reel 3 gets 0.3.
		/// </summary>
		public void PlaySpin() {
			PlaySpinSound(true);

			if( this.Machine.FreeSpinState( this.Machine.State ) ){
				PlayCharacter( "FreeSpin" );
			}
			else {
				PlayCharacter("Spin");
			}

			for( int i = 0; i < Logic.ReelCount; i++ ) {
				Reels[i].Play( Logic.SpinDelay * i, Logic.CurrentSpinSpeed, int.MaxValue );
			}
		}

		public void OnPlaySpin() {
			// Uses Logic.SpinCount unless reel 0 has already reached it, in which case it uses one
			// past reel 0's current count. With a SpinCount of 10, reel 0 at 12 gives 13 and reel
			// 0 at 4 gives 10.
			int spinCount = ( Reels[0].CurrentSpinCount >= Logic.SpinCount ) ? ( Reels[ 0 ].CurrentSpinCount + 1 ) : Logic.SpinCount ;

			for( int i = 0; i < Logic.ReelCount; i++ ) {
				// A reel whose scatter or bonus count is within one of PayCount(10) or
				// PayCount(11) keeps int.MaxValue and is left to OnStopReel. For example, a
				// PayCount(10) of 3 and a ScatterCount(i) of 2 keep reel i open-ended.
				bool isMadeScatter = Logic.ScatterCount( i ) >= Logic.PayCount( 10 ) - 1;
				bool isMadeBonus = Logic.BonusCount( i ) >= Logic.PayCount( 11 ) - 1;
				float playAfter = -1f;

				Reels[i].Play( playAfter, -1f, ( isMadeScatter || isMadeBonus ) ? int.MaxValue : spinCount );
			}
		}

		/// <summary>
		/// Every stop except the last one stops the spin sound and runs the fever checks for that
		/// reel. The last stop clears the counter and goes to OnResult without those checks.
		/// </summary>
		public void OnStopReel( SlotMachineReel reel ) {
			StoppedReelCount++;

			if( StoppedReelCount < Logic.ReelCount ) {
				PlaySpinSound( false );

				OnStopReel( reel.ReelIndex );
			}
			else {
				StoppedReelCount = 0;
				OnResult();
			}
		}

		/// <summary>
		/// Counts are read from Logic with reelIndex + 1, and a fever counts as made once a count
		/// reaches PayCount - 1. For example, a PayCount(10) of 3 makes a scatter fever once
		/// scatterCount is 2.
		/// </summary>
		void OnStopReel( int reelIndex ) {
			int scatterCount = Logic.ScatterCount( reelIndex + 1 );
			int bonusCount   = Logic.BonusCount( reelIndex + 1 );
			bool isMadeScatter = scatterCount >= Logic.PayCount( 10 ) - 1;
			bool isMadeBonus = bonusCount >= Logic.PayCount( 11 ) - 1;

			// Matching cards on the stopped reel and on every earlier reel are given the current
			// count.
			for( int i = 0; i <= reelIndex; i++ ) {
				foreach( SlotMachineCard c in Reels[i].VisibleCards ) {
					if( isMadeScatter == true ) {
						if (c.Kind ==  10 )
							c.ScatterFever( scatterCount );
					}

					if (isMadeBonus == true) {
						if (c.Kind== 11)
							c.BonusFever( bonusCount );
					}
				}
			}
			
			if( isMadeScatter == true ) {				
				for( int i = reelIndex + 1; i < Logic.ReelCount; i++ ) {
					// Later reels gain speed of count / (ReelCount - 1) - 0.4; with 5 reels and a
					// count of 2, that is 0.5 - 0.4 = +0.1. Only the next reel gets a finite count
					// (its current count + scatterCount + 1). The rest keep int.MaxValue, so each
					// further stop repeats this step for the reel after it.
					Reels[i].Play( -1f, Reels[i].CurrentSpinSpeed + ( (float)scatterCount / (float)( Logic.ReelCount - 1 ) - 0.4f ), ( i == ( reelIndex + 1 ) ) ? ( Reels[ i ].CurrentSpinCount + scatterCount + 1 ) : int.MaxValue );
				}
				
				// The fever effect is placed over the next reel, the one whose count was just
				// extended.
				ShowBackgroundFever( true );
				ShowScatterFever(true, reelIndex + 1 );

			    // Vibration and the next FeverMadeSound happen only when the count read with
			    // reelIndex is below the one read with reelIndex + 1; each play advances
			    // FeverSoundIndex.
			    if ( Logic.ScatterCount( reelIndex ) < scatterCount ) {
					ZalbeZaMono<NmVibration>.Instance.Vibrate( 100, 1 );
					var feverMadeSound =  SoundSystem.Instance.PlaySound(Machine.FeverMadeSound[FeverSoundIndex++], 0f, false);
				}
			}
			
			// Same steps as the scatter branch, using bonus counts and Kind 11. When both fevers
			// are made, each later reel gets Play twice, bonus values last, and FeverSoundIndex
			// can advance twice.
			if( isMadeBonus == true ) {
				for (int i = reelIndex + 1; i < Logic.ReelCount; i++) {
					Reels[i].Play(-1f, Reels[i].CurrentSpinSpeed + ((float) bonusCount / (float) (Logic.ReelCount - 1) - 0.4f), (i == (reelIndex + 1)) ? (Reels[i].CurrentSpinCount + bonusCount + 1) : int.MaxValue);
				} 

				ShowBackgroundFever(true);
				ShowBonusFever(true, reelIndex + 1);

			   if (Logic.BonusCount( reelIndex ) < bonusCount) {
					 ZalbeZaMono<NmVibration>.Instance.Vibrate(100, 1);
					 SoundSystem.Instance.PlaySound(Machine.FeverMadeSound[FeverSoundIndex++], 0f, false);
				}
			}
		}
		/// <summary>
		/// Closes every fever effect before handing the finished spin to Machine.OnResult.
		/// </summary>
		void OnResult() {
			ShowBonusFever(false,-1);
			ShowScatterFever(false,-1);
			ShowBackgroundFever(false);

			Machine.OnResult( true );
		}

		/// <summary>
		/// Does nothing without ScatterFeverFx. When show is true, index must be a valid reel
		/// index, since the effect takes that reel's x position. Stop followed by two PlayQueued
		/// calls makes Open play from the start, with Run after it.
		/// </summary>
		public void ShowScatterFever( bool show, int index )
		{
			if (this.ScatterFeverFx == null)
				return;  

			if( show ) {
				this.ScatterFeverFx.gameObject.SetActive(true);
				this.ScatterFeverFx.transform.localPosition = new Vector3( Reels[ index ].transform.localPosition.x, this.ScatterFeverFx.transform.localPosition.y, this.ScatterFeverFx.transform.localPosition.z); 
				
				this.ScatterFeverFx.Stop();
				AnimationState open = this.ScatterFeverFx.PlayQueued( "REELPLAYER.Fever.Open" );
				AnimationState run = this.ScatterFeverFx.PlayQueued( "REELPLAYER.Fever.Run" );

				PlayFeverSound( true );
			}
			else if ( this.ScatterFeverFx.gameObject.activeSelf ){
				this.ScatterFeverFx.Play( "REELPLAYER.Fever.Close" );
				PlayFeverSound( false );

				if( !Logic.IsMadeScatter() ) {
					for( int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++ ) {
						foreach( SlotMachineCard c in Reels[ reelIndex ].VisibleCards ) {
							if( c.Kind == 10 ) {
								c.StopFever();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors ShowScatterFever for BonusFeverFx and cards of Kind 11, with Logic.IsMadeBonus
		/// deciding whether card fevers stay.
		/// </summary>
		public void ShowBonusFever( bool show, int index )
		{
			if (this.BonusFeverFx == null)
				return;

			if( show ) {
				this.BonusFeverFx.gameObject.SetActive(true);
				this.BonusFeverFx.transform.localPosition = new Vector3( Reels[ index ].transform.localPosition.x, this.BonusFeverFx.transform.localPosition.y, this.BonusFeverFx.transform.localPosition.z); 
				this.BonusFeverFx.Stop();
				
				AnimationState open = this.BonusFeverFx.PlayQueued( "REELPLAYER.Fever.Open" );
				AnimationState run = this.BonusFeverFx.PlayQueued( "REELPLAYER.Fever.Run" );

				PlayFeverSound( true );
			}
			else if ( this.BonusFeverFx.gameObject.activeSelf ){
				this.BonusFeverFx.Play( "REELPLAYER.Fever.Close" );
				PlayFeverSound( false );

				if( !Logic.IsMadeBonus() ) {
					for( int reelIndex = 0; reelIndex < Logic.ReelCount; reelIndex++ ) {
						foreach( SlotMachineCard c in Reels[ reelIndex ].VisibleCards ) {
							if( c.Kind == 11 ) {
								c.StopFever();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The open sequence starts only while "REELPLAYER.BG.Normal" is playing, so repeated show
		/// calls during a fever don't restart it. Closing likewise needs "REELPLAYER.BG.Fever.Run"
		/// to be playing, then queues Close and Normal.
		/// </summary>
		public void ShowBackgroundFever(bool show) {
			if (this.BackgroundFeverFx == null)
				return;

			if( show ) {
				if( this.BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Normal") ) {
					this.BackgroundFeverFx.Stop();
					AnimationState backFeverOpen = this.BackgroundFeverFx.PlayQueued( "REELPLAYER.BG.Fever.Open" );
					AnimationState backFeverRun = this.BackgroundFeverFx.PlayQueued( "REELPLAYER.BG.Fever.Run" );
				}
			}
			else {
				if( this.BackgroundFeverFx.IsPlaying( "REELPLAYER.BG.Fever.Run" ) ) {
					this.BackgroundFeverFx.Stop();
					AnimationState backFeverClose = this.BackgroundFeverFx.PlayQueued( "REELPLAYER.BG.Fever.Close" );
					AnimationState backNormal = this.BackgroundFeverFx.PlayQueued( "REELPLAYER.BG.Normal" );
				}
			}
		}

		/// <summary>
		/// Starting is ignored while a loop exists and stopping is ignored when none does, so both
		/// fever effects can call this repeatedly without stacking sounds.
		/// </summary>
		public void PlayFeverSound( bool play) {
			if (play) {
				if (feverWheelSoundPlayer == null) {
					feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(Machine.FeverWheelSound, 0, true, true);
				}
			} else {
				if (feverWheelSoundPlayer!=null) {
					SoundSystem.Instance.StopSound(feverWheelSoundPlayer, false);
					feverWheelSoundPlayer = null;
				}
			}
		}

		/// <summary>
		/// For each Line rank, reel j's card is at row Logic.LineRule[rank.line, j], and the first
		/// rank.count reels are activated; a LineRule[2,0] of 1 activates resultCards[1,0]. Returns
		/// the last matching line's Activate duration, or 0.1 when no line matched or that duration
		/// was not positive.
		/// </summary>
		public float ActivatePayLine( SlotMachineCard[,] resultCards ) {
			float durationSum = 0f;

			for( int i = 0; i < Logic.ResultRank.Count; i++ ) {
				SlotMachineLogic.RankInfo rank = Logic.ResultRank[i];
				if( rank.rank == SlotMachineLogic.Rank.Line ) {
					for( int j = 0; j < rank.count; j++ ) {
						resultCards[ Logic.LineRule[rank.line, j], j ].Activate();
					}

					durationSum = Lines[rank.line].Activate();
				}
			}

			return ( durationSum > 0 ) ? durationSum : 0.1f;
		}
		
		/// <summary>
		/// With show true, the first Machine.BetLineCount lines are shown and the rest are reset;
		/// with false, every line up to Logic.LineCount is reset.
		/// </summary>
		public void ShowPayLine( bool show ) {
			for( int i = 0; i < Logic.LineCount; i++ ) {
				if( show == true ) {
					if( i < Machine.BetLineCount ) {
						float duration = Lines[i].Show( true );
					}
					else {
						Lines[i].Reset();
					}
				}
				else {
					Lines[i].Reset();
				}
			}
		}

		/// <summary>
		/// Does nothing without an Animator; otherwise the Animator's object is activated before
		/// the trigger is set.
		/// </summary>
		public void PlayCharacter(string action)
		{
			if (CharacterFx != null) {
				CharacterFx.gameObject.SetActive(true);
				CharacterFx.SetTrigger(action);
			}
		}
	}
}
