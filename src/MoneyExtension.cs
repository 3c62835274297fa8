namespace System.Extension
{
	/// <summary>Extension methods of the project's own value types.</summary>
	public static class MoneyExtension
	{
		/// <summary>The money as CommonTools.MoneyFormat shows it by default (no currency sign).</summary>
		public static string MoneyFormat(this long money)
		{
			return CommonTools.MoneyFormat(money);
		}
	}
}
