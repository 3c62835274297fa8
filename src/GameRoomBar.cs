using UnityEngine;

/// <summary>
/// The top menu bar of a game room (prefab "Prefabs/Window - GameTopMenu").
/// </summary>
public class GameRoomBar : MonoBehaviour
{
	[SerializeField]
	private GameObject money;

	/// <summary>
	/// Shows or hides the money display, e.g. hidden during a slot bonus game.
	/// </summary>
	public void ShowMoney(bool show)
	{
		CommonTools.SetActive(money, show);
	}
}
