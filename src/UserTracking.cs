using DrareVo.Common;
using UnityEngine;

/// <summary>
/// User action tracking. No analytics service is attached: every event is written to the log.
/// </summary>
public class UserTracking : ZalbeZaMono<UserTracking>
{
	private const string LP = "[UserTracking] ";

	/// <summary>Name of the game the user is in, used to group events by game.</summary>
	public static string SSNtoName()
	{
		return ((zalderen.GALVELIOGameSSN)ZalbeZa<GameDataMan>.Instance.GetGSSN()).ToString();
	}

	public void LogEvent(zalderen.GALVELIOGameSSN ssn)
	{
		Debug.Log(LP + "Enter " + ssn.ToString());
	}

	public void LogEvent(uint ssn)
	{
		LogEvent((zalderen.GALVELIOGameSSN)ssn);
	}

	public void LogEventSale(string productID, string price, string currency, object transactionID)
	{
		Debug.Log(LP + "Sale " + productID + " " + price + " " + currency + " " + transactionID);
	}

	public void GAEvent(string category, string action)
	{
		Debug.Log(LP + category + " : " + action);
	}

	public void OneGroupEvent(string category, string action)
	{
		Debug.Log(LP + category + " : " + action);
	}

	public void BeginGroupEvent(string category)
	{
		Debug.Log(LP + "Begin " + category);
	}

	public void EndGroupEvent(string category, bool send = true)
	{
		Debug.Log(LP + "End " + category + (send ? string.Empty : " (not sent)"));
	}
}
