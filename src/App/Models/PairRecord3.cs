/*
 * Holds two int keys, each with a long value, as a mutable record; Clone copies all four fields
 * through the copy constructor, so the result is independent of the source.
 */
using System;

namespace App.Models
{
	public class PairRecord3 : ICloneable, IBinaryPacket
	{
		private int		left;
		private long	leftValue;
		private int		right;
		private long	rightValue;

		public PairRecord3()
		{
		}

		public PairRecord3(PairRecord3 other)
		{
			left		= other.left;
			leftValue	= other.leftValue;
			right		= other.right;
			rightValue	= other.rightValue;
		}

		public int	Left		{ get { return left; }			set { left = value; } }
		public long	LeftValue	{ get { return leftValue; }		set { leftValue = value; } }
		public int	Right		{ get { return right; }			set { right = value; } }
		public long	RightValue	{ get { return rightValue; }	set { rightValue = value; } }

		public virtual object Clone()
		{
			return new PairRecord3(this);
		}
	}
}
