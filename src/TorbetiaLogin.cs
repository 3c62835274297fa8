/*
 * Validates the login form, saves the keep-logged-in choice, then looks up the email and requests
 * a login. Only an existing account with mem_type F stops with an error; both other outcomes show
 * loading and request the same login.
 */
using UnityEngine;

public class TorbetiaLogin : MonoBehaviour
{
	[SerializeField]
	UIInput email;
	
	[SerializeField]
	UIInput password;
	
	[SerializeField]
	UICheckbox keepLoggedIn;
	
	[SerializeField]
	GameObject inputEmailOutGlow;
	
	[SerializeField]
	GameObject inputPWOutGlow;
	
	[SerializeField]
	GameObject MOB;
	
	[SerializeField]
	GameObject PC;

	void Start()
	{
		// isPC is fixed at false, so the mobile layout is always the one shown.
		bool isPC = false;
		PC.SetActive( isPC );
		MOB.SetActive( !isPC );
	
		email.text = MembershipManager.Instance.GetDefaultEmail();
	}
	
	void OnEnable()
	{
		email.selected = true;
	}

	void OnClickLogin()
	{
		if ( CheckEmptyInput() == true )
			return;
		
		if ( CommonTools.IsValidEmail( email.text ) == false )
		{
			// Format errors move focus but, unlike empty fields, do not change the glow.
			email.selected = true;
			PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.InvaildEmail"), 5.0f );
			return;
		}
		
		if ( CommonTools.IsValidPassword( password.text ) == false )
		{
			password.selected = true;
			PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.InvalidPW"), 5.0f );
			return;
		}

		// Stored as 1 or 0 before the lookup, so it is saved even if the login is later refused.
		MembershipInfo.KeepLoggedIn = (keepLoggedIn.isChecked == true) ? 1 : 0;
		MembershipManager.Instance.RequestAccountExists( email.text, OnAccountExistsCheckForTorbetiaLogin );
	}

	/// <summary>
	/// There is no confirm field here; the first empty box is highlighted and the click stops.
	/// </summary>
	private	bool	CheckEmptyInput()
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
		
		return false;
	}

	#region UI
	
	enum SignUpInputType
	{
		EMAIL = 1,
		PASSWORD = 2,
	}
	
	void HighLightBox( SignUpInputType type )
	{
		if ( type == SignUpInputType.EMAIL )
		{
			email.selected = true;
			inputEmailOutGlow.SetActive( true );
			inputPWOutGlow.SetActive( false );
		}
		else if ( type == SignUpInputType.PASSWORD )
		{
			password.selected = true;
			inputEmailOutGlow.SetActive( false );
			inputPWOutGlow.SetActive( true );
		}
	}
	
	#endregion
	

	void OnAccountExistsCheckForTorbetiaLogin( bool success, string text, string error )
	{
		if ( success == true )
		{
			string mem_type = MembershipUtil.GetJsonValue( text, "body", "mem_type" );
		
			if ( mem_type == "F" )
			{
				PopupTools.CreateMessagePopup( SettingSystem.Instance.Localize("Lobby.ErrorMsg.LoginFail.201"), 5.0f );
			}
			else
			{
				PopupTools.ShowLoading( true, 0.0f );
				MembershipManager.Instance.RequestTorbetiaLogin( email.text, password.text );
			}
		}
		else 
		{
			// A failed lookup still goes on to the login request, the same as an existing account.
			PopupTools.ShowLoading( true, 0.0f );
			MembershipManager.Instance.RequestTorbetiaLogin(email.text, password.text);
		}
	}
}
