/*
 * Wraps a linked list of ints. Clone copies the values into a new list, so the copy can be changed
 * without touching the original.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class NumberList : ICloneable, IBinaryPacket
	{
		public LinkedList<int> Numbers
		{
			get
			{
				return this.numbers;
			}
			set
			{
				this.numbers = value;
			}
		}

		public virtual object Clone()
		{
			NumberList list = new NumberList(this);
			return list;
		}

		public NumberList()
		{
		}

		public NumberList(NumberList other)
		{
			this.numbers = new LinkedList<int>(other.numbers);
		}

		private LinkedList<int> numbers = new LinkedList<int>();
	}
}
