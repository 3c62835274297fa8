/*
 * Static helpers that classify the current game by its GSSN and route money reads and writes.
 * Tournament money is kept as credit and normal money as poker money.
 */
using UnityEngine;
using DrareVo.Common;

public class SlotMachineCommon : MonoBehaviour
{
	#region Properties
	public static long GameMoney
	{
		get
		{
			if (IsTournament())
				return ZalbeZa<TOURNAMENT.TNMTDataPool>.Instance.Credit;
			else
				return ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney;
		}
		set
		{
			// Only the non-tournament path also updates MyTotalMoney.
			if (IsTournament())
				ZalbeZa<TOURNAMENT.TNMTDataPool>.Instance.Credit = value;
			else
			{
				ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney = value;
				GameDefine.MyTotalMoney = value;
			}
		}
	}
	#endregion

	#region Methods
	public static bool IsSlotMachine()
	{
		return IsSlotMachine((zalderen.GALVELIOGameSSN)ZalbeZa<GameDataMan>.Instance.GetGSSN());
	}

	public static bool IsSlotMachine(zalderen.GALVELIOGameSSN ssn)
	{
		// Drops the last two digits; for example 512 becomes 500, so any GSSN from 500 to 599
		// counts as a slot machine.
		var	ssnByRC = ((uint)ssn / 100) * 100;

		return ssnByRC == 500u;
	}

	public static bool IsTournament()
	{
		return IsTournament((zalderen.GALVELIOGameSSN)ZalbeZa<GameDataMan>.Instance.GetGSSN());
	}

	public static bool IsTournament(zalderen.GALVELIOGameSSN ssn)
	{
		var	ssnByRC = ((uint)ssn / 100) * 100;

		// Any GSSN from 700 to 799 counts as a tournament.
		return ssnByRC == 700u;
	}

	public static bool IsTournamentLobby()
	{
		const bool		isActive	= true;
		uint			ssn			= ZalbeZa<GameDataMan>.Instance.GetGSSN();
		
		// A lobby is only reported when the GSSN is 0 and the tournament lobby singleton exists.
		if (ssn == 0)
			return TOURNAMENT.TNMTLobbyMain.IsActive == isActive;
		else
			return false;
	}

	public static bool IsTournamentOpen()
	{
		// Only ids 700 to 703 are checked, although IsTournament accepts the whole 700 to 799
		// range.
		if (		ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen(700) ||
					ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen(701) ||
					ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen(702) ||
					ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen(703)		)
			return true;

		return false;
	}

	public static bool IsSlotMachineLobby()
	{
		const bool		isActive	= true;
		uint			ssn			= ZalbeZa<GameDataMan>.Instance.GetGSSN();
		
		if (ssn == 0)
			return SlotMachine.Lobby.SlotMachineLobby.IsActive == isActive;
		else
			return false;
	}
	#endregion
}
