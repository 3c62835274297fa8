/*
 * Holds the string keys for game-room rule settings, such as money and bet limits, dealer, bonus,
 * mission and turn-time options. Each key is a compile-time constant, so every caller shares one
 * spelling of it. Since C# copies const values into the code that uses them, changing a string
 * here takes effect elsewhere only after the dependent code is recompiled.
 */
namespace GameRuleDefine
{
	public static class GameRuleValue
	{
		public const string constUNITMONEY = "UNITMONEY";
		public const string constJOINOPTION = "JOINOPTION";
		public const string constROOMMEMO = "ROOMMEMO";
		public const string constMINTABLEMONEY = "MINTABLEMONEY";
		public const string constMAXTABLEMONEY = "MAXTABLEMONEY";
		public const string constBIGSMALL = "BIGSMALL";
		public const string constBETTING = "BETTING";
		public const string constDUTY = "DUTY";
		public const string constDEALER = "DEALER";
		public const string constDDANG = "DDANG";
		public const string constCHOICE = "CHOICE";
		public const string constBONUS = "BONUS";
		public const string const1PI = "1PI";
		public const string const2PI = "2PI";
		public const string const3PI = "3PI";
		public const string constSNATCH = "SNATCH";
		/// <summary>
		/// Matching uses the string value "BIDORY", not the spelling of the constant's name.
		/// </summary>
		public const string constBIDORI = "BIDORY";
		public const string const6DORI = "6DORI";
		public const string const5MUNG = "5MUNG";
		public const string constBIDAN = "BIDAN";
		public const string constBICHO = "BICHO";
		public const string const1STRULE = "1STRULE";
		public const string const5NOEAT = "5NOEAT";
		public const string const11_12X4 = "11_12X4";
		public const string constMISSION = "MISSION";
		public const string constBACKGO = "BACKGO";
		public const string constEATPIG = "EATPIG";
		public const string constBAKGI = "BAKGI";
		public const string constTURNTIME = "TURNTIME";
		public const string constGETMONEYLIMIT = "GETMONEYLIMIT";
		public const string constMINBETMONEY = "MINBETMONEY";
		public const string constMAXBETMONEY = "MAXBETMONEY";
		public const string constENTRYLIMITMONEY = "ENTRYLIMITMONEY";
	}
}
