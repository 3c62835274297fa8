/*
 * String identifiers for spin game types; "daily" is lowercase while the others are capitalized.
 */
using UnityEngine;

public static class SpinGameType 
{
	public static string DAILY = "daily";
	public static string COOLTIME = "Cooltime";
	public static string MEGASPIN = "Megaspin";
}                
