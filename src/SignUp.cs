/*
 * Validates the sign-up form and then asks MembershipManager whether the email has an account. The
 * answer picks the path: mem_type F shows an error, any other existing account gets a confirm
 * popup that checks the password and logs in, and an email not found is registered or migrated. A
 * failed check highlights the box at fault and shows a five-second message.
 */
using System;
using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;

public class SignUp : MonoBehaviour
{
	// Members
	[SerializeField]
	UIInput email;
	[SerializeField]
	UIInput password;
	[SerializeField]
	UIInput confirmPassword;
	[SerializeField]
	GameObject inputEmailOutGlow;
	[SerializeField]
	GameObject inputPWOutGlow;
	[SerializeField]
	GameObject inputConfirmPWOutGlow;

	void Start()
	{
		email.text = MembershipManager.Instance.GetDefaultEmail();
	}
	
	void OnEnable()
	{
		email.selected = true;
	}
		
	void OnClickComplete()
	{
		// Checks run in field order and stop at the first failure, so only one box is highlighted
		// at a time.
		if ( CheckEmptyInput() == true )
			return;
		
		if ( CommonTools.IsValidEmail( email.text ) == false )
		{
			HighLightBox( SignUpInputType.EMAIL );
			PopupMessage msg = PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.InvaildEmail"), 5.0f );
			return;
		}
		
		if ( CommonTools.IsValidPassword( password.text ) == false )
		{
			HighLightBox( SignUpInputType.PASSWORD );
			PopupMessage msg = PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.InvalidPW"), 5.0f );
			return;
		}
		
		// The two passwords are compared only after the password itself passes, so a mismatch is
		// reported last.
		if ( password.text != confirmPassword.text )
		{
			HighLightBox( SignUpInputType.CONFIRMPASSWORD );
			PopupMessage msg = PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Login.SingUp.NotComparePW"), 5.0f );
			return;
		}
		
		MembershipManager.Instance.RequestAccountExists( email.text, OnAccountExitsCheckForSigUp );
	}
	
	void OnIsValidAccount( bool valid, string text, string error )
	{
		if ( valid  == true)
		{
			PopupTools.ShowLoading( true, 0.0f );
			MembershipManager.Instance.RequestTorbetiaLogin( email.text, password.text );
		}
		else
		{
			// Code 205 opens the login view with this email set as the default; any other code
			// shows a general login failure.
			string resultCode = MembershipUtil.GetJsonValue( text, "code" ).Trim();
			if ( resultCode == "205" )
			{
				MembershipManager.Instance.DefaultTorbetiaEmail = email.text;
				transform.root.GetComponent<Login>().SetActive(Login.ViewType.TorbetiaLogin, true);
			}
			else
			{
				PopupMessage msg = PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail"), 5.0f );
			}
		}
	}

	private bool CheckEmptyInput()
	{
		if ( string.IsNullOrEmpty( email.text ) == true )
		{
			HighLightBox( SignUpInputType.EMAIL );
			return true;
		}
		
		if ( string.IsNullOrEmpty( password.text ) == true )
		{
			HighLightBox( SignUpInputType.PASSWORD );
			return true;
		}
		
		if ( string.IsNullOrEmpty( confirmPassword.text ) == true )
		{
			HighLightBox( SignUpInputType.CONFIRMPASSWORD );
			return true;
		}
		
		return false;
	}

	#region UI
	
	enum SignUpInputType
	{
		EMAIL = 1,
		PASSWORD,
		CONFIRMPASSWORD
	}
	
	/// <summary>
	/// Each case lights one glow, clears the other two and moves input focus to that field.
	/// </summary>
	void HighLightBox( SignUpInputType type )
	{
		if ( type == SignUpInputType.EMAIL )
		{
			email.selected = true;
			inputEmailOutGlow.SetActive( true );
			inputPWOutGlow.SetActive( false );
			inputConfirmPWOutGlow.SetActive( false );
		}
		else if ( type == SignUpInputType.PASSWORD )
		{
			password.selected = true;
			inputEmailOutGlow.SetActive( false );
			inputPWOutGlow.SetActive( true );
			inputConfirmPWOutGlow.SetActive( false );
		}
		else if ( type == SignUpInputType.CONFIRMPASSWORD )
		{
			confirmPassword.selected = true;
			inputEmailOutGlow.SetActive( false );
			inputPWOutGlow.SetActive( false );
			inputConfirmPWOutGlow.SetActive( true );
		}
	}
	
	#endregion
	
	#region CallBack Function

	void OnAccountExitsCheckForSigUp( bool success, string text, string error )
	{
		if ( success == true )
		{
			// A successful lookup is treated as an existing account, and the else branch treats a
			// failed lookup as a new email to register.
			string mem_type = MembershipUtil.GetJsonValue( text, "body", "mem_type" );
		
			if ( mem_type == "F" )
			{
				PopupMessage msg = PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail.201"), 5.0f );
			}
			else
			{
				// Only a true result from the popup goes on to check the typed email and password
				// through OnIsValidAccount.
				var popup = PopupTools.CreateAlreadySignedUpPopup(PopupTools.GetNextLayer(PopupTools.Layer.TOP, PopupTools.Layer.TOPMOST), (result) =>
				{
					if(result == true)
					{
						MembershipManager.Instance.IsValidAccount(email.text, password.text, OnIsValidAccount );
					}
				});
			}
		}
		else
		{
			// Loading shows before the request, and LoginStatus.migrateTorbetia picks migration
			// over a new registration.
			PopupTools.ShowLoading( true, 0.0f );
			if ( LoginStatus.migrateTorbetia == true )
				MembershipManager.Instance.MigrateToTorbetia( email.text, password.text, null );
			else
				MembershipManager.Instance.RequestTorbetiaRegistration( email.text, password.text );
		}
	}
	
	#endregion
}
