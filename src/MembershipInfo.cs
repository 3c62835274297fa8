using UnityEngine;

/// <summary>
/// MemberShip 정보 클래스
/// </summary>
public class MembershipInfo
{
	/// <summary>
	/// ClientID
	/// </summary>
	/// <value>The client I.</value>
	public static string ClientID
	{
		get{
			// Both results are fixed strings; no other client ID is produced.
			if(GalvelioEnvironment.Instance.IsVelrovoPlatform)
			  return "3";
			else
				return ("1");
		}
	}

	/// <summary>
	/// Game 언어
	/// </summary>
	/// <value>The game language.</value>
	public static string GameLanguage
	{
		get {
			string localize = SettingSystem.Instance.Localize("Language.Enum");
			int langID = 2;
			// Only a numeric setting is passed through; "abc", null or empty fall back to "2".
			if( !string.IsNullOrEmpty(localize) && int.TryParse(localize, out langID) )
				return localize;
			else
				return "2";
		}
	}

	/// <summary>
	/// Game언어에 대한 Enum Value
	/// </summary>
	/// <value>The game language enum.</value>
	public static int GameLanguageEnum
	{
		get {
			string localize = GameLanguage;
			int langID = 2;
			// GameLanguage already returns a numeric string, so this parse succeeds and the
			// returned number matches it.
			int.TryParse(localize, out langID);
			return langID;
		}
	}

	/// <summary>
	/// 로그인 인증이 필요할때 쓰는 Enum
	/// </summary>
	public enum MemberType
	{
		Invalid,
		Guest,
		Facebook,
		Torbetia,
		MAX
	}
	
	/// <summary>
	/// 재화 요청 타입
	/// </summary>
	public enum RequestType
	{
		SupportMoney,		// 지원금
		Refill,				// 리필
		InviteFriend,		// 친구초대
	}

	/// <summary>
	/// 로그인 정보 초기화
	/// </summary>
	public static void Reset() 
	{
		// Facebook으로 로그아웃 하는지 체크
		bool lastLogoutFB = MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook;
		// Read the account type before the token is cleared, because the next steps set it to
		// Invalid and the Facebook check would then always be false.
		MembershipInfo.LastLogoutWasFacebook = lastLogoutFB;
		
		// 토큰 지우기
		MembershipInfo.AccessToken = string.Empty;
		// Storing Invalid clears only the type; NonGuestPlayed stays true once set.
		MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Invalid;
		
		// Facebook으로 로그아웃 하는지 체크
		if(lastLogoutFB)
			FB.Logout();
	}
	
    /// <summary>
    /// 게스트가 아닌 유저가 게임을 플레이 했는지 체크
    /// </summary>
    /// <value><c>true</c> if non guest played; otherwise, <c>false</c>.</value>
    public static bool NonGuestPlayed
    {
        get
        {
            return ((0 != PlayerPrefs.GetInt("Membership.NonGuestPlayed", (int)0)) ? true : false);
        }

        set
        {
            PlayerPrefs.SetInt("Membership.NonGuestPlayed", ((value) ? 1 : 0));
        }
    }

	/// <summary>
	/// Galvelio Access Token 세팅
	/// </summary>
	/// <param name="memberType">Galvelio user type.</param>
	/// <param name="accessToken">Galvelio access token.</param>
	public static void SetAccessToken(MemberType memberType, string accessToken) {
		// The type is stored even if the token is empty; an out-of-range type still keeps the
		// token.
		AccessTokenUserType = memberType;
		AccessToken = accessToken;
	}
	
    /// <summary>
    /// Galvelio Access Token에 대한 User Type
    /// </summary>
    /// <value>The type of the access token user.</value>
    public static MemberType AccessTokenUserType
    {
        get
        {
            // Any stored number outside the open range (Invalid, MAX) reads as Invalid, so a stale
            // or hand-edited value of 4 or -1 is never returned as a member type.
            int token = PlayerPrefs.GetInt("Membership.GalvelioAccessTokenUserType", (int)MemberType.Invalid);
            if(token > (int)MemberType.Invalid && token < (int)MemberType.MAX)
                return ((MemberType)token);
            else
                return MemberType.Invalid;
        }

        set
        {
            int memberType = ((int)value);
            // Out-of-range values, MAX included, are stored as Invalid rather than rejected.
            if(memberType > (int)MemberType.Invalid && memberType < (int)MemberType.MAX) {
                PlayerPrefs.SetInt("Membership.GalvelioAccessTokenUserType", memberType);
                // 페이스북이나 씨스타 계정으로 로그인 되는 경우 NonGuestPlayed 설정한다.
                if(value == MemberType.Facebook || value == MemberType.Torbetia)
                    NonGuestPlayed = true;
            }
            else
                PlayerPrefs.SetInt("Membership.GalvelioAccessTokenUserType", (int)MemberType.Invalid);
        }
    }

    /// <summary>
    /// Galvelio Access Token
    /// </summary>
    /// <value>The access token.</value>
    public static string AccessToken
    {
        get
        {
            return PlayerPrefs.GetString("Membership.GalvelioAccessToken", string.Empty).Trim();
        }

        set
        {
            // The value must not be null; Reset clears with an empty string for this reason.
            PlayerPrefs.SetString("Membership.GalvelioAccessToken", value.Trim());
        }
    }

    /// <summary>
    /// 마지막 로그인 타입을 저장
    /// </summary>
    /// <value>The keep logged in.</value>
    public static int KeepLoggedIn 
    {
        get
        {
            return PlayerPrefs.GetInt("Membership.KeepLoggedIn", (int)0);
        }

        set
        {
            PlayerPrefs.SetInt("Membership.KeepLoggedIn", value);
        }
    }

    /// <summary>
    /// 마지막 로그아웃이 Facebook 으로 부터 일어났는지 체크
    /// </summary>
    /// <value><c>true</c> if last logout was facebook; otherwise, <c>false</c>.</value>
    public static bool LastLogoutWasFacebook 
    {
        get
        {
            return ((0 != PlayerPrefs.GetInt("Membership.LastLogoutWasFacebook", (int)0)) ? true : false);
        }
        set
        {
            PlayerPrefs.SetInt("Membership.LastLogoutWasFacebook", ((value) ? 1 : 0));
        }
    }

    /// <summary>
    /// 시스타 회원번호 저장
    /// </summary>
    /// <value>The history sea star I.</value>
    public static string HistoryTorbetiaID
    {
        get
        {
            return PlayerPrefs.GetString("Membership.HistoryTorbetiaID", string.Empty).Trim();
        }

        set
        {
            PlayerPrefs.SetString("Membership.HistoryTorbetiaID", value.Trim());
        }
    }

    /// <summary>
    /// 시스타로 이전 여부
    /// </summary>
    /// <value><c>true</c> if sea star played; otherwise, <c>false</c>.</value>
    public static bool TorbetiaPlayed
    {
        get
        {
            return ((0 != PlayerPrefs.GetInt("Membership.TorbetiaPlayed", (int)0)) ? true : false);
        }

        set
        {
            PlayerPrefs.SetInt("Membership.TorbetiaPlayed", ((value) ? 1 : 0));
        }
    }

    /// <summary>
    /// 시스타 로그인시 좌표
    /// </summary>
    /// <value>The random.</value>
    public static string GetAcctoken_Random(string tokenKey)
    {
        // The token key is appended with no separator, so tokenKey "7" reads
        // "Membership.Acctoken_Random7".
        return PlayerPrefs.GetString("Membership.Acctoken_Random" + tokenKey, string.Empty).Trim();
    }
    public static void SetAcctoken_Random(string tokenKey, string value)
    {
        string key = "Membership.Acctoken_Random" + tokenKey;
        // Null or empty deletes the key; a whitespace-only value is stored as empty after
        // trimming, and the getter returns empty in both cases.
        if(string.IsNullOrEmpty(value))
        {
            if(PlayerPrefs.HasKey(key))
                PlayerPrefs.DeleteKey(key);
        }
        else
            PlayerPrefs.SetString(key, value.Trim());
    }

    /// <summary>
    /// 시스타 로그인 레시피
    /// </summary>
    /// <value>The Now.</value>
    public static string GetAcctoken_Now(string tokenKey)
    {
        return PlayerPrefs.GetString("Membership.Acctoken_Now" + tokenKey, string.Empty).Trim();
    }
    public static void SetAcctoken_Now(string tokenKey, string value)
    {
        string key = "Membership.Acctoken_Now" + tokenKey;
        if(string.IsNullOrEmpty(value))
        {
            if(PlayerPrefs.HasKey(key))
                PlayerPrefs.DeleteKey(key);
        }
        else
            PlayerPrefs.SetString(key, value.Trim());
    }

    /// <summary>
    /// Login 계정 유저 전화번호
    /// </summary>
    /// <value>The user.</value>
    public static string GetAcctoken_USN(string tokenKey)
    {
        return PlayerPrefs.GetString("Membership.Acctoken_USN" + tokenKey, string.Empty).Trim();
    }
    public static void SetAcctoken_USN(string tokenKey, string value)
    {
        string key = "Membership.Acctoken_USN" + tokenKey;
        if(string.IsNullOrEmpty(value))
        {
            if(PlayerPrefs.HasKey(key))
                PlayerPrefs.DeleteKey(key);
        }
        else
            PlayerPrefs.SetString(key, value.Trim());
    }

    /// <summary>
    /// 회원님의 전화번호가 입력되어있는 나라 (English)
    /// </summary>
    /// <value>The nation.</value>
    public static string Nation_ENG
    {
        get
        {
            return PlayerPrefs.GetString("Membership.Nation_ENG", string.Empty).Trim();
        }

        set
        {
            string nation = value.Trim();
            PlayerPrefs.SetString("Membership.Nation_ENG", nation);
            // The country is saved first; Malay is chosen only when the device language is Unknown
            // and the trimmed code is exactly "MY", so "my" does not match.
            if (Application.systemLanguage == SystemLanguage.Unknown && nation == "MY") {

                SettingSystem.Instance.ChangeLocalization("Malay");


            }
        }
    }

}
