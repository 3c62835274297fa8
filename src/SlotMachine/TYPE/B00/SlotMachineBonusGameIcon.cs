using UnityEngine;

namespace SlotMachine.TYPE.B00
{
	/// <summary>
	/// SlotMachineBonusGameIcon.
	/// Manage Icon on each whell column.
	/// Bonus game icon is occur five icon. So icon count is five too.
	/// This class recognise Six icon.
	/// Because last icon is special icon.
	/// </summary>
	public class SlotMachineBonusGameIcon : MonoBehaviour
	{
		[SerializeField] GameObject [] iconOn;
		[SerializeField] GameObject specialEffect;
		[SerializeField] AudioClip iconOnSound;
		
		public bool IsNextSpecialGame
		{
			get
			{
				if (specialEffect != null) return specialEffect.activeInHierarchy;
				// Without a special effect object, the second-to-last icon stands in as the marker
				// that the next bonus game is special.
				return iconOn[iconOn.Length - 2].activeInHierarchy;
			}
		}
		/// <summary>
		/// Reset icons.
		/// make icon state to off.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < iconOn.Length; i++)
			{
				CommonTools.SetActive(iconOn[i], false);
			}
			CommonTools.SetActive(specialEffect, false);
		}
		/// <summary>
		/// activate icon and sound.
		/// </summary>
		/// <returns>Total length of the icon animations.</returns>
		/// <param name="numberOfBonusGames">Number of bonus games.</param>
		public float IconOn(int numberOfBonusGames)
		{
			if (numberOfBonusGames <= 0) return 0.0f;
			
			AudioSource source = SoundSystem.Instance.PlaySound(iconOnSound, 0.0f);
			float totalTime = 0.0f;

			// Icons before the last one only animate if not already on, so icons lit in an earlier
			// round add no time; the final icon always replays and always adds its clip length.
			for (int i = 0; i < numberOfBonusGames - 1; i++)
			{
				if (iconOn[i].activeInHierarchy == false)
				{
					CommonTools.SetActive(iconOn[i], true);

					totalTime += iconOn[i].GetComponent<Animation>().clip.length;
				}
			}
			// numberOfBonusGames is used directly as an index, so it must not exceed the length of
			// iconOn.
			CommonTools.SetActive(iconOn[numberOfBonusGames - 1], true);
			totalTime += iconOn[numberOfBonusGames - 1].GetComponent<Animation>().clip.length;

			return totalTime;
		}

		public void ActiveSpecialEffect()
		{
			CommonTools.SetActive(specialEffect, true);
		}
	}
}
