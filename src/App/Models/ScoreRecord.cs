/*
 * Holds a single int score with no range check. Clone returns a new record carrying the same
 * value, independent of the original.
 */
using System;

namespace App.Models
{
	public class ScoreRecord : ICloneable, IBinaryPacket
	{
		public int Score
		{
			get
			{
				return this.score;
			}
			set
			{
				this.score = value;
			}
		}

		public virtual object Clone()
		{
			ScoreRecord record = new ScoreRecord(this);
			return record;
		}

		public ScoreRecord()
		{
		}

		public ScoreRecord(ScoreRecord other)
		{
			this.score = other.score;
		}

		private int score;
	}
}
