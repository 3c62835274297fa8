using UnityEngine;

/// <summary>
/// Sit-down button of one empty baccarat seat (shown by BaccaratPlayerUI.ShowSeat while the seat
/// is free); a click goes to BaccaratMain.OnClickSeatDown with the seat's GameSeat.
/// </summary>
public class BaccaratSeat : MonoBehaviour
{
	public void SetEnable(bool value)
	{
		CommonTools.SetButtonEnable(gameObject, value);
	}
}
