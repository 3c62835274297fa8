/*
 * Declares the scoring combination kinds and a table of short point values, exposed through a
 * read-only wrapper so callers can read entries but not replace them.
 */
using System.Collections.ObjectModel;
using UnityEngine;

#region GOSTOP
namespace GOSTOP
{
	/// <summary>
	/// 쪽보 처리 Class
	/// 1. 점수 쪽보 계산 (점수, 타입)
	/// </summary>

	public class JOKBO
	{
		public enum KIND
		{
			BIDORI, GODORI, BI6DORI, HONGDAN, CHUNGDAN, BIDAN, CHODAN, BICHODAN, BIKWANG, ThreeKwang, FourKwang, FiveKwang, MUNGDDA, JOKBO_MAX
		};

		/// <summary>
		/// Twelve entries; only the private array can be written, and POINT wraps it without
		/// copying.
		/// </summary>
		private static readonly short[] _POINT = new short[] { 3, 5, 8, 3, 3, 2, 3, 5, 2, 3, 4, 15 };
		public static readonly ReadOnlyCollection<short> POINT = new ReadOnlyCollection<short>(_POINT);
	}
}
#endregion
