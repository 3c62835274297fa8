/*
 * Drives a logo Animation. On Start it either stops it or plays the default or the fever clip, as
 * set in the Inspector. Other code can later switch clips with PlayDefault and PlayFever, which
 * both go through one helper that does nothing when no Animation is assigned.
 */
using MiniJSON;

using System.Extension;

using UnityEngine;

using SlotMachine.Common;

namespace SlotMachine.TYPE.D00 {
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineLogoController")]
	public class SlotMachineLogoController : MonoBehaviour, global::SlotMachine.Common.ISlotLogo {
		[SerializeField] private Animation logo;
		/// <summary>
		/// Start reads this only once, so changing it after Start has no effect.
		/// </summary>
		[SerializeField] private PlayAutomatically playAutomatically = PlayAutomatically.Default;

		public enum PlayAutomatically {
			None,
			Default,
			Fever,
		}

		//--------------------------------------------------------------------------------
		#region ; Interface
		//--------------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		#region ; Core Function
		//--------------------------------------------------------------------------------
		// Called after the Awake functions, which are called when the script is being loaded. The Awake functions are called after all objects are initialized so you can safely speak to other objects.
		private void Start() {
			// With no Animation assigned nothing runs, not even the stop for None.
			if (logo != null) {
				switch(playAutomatically) {
				case PlayAutomatically.None:
					logo.Stop();
					break;
				case PlayAutomatically.Default:
					PlayDefault();
					break;
				case PlayAutomatically.Fever:
					PlayFever();
					break;
				}
			}
		}
		#endregion
		//--------------------------------------------------------------------------------

		public void PlayFever() {
			PlayAnimation("MACHINE.Logo.Fever");
		}

		public void PlayDefault() {
			PlayAnimation("MACHINE.Logo");
		}

		/// <summary>
		/// Both public play methods pass a clip name here. Animation.Play stops other clips in the
		/// same layer before starting the named one.
		/// </summary>
		protected void PlayAnimation(string clip) {
			if (logo != null) {
				bool ret = logo.Play(clip);
			}
		}
	}
}
