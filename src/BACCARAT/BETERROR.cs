/*
 * Holds one bet error as a zone, an error code and a long parameter, and converts it to and from
 * the Config block of a Toggle message (Left, Top, Length). A Window supplies the same three
 * values through the same field names.
 */
using App.Models;
using System;

namespace BACCARAT
{
	public struct BETERROR
	{
		public int m_Zone;

		public int m_Error;

		public long m_Param1;

		public BETERROR(BETERROR other)
		{
			this.m_Zone = other.m_Zone;
			this.m_Error = other.m_Error;
			this.m_Param1 = other.m_Param1;
		}

		public BETERROR(Window window)
		{
			this.m_Zone = window.Left;
			this.m_Error = window.Top;
			this.m_Param1 = window.Length;
		}

		/// <summary>
		/// Reads from toggle.Config, the same block GetZALDERENMsg writes, so a round trip keeps all
		/// three values.
		/// </summary>
		public BETERROR(Toggle toggle)
		{
			this.m_Zone = toggle.Config.Left;
			this.m_Error = toggle.Config.Top;
			this.m_Param1 = toggle.Config.Length;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			bool result;
			try
			{
				// Unboxing throws for null or for any object that is not a BETERROR; the catch
				// turns that into false instead of an exception.
				result = (this == (BETERROR)obj);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public void Clear()
		{
			// Zone 5 with zero error and parameter is the cleared marker; IsClear tests for
			// exactly this triple, so both must change together.
			this.m_Zone = 5;
			this.m_Error = 0;
			this.m_Param1 = 0L;
		}

		public bool IsClear()
		{
			return this.m_Zone == 5 && (this.m_Error == 0 && this.m_Param1 == 0L);
		}

		public void SetError(BonusKind zone, BoardZone error, long param1 = 0L)
		{
			// The enums are stored as plain ints, so the message carries their numeric values.
			this.m_Zone = (int)zone;
			this.m_Error = (int)error;
			this.m_Param1 = param1;
		}

		public override string ToString()
		{
			return string.Format("[BETERROR] zone:{0}  error:{1}  param1:{2}", this.m_Zone, this.m_Error, this.m_Param1);
		}

		public static Toggle GetZALDERENMsg(BETERROR betError)
		{
			return new Toggle
			{
				Config = 
				{
					Left = betError.m_Zone,
					Top = betError.m_Error,
					Length = betError.m_Param1
				}
			};
		}

		public static bool operator ==(BETERROR a, BETERROR b)
		{
			return a.m_Error == b.m_Error && a.m_Zone == b.m_Zone && a.m_Param1 == b.m_Param1;
		}

		public static bool operator !=(BETERROR a, BETERROR b)
		{
			return a.m_Error != b.m_Error || a.m_Zone != b.m_Zone || a.m_Param1 != b.m_Param1;
		}
	}
}
