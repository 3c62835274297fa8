/*
 * A button that, when enabled, turns a press into a delayed SendMessage to a configured target.
 * The Enable property keeps its highlight object and click sound in step with the enabled flag,
 * and ExecuteInEditMode lets Awake apply this in the editor as well.
 */
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[ExecuteInEditMode]
	public class SlotMachineButton : MonoBehaviour
	{
		[SerializeField]
		private GameObject overLight;
		[SerializeField]
		private UIGalvelioButtonSound soundComponent;
		[SerializeField]
		private AudioClip onClickSound;
		[SerializeField]
		private AudioClip offClickSound;
		[SerializeField]
		private GameObject buttonMessageTarget;
		[SerializeField]
		private string buttonMessageFunctionName = string.Empty;
		[SerializeField]
		private float buttonMessageDelay = 0.1f;
		[SerializeField]
		private bool enable = true;
		public bool Enable
		{
			get
			{
				return this.enable;
			}
			// Shows overLight only while enabled and swaps the sound component's clip between the
			// on and off sounds.
			set
			{
				this.enable = value;
				CommonTools.SetActive(this.overLight, this.enable);
				if (this.soundComponent != null)
				{
					this.soundComponent.audioClip = (this.enable ? this.onClickSound : this.offClickSound);
				}
			}
		}
		private void Awake()
		{
			// Reapplies the serialized flag so the highlight and sound match the inspector state.
			this.Enable = this.enable;
		}
		private void Update()
		{
		}
		/// <summary>
		/// Only a press-down on an enabled button with a function name schedules OnButtonEvent.
		/// Because any pending call is cancelled first, rapid presses within buttonMessageDelay
		/// send a single message.
		/// </summary>
		private void OnPress(bool isPressed)
		{
			if (!this.enable)
			{
				return;
			}
			if (!isPressed)
			{
				return;
			}
			if (string.IsNullOrEmpty(this.buttonMessageFunctionName))
			{
				return;
			}
			base.CancelInvoke("OnButtonEvent");
			base.Invoke("OnButtonEvent", this.buttonMessageDelay);
		}
		private void OnButtonEvent()
		{
			if (this.buttonMessageTarget == null)
			{
				return;
			}
			// The button's own GameObject is passed as the argument, and a target without a
			// receiver is not treated as an error.
			this.buttonMessageTarget.SendMessage(this.buttonMessageFunctionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
