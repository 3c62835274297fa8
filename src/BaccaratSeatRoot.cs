using UnityEngine;
using System.Collections;

/// <summary>
/// The sit-down buttons of the table. After a sit request every button is disabled until the
/// server answers; with UseAutoEnable they come back by themselves after autoEnableTime, and a
/// seat that was taken meanwhile stays hidden (BaccaratPlayer.SitDown).
/// </summary>
public class BaccaratSeatRoot : MonoBehaviour
{
	[SerializeField]
	private BaccaratSeat[] seats;
	[SerializeField]
	private bool useAutoEnable = true;
	[SerializeField]
	private float autoEnableTime = 2.0f;

	public bool UseAutoEnable { get { return useAutoEnable; } }

	public void AllSeatDisable()
	{
		StopCoroutine("_AutoEnable");
		SetEnable(false);
	}

	public void AutoEnable()
	{
		StopCoroutine("_AutoEnable");
		StartCoroutine("_AutoEnable");
	}

	IEnumerator _AutoEnable()
	{
		yield return new WaitForSeconds(autoEnableTime);
		SetEnable(true);
	}

	void SetEnable(bool value)
	{
		if (seats == null)
			return;

		for (int i = 0; i < seats.Length; ++i)
		{
			if (seats[i] != null)
				seats[i].SetEnable(value);
		}
	}
}
