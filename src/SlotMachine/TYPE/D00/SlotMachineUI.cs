using UnityEngine;

namespace SlotMachine.TYPE.D00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineUI")]
	public class SlotMachineUI : MonoBehaviour
	{
		[SerializeField]
		private	Animation		showingFx			= null;
		[SerializeField]
		private AnimationClip	openAnimation		= null;		//UI 등장 연출
		[SerializeField]
		private AnimationClip	closeAnimation		= null;		//UI 해제 연출
		[SerializeField]
		private SlotMachineUI[] enableObjects		= null;
		[SerializeField]
		private SlotMachineUI[] disableObjects		= null;

		//-------------------------------------------------------------------------
		// Common Functions
		//-------------------------------------------------------------------------
		public void Reset()
		{
			//init UI state
			gameObject.SetActive(false);
		}

		public void Show(bool show)
		{
			// If the panel is already in the requested state, nothing happens. During a close
			// animation the object is still active, so Show(true) cancels the pending hide and
			// shows the panel again.
			if (show == gameObject.activeSelf && !(show && IsInvoking("HideObject"))) return;

			if (show)
			{
				CancelInvoke("HideObject");
				gameObject.SetActive(true);

				//연계 UI On
				if (enableObjects != null && enableObjects.Length > 0)
				for (int i = 0; i < enableObjects.Length; i++)
					enableObjects[i].Show(true);

				//연계 UI Off
				if (disableObjects != null && disableObjects.Length > 0)
				for (int i = 0; i < disableObjects.Length; i++)
					disableObjects[i].Show(false);
				
				if (showingFx != null && openAnimation != null)	showingFx.Play(openAnimation.name);
			}
			else
			{
				if (showingFx != null && closeAnimation != null)
				{
					showingFx.Play(closeAnimation.name);
					// Deactivate only after the close clip's length has passed.
					Invoke("HideObject", closeAnimation.length);
				}
				else HideObject();
			}
		}

		public void Hide()
		{
			Show(false);
		}

		//-------------------------------------------------------------------------
		
		private void HideObject()
		{
			gameObject.SetActive(false);
		}

		//-------------------------------------------------------------------------
		// Unity Functions
		//-------------------------------------------------------------------------
		private void OnDisable()
		{
			// Any pending delayed hide is dropped when the panel is disabled.
			CancelInvoke();
		}
	}
}
