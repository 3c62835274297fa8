/*
 * Collects an email, checks it locally, then asks the membership service whether that account
 * exists and, if it does, requests a temporary password. The two requests are chained through
 * callbacks, and each failure shows a five-second popup.
 */
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;

public class ForgotPassword : MonoBehaviour
{
	[SerializeField]
	private GameObject main;

	[SerializeField]
	private GameObject alert;

	[SerializeField]
	private UIInput email;

	[SerializeField]
	private UILabel alertEmail;

	[SerializeField]
	private GameObject inputEmailOutGlow;

	private void Start()
	{
		this.email.text = NmZalderenMonoSingleton<MembershipManager>.Instance.GetDefaultEmail();
	}

	private void OnEnable()
	{
		this.main.SetActive(true);
		this.alert.SetActive(false);
		// Returns to the form view and focuses the email field each time the panel is shown.
		this.email.selected = true;
	}

	private void OnClickIssueTempPW()
	{
		if (string.IsNullOrEmpty(this.email.text))
		{
			this.email.selected = true;
			// The outline glow marks the email field as needing attention.
			this.inputEmailOutGlow.SetActive(true);
		}
		else if (!CommonTools.IsValidEmail(this.email.text))
		{
			this.email.selected = true;
			this.inputEmailOutGlow.SetActive(true);
			PopupMessage invalidEmailPopup = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Lobby.ErrorMsg.InvaildEmail"), 5f, null);
		}
		else
		{
			NmZalderenMonoSingleton<MembershipManager>.Instance.RequestAccountExists(this.email.text, delegate(bool success, string text, string error)
			{
				if (success)
				{
					// Copies the address into the alert before the second request so the
					// confirmation shows what was submitted.
					this.alertEmail.text = this.email.text;
					NmZalderenMonoSingleton<MembershipManager>.Instance.RequestTempPassword(this.email.text, delegate(bool s, string t, string e)
					{
						// The alert view replaces the form only when the request reports success.
						if (!s)
						{
							// The failure text comes from the response JSON at body.msg.
							PopupMessage tempPasswordFailPopup = PopupTools.CreateMessagePopup(MembershipUtil.GetJsonValue(t, "body", "msg"), 5f, null);
							return;
						}
						this.main.SetActive(false);
						this.alert.SetActive(true);
					});
				}
				else
				{
					PopupMessage loginFailPopup = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail.204"), 5f, null);
				}
			});
		}
	}
}
