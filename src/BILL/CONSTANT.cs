namespace BILL
{
	/// <summary>Values the purchase check sends to the billing server.</summary>
	public class CONSTANT
	{
		/// <summary>The store a purchase was made in.</summary>
		public enum MARKET_TYPE
		{
			GOOGLE,
		}
	}
}
