using System;
using UnityEngine;

/// <summary>
/// A question with two buttons: OnClickOK answers true, OnClickCancel false. The popup closes
/// before the callback runs. The text goes to the log when it is set.
/// </summary>
public class PopupConfirm : MonoBehaviour
{
	protected Action<bool> onResult;

	public void SetMessage(string message, string okText, string cancelText, Action<bool> onResult)
	{
		this.onResult = onResult;
		Debug.Log("[" + GetType().Name + "] " + message + " [" + okText + "] [" + cancelText + "]");
	}

	protected virtual void OnEnable()
	{
		PopupTools.Register(gameObject);
	}

	protected virtual void OnDisable()
	{
		PopupTools.Unregister(gameObject);
	}

	protected void OnClickOK()
	{
		Close(true);
	}

	protected void OnClickCancel()
	{
		Close(false);
	}

	/// <summary>The back button answers no.</summary>
	public void OnClose()
	{
		Close(false);
	}

	void Close(bool result)
	{
		Action<bool> callback = onResult;
		onResult = null;
		Destroy(gameObject);
		if (callback != null)
		{
			callback(result);
		}
	}
}
