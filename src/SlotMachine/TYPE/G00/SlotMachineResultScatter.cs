/*
 * Shows the scatter result panel. PlayResult activates the panel, displays the spin count and
 * multiplier, plays the intro sound, then runs the open and close clips one after the other,
 * yielding each frame until each finishes. Releasing the space bar calls OnClickClose, which
 * disables the start button and stops the animation, ending the current wait loop early. Reset
 * re-enables the button and hides the panel. The other hooks play sounds or drive a separate
 * character animation.
 */
using UnityEngine;
using System.Collections;

using SlotMachine.Common;

namespace SlotMachine.TYPE.G00
{
	public class SlotMachineResultScatter : MonoBehaviour
	{
		//! 변수
		[SerializeField] private UISpriteText		spriteText; 			//! 스캐터개수
		[SerializeField] private UILabel			multiplierText; 		//! 배수
		[SerializeField] private GameObject			startButton; 			//! 시작버튼
		[SerializeField] private Animation			showingFx;				//! 출력 fx
		[SerializeField] private Animation			characterFx;			//! 캐릭터 fx

		public int		LastSpinCount { get; set; }		//! 마지막 스핀 수( 출력이 스킵될 경우 사용 )

		private SlotMachineSound	Sound		{ get { return SlotMachineSound.Instance; } }
		private SlotMachine			Machine		{ get { return SlotMachineBase.Instance as SlotMachine; } }


		//! 초기화
		public void Reset()
		{
			if( null != spriteText )
				spriteText.Reset();

			if( null != startButton )
				SlotMachineTools.EnableButton(startButton, true);

			// The multiplier label is left as is, so its old text stays until UpdateMultiplier
			// runs again.
			gameObject.SetActive( false );
		}


		//! 스핀 수 갱신
		public void UpdateSpinCount(int count)
		{
			gameObject.SetActive(true);

			LastSpinCount = count;

			if (null != spriteText) {
				spriteText.Text = count.ToString();
			}
		}

		//! 배수 갱신
		public void UpdateMultiplier(int multiplier)
		{
			gameObject.SetActive(true);

			if (null != multiplierText) {
				multiplierText.text = multiplier + "x";
			}
		}

		//! 결과 출력
		public IEnumerator PlayResult(int count, int multiplier)
		{
			gameObject.SetActive( true );

			// A negative count leaves the panel active but skips the update, sound and animations,
			// and the coroutine ends at once.
			if (0 <= count) {
				UpdateSpinCount(count);
				UpdateMultiplier(multiplier);

				AudioSource audioSource = SoundSystem.Instance.PlaySound( Sound.ScatterFreeSpinIntroSound.clip, 0f, false, false);

				//! 등장 연출
				if (null != showingFx) {
					//! 등장 연출, ...
					showingFx.Play("RESULT.Scatter.Open");
					// If the clip is stopped, this loop ends on the next frame, and the close clip
					// still plays afterwards.
					while (showingFx.isPlaying) {
						yield return null;
					}

					//! 연출: 스캐터 종료
					showingFx.Play("RESULT.Scatter.Close");
					while (showingFx.isPlaying) {
						yield return null;
					}
				}
			}
		}


		//! 종료
		protected void OnClickClose(GameObject button)
		{
			if( null != startButton )
				SlotMachineTools.EnableButton(startButton, false);
			if (null != showingFx) {
				// Stopping clears isPlaying, which lets a running PlayResult leave its wait loop.
				showingFx.Stop();
			}
		}


		protected virtual void Update()
		{
			//! 연출: 스페이스바
			if( Input.GetKeyUp(KeyCode.Space) )
				OnClickClose(null);
		}

		public virtual void PlaySoundFX(AudioClip sound)
		{
			AudioSource audioSource = SoundSystem.Instance.PlaySound(sound, 0.0f, false, false);
		}

		public virtual void TriggerCharacterFX()
		{
			if (null != characterFx) {
				//! [ANIMATION] 연출: 카톤캐릭터 ANGELICA
				characterFx.Stop();
				// Queued after the stop, so the start clip plays first and the ambient clip
				// follows once it ends.
				characterFx.PlayQueued("CHARACTER.FreeSpinStart");
				characterFx.PlayQueued("CHARACTER.Ambient");
			}
		}

		public virtual void TriggerCharacterAnimation(string clip)
		{
			if (null != characterFx) {
				characterFx.Stop();
				characterFx.Play(clip);
			}
		}

		public virtual void TriggerPlaySound(AudioClip sound)
		{
			PlaySoundFX(sound);
		}
    }
}
