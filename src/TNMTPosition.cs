/*
 * On Awake, moves the object to one of two serialized local positions, using the second while in
 * tournament mode.
 */
using UnityEngine;

public class TNMTPosition : MonoBehaviour
{
	[SerializeField]
	private Vector3 position = Vector3.zero;

	[SerializeField]
	private Vector3 positionInTournament = Vector3.zero;

	private void Awake()
	{
		if (SlotMachineCommon.IsTournament())
		{
			transform.localPosition = positionInTournament;
		}
		else
		{
			transform.localPosition = position;
		}
	}
}
