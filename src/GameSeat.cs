/*
 * Unity component that returns its serialized seat index, which is -1 unless set.
 */
using UnityEngine;

public class GameSeat : MonoBehaviour
{
	[SerializeField]
	public int seat = -1;

	public int GetSeatIndex()
	{
		return this.seat;
	}
}
