using UnityEngine.SceneManagement;

/// <summary>
/// Tells that the link to the game server is lost. Its button starts the app again from the intro
/// scene, which signs in and connects anew.
/// </summary>
public class PopupDisconnected : PopupMessage
{
	public void Show()
	{
		SetMessage(SettingSystem.Instance.Localize("Popup.Disconnected.CheckNetwork"), 0f, SettingSystem.Instance.Localize("Popup.Reconnect"),
			() => SceneManager.LoadScene(0));
	}
}
