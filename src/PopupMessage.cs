using System;
using UnityEngine;

/// <summary>
/// A message with one button. The text shows on its label (and goes to the log) when it is set. The button (OnClickOK)
/// closes the popup and then runs the close callback; a time above 0 closes it by itself after
/// that many seconds.
/// </summary>
public class PopupMessage : MonoBehaviour
{
	/// <summary>Kept and hidden on close; popups made by PopupTools are destroyed instead.</summary>
	public bool cachedPopup = true;

	[SerializeField]
	protected UILabel label = null;

	protected string message = string.Empty;
	protected string buttonText = string.Empty;
	protected Action onClose;

	public string Message { get { return message; } }

	public void SetMessage(string message, float time, Action onClose)
	{
		SetMessage(message, time, string.Empty, onClose);
	}

	public void SetMessage(string message, float time, string buttonText, Action onClose)
	{
		this.message = message;
		this.buttonText = buttonText;
		this.onClose = onClose;
		Debug.Log("[" + GetType().Name + "] " + message + (string.IsNullOrEmpty(buttonText) ? string.Empty : " [" + buttonText + "]"));
		if (label == null)
		{
			label = NGUITools.AddWidget<UILabel>(gameObject);
		}
		label.text = message;

		CancelInvoke("OnClose");
		if (time > 0f)
		{
			Invoke("OnClose", time);
		}
	}

	public virtual void Visible(bool show)
	{
		gameObject.SetActive(show);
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
		OnClose();
	}

	public virtual void OnClose()
	{
		CancelInvoke("OnClose");
		Action callback = onClose;
		onClose = null;
		if (cachedPopup)
		{
			Visible(false);
		}
		else
		{
			Destroy(gameObject);
		}
		if (callback != null)
		{
			callback();
		}
	}
}
