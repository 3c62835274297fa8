/*
 * Plays a logo Animation: Start stops it or plays the default or fever clip per a serialized
 * setting, and the public methods switch clips later; a missing Animation makes every call do
 * nothing.
 */
using UnityEngine;
namespace SlotMachine.TYPE.G00
{
	public class SlotMachineLogoController : MonoBehaviour
	{
		public enum PlayAutomatically
		{
			None = 0,
			Default = 1,
			Fever = 2,
		}

		[SerializeField]
		private Animation logo;

		[SerializeField]
		private PlayAutomatically playAutomatically = PlayAutomatically.Default;

		public SlotMachineLogoController()
		{
		}

		private void Start()
		{
			if (logo == null)
			{
				return;
			}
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

		public void PlayFever()
		{
			PlayAnimation("MACHINE.Logo.Fever");
		}

		public void PlayDefault()
		{
			PlayAnimation("MACHINE.Logo");
		}

		protected void PlayAnimation(string clip)
		{
			if (logo == null)
			{
				return;
			}
			// The clip name must match a clip on the assigned Animation for anything to play.
			logo.Play(clip);
		}
	}
}
