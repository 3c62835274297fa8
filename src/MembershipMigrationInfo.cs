/*
 * Holds a pending account switch: SetMigrationInfo stores the new token, member type, USN and
 * profile fields and raises a flag that HaveMigrationInfo reports. DoMigration then copies the
 * stored values into MyInfo.Instance and MembershipInfo and clears the flag. SetMigrationInfo must
 * run before DoMigration, because a reset leaves the stored USN empty. A per-USN PlayerPrefs flag
 * records the welcome migration.
 */
using System;
using UnityEngine;
using DrareVo.Common;
using DataPool;
using System.ComponentModel;

public class MembershipMigrationInfo : ZalbeZa<MembershipMigrationInfo>
{
	public MembershipMigrationInfo()
	{
		ResetMigrationInfo();
	}

	[DefaultValue(false)]
	public static bool HaveUpgradePopup { get; set; }

	public bool	HaveMigrationInfo()
	{
		return migrationSkipLoginOnRestart;
	}

	public void SetMigrationInfo(string newAccessToken, MembershipInfo.MemberType memberType, string newUSN, string new_usr_id, string new_nickname, string new_mem_type, string new_img_url)
	{
		migrationAccessToken = newAccessToken;
		migrationMemberType = memberType;
		migrationSkipLoginOnRestart = true;
		
		// A null or empty USN falls back to the current user's USN, so DoMigration keeps the same
		// number.
		if ( string.IsNullOrEmpty( newUSN ) == true )
				{
					migrationUSN = MyInfo.Instance.USN.ToString();
		} else { 
		
		migrationUSN = newUSN;
		}
		migrationUID = new_usr_id;
		migrationNickname = new_nickname;
		migrationUserType = new_mem_type;
		migrationProfileImage = new_img_url;
	}

	public void	DoMigration()
	{
		MyInfo.Instance.USN = Convert.ToInt32(migrationUSN);
		MyInfo.Instance.AuthKey = migrationAccessToken;
		MyInfo.Instance.UID = migrationUID;
		MyInfo.Instance.NickName = migrationNickname;
		MyInfo.Instance.UserType = migrationUserType;
		MyInfo.Instance.ProfileImage = migrationProfileImage;
		
		MembershipInfo.AccessTokenUserType = migrationMemberType;
		MembershipInfo.AccessToken = migrationAccessToken;
		
		// Only the flag, USN, member type and token are reset; UID, nickname, user type and image
		// stay until the next SetMigrationInfo.
		ResetMigrationInfo();
	}

	public void	ResetMigrationInfo()
	{
		migrationSkipLoginOnRestart = false;
		migrationUSN = string.Empty;
		migrationMemberType = MembershipInfo.MemberType.Invalid;
		migrationAccessToken = string.Empty;
	}

	public bool	HaveWelcomeMigration
	{
		get
		{
			// The key follows the current USN, so USN 42 reads
			// "Membership.HaveWelcomeMigration.42" and each account keeps its own flag.
			string	key = "Membership.HaveWelcomeMigration." + MyInfo.Instance.USN;
			return (0 != PlayerPrefs.GetInt(key, 0)) ? true : false;
		}

		set
		{
			string	key = "Membership.HaveWelcomeMigration." + MyInfo.Instance.USN;
			// PlayerPrefs has no bool type, so the flag is stored as 1 or 0.
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}

	public void	RequestSomethingSwitchAccount()
	{
	}

	private MembershipInfo.MemberType	migrationMemberType;
	private bool		migrationSkipLoginOnRestart;
	private string	migrationAccessToken = string.Empty;
	private string	migrationUSN = string.Empty;
	
	private string	migrationUID = string.Empty;
	private string	migrationNickname = string.Empty;
	private string	migrationUserType = string.Empty;
	private string	migrationProfileImage = string.Empty;
}
