/*
 * Classifies a tournament prize from the claim flag, progress status, rank and player count.
 */
using System;

using UnityEngine;

namespace TOURNAMENT
{
	public class TNMTPrize
	{
		public enum Type
		{
			Normal,
			_1st,
			Lucky,
			Over,
			Cancelled,

			Max
		}
		
		public static Type GetType(string receipt_YN, int progressStatus, long expireDate, int rank, int playerCount)
		{
			if (receipt_YN.ToUpper() == "Y")
			{
				return Type.Normal;
			}
			
			if (progressStatus == 3)
			{
				return Type.Cancelled;
			}
			
			if (rank == 1)
			{
				return Type._1st;
			}
			
			// Ranks 2–5 qualify only with more than five players: rank 4 of 8 gives Lucky, or Over
			// once expireDate has passed, while rank 4 of 5 gives Normal.
			if (playerCount > 5 && (rank >= 2 && rank <= 5))
			{
				long now = CommonTools.ConvertTimeToLong(DateTime.UtcNow);
				
				if (now > expireDate)
				{
					return Type.Over;
				}
				
				return Type.Lucky;
			}

			return Type.Normal;
		}
	}
}
