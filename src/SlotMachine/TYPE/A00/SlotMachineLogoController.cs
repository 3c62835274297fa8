/*
 * Plays a logo animation chosen in the inspector when the component starts: it either stops the
 * Animation, plays the normal clip or plays the fever clip. Other code can later switch between
 * the two clips through the public play methods. All playback goes through one helper, which does
 * nothing when no Animation is assigned.
 */
using UnityEngine;

namespace SlotMachine.TYPE.A00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineLogoController")]
	public class SlotMachineLogoController : MonoBehaviour, global::SlotMachine.Common.ISlotLogo
	{
		public enum PlayAutomatically
		{
			None,
			Default,
			Fever,
		}
		#region private members
		[SerializeField] Animation			logo					= null;
				
		/// <summary>
		/// This is read only in Start, so changing it afterwards does not change what is playing.
		/// </summary>
		[SerializeField] PlayAutomatically	playAutomatically		= PlayAutomatically.Default;
		#endregion
		#region mono methods
		void Start()
		{
			if (logo != null) {
				switch (playAutomatically)
				{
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
		#region animations
		/// <summary>
		/// Plays the animation fever.
		/// </summary>
		public void PlayFever()
		{
			PlayAnimation("MACHINE.Logo.Fever");
		}

		/// <summary>
		/// Plays the animation default.
		/// </summary>
		public void PlayDefault()
		{
			PlayAnimation("MACHINE.Logo");
		}
		#endregion
		#region private methods
		/// <summary>
		/// The clip name passed here must name a clip on the assigned Animation.
		/// </summary>
		protected void PlayAnimation(string clip)
		{
			if (logo != null) {
				logo.Play(clip);
			}
		}
		#endregion

	}
}
