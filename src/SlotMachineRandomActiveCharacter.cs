/*
 * Shows one randomly chosen character each time the object is enabled, hiding the rest first.
 */
using UnityEngine;

public class SlotMachineRandomActiveCharacter : MonoBehaviour
{
	[SerializeField]
	private GameObject[] character = null;

	void OnEnable()
	{
		for (int i = 0; i < character.Length; ++i)
		{
			CommonTools.SetActive(character[i], false);
		}

		// The upper bound is excluded, so any of the entries can be picked; the array needs at
		// least one.
		CommonTools.SetActive(character[Random.Range(0, character.Length)], true);
    }
}
