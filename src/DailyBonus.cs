using System;
using UnityEngine;

/// <summary>
/// The bonus wheel screen. It is shown for one kind of spin game (SpinGameType: daily, cool time,
/// mega spin) and tells its listeners when a cool-time game is over.
/// </summary>
public class DailyBonus : MonoBehaviour
{
	public Action onEndCoolTimeGame;

	string spinGameType = SpinGameType.DAILY;

	public void SetSpinGameType(string type)
	{
		spinGameType = type;
	}
}
