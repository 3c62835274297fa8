using UnityEngine;
using System.Collections;

namespace SlotMachine.TYPE.G00
{
	/// <summary>
	/// Panel with open, close and run animations that toggles its own active state.
	/// </summary>
	public class SlotMachineUI : MonoBehaviour
	{
		[SerializeField] private Animation		showingFx;		//! 열기,닫기 애니메이션

		public Animation	ShowingFx { get { return showingFx; } }

		private bool closing;		//! 닫기 연출 진행 중
		
		//! 초기화
		public void Reset()
		{
			gameObject.SetActive(false);
		}

		public void Show(bool show)
		{
			Show(show, true);
		}

		public void Show(bool show, bool animate)
		{
			//! 동일한 상태인 경우 무시
			if (show && closing) {
				StopAllCoroutines();
				closing		= false;
			}
			else if (show == gameObject.activeSelf)
				return;

			//! 보여주기/숨기기
			if (null == showingFx) {
				animate		= false;
			}
			if (show) {
				gameObject.SetActive(true);
				if (animate) {
					//! 모니터 연출: 열림
					if (! showingFx.IsPlaying("UI.Open"))
						showingFx.Play("UI.Open");
				}
			}
			else {
				// Closing runs as a coroutine on this object, so the object must be active when
				// Show(false) is called; the check above ensures it is.
				closing		= true;
				StartCoroutine( Close(animate) );
			}
		}


		public void Run()
		{
			// Shown without the open clip because UI.Run replaces it straight away.
			Show(true, false);

			if (null != showingFx)
				showingFx.Play("UI.Run");
		}


		//! ----------------------------------------------

		//! 닫기 연출
		IEnumerator Close(bool animate)
		{
			if (null == showingFx) {
				animate		= false;
			}
			//! 애니메이션 필요시 연출 실행
			if (animate) {
				//! 모니터 연출: 닫힘
				if (! showingFx.IsPlaying("UI.Close"))
					showingFx.Play("UI.Close");

				//! 모니터 닫기 대기
				while (showingFx.isPlaying) {
					yield return null;
				}

				//! 연출 종료
				closing		= false;
				gameObject.SetActive( false );
			}
			else {
				closing		= false;
				gameObject.SetActive( false );
			}
		}
	}
}
