/*
 * Card value for the baccarat logic: an index where -1 means empty, split into suit (index / 13)
 * and rank (index % 13). Cards order by rank and then by suit, convert implicitly to and from int,
 * and compare for equality by index.
 */
namespace BaccaratLogic
{
	public class BaccaratCard
	{
		private int index = -1;

		public void Reset()
		{
			index = -1;
		}

		public bool IsEmpty()
		{
			return this.index < 0;
		}

		public int Suit() { return this.index / 13; }
		public int Number() { return this.index % 13; }

		public int Compair(BaccaratCard compareCard)
		{
			// Example: index 14 (suit 1, rank 1) against index 1 (suit 0, rank 1): the ranks tie,
			// so the result is 1 and 14 > 1.
			int result = this.Number() - compareCard.Number();
			if (result == 0)
			{
				result = this.Suit() - compareCard.Suit();
			}
			return result;
		}

		public void Swap(BaccaratCard swapCard)
		{
			int index = this.index;
			this.index = swapCard.index;
			swapCard.index = index;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			return index == ((BaccaratCard)obj).index;
		}

		public override int GetHashCode()
		{
			return index.GetHashCode();
		}

		/// <summary>
		/// Rank 0 is "2" and 11 is "K"; rank 12, and the -1 remainder of an empty card, fall
		/// through to "A".
		/// </summary>
		public string Name()
		{
			switch(Number())
			{
			case 11: return "K";
			case 10: return "Q";
			case 9: return "J";
			case 8: return "10";
			case 7: return "9";
			case 6: return "8";
			case 5: return "7";
			case 4: return "6";
			case 3: return "5";
			case 2: return "4";
			case 1: return "3";
			case 0: return "2";
			default: return "A";
			}
		}

		public static implicit operator sbyte(BaccaratCard card) { return (sbyte)card.index; }
		public static implicit operator int(BaccaratCard card) { return card.index; }
		/// <summary>
		/// Converting from int stores any value without a range check; for example, 60 gives suit
		/// 4.
		/// </summary>
		public static implicit operator BaccaratCard(int _index) { return new BaccaratCard(){index = _index}; }

		public static bool operator >(BaccaratCard a, BaccaratCard b) { return a.Compair(b) > 0; }
		public static bool operator <(BaccaratCard a, BaccaratCard b) { return a.Compair(b) < 0; }

		public static bool operator ==(BaccaratCard a, BaccaratCard b) { return a.index == b.index; }
		public static bool operator !=(BaccaratCard a, BaccaratCard b) { return a.index != b.index; }

		public static bool operator ==(BaccaratCard a, int b) { return a.index == b; }
		public static bool operator !=(BaccaratCard a, int b) { return a.index != b; }
		public static bool operator ==(int a, BaccaratCard b) { return a == b.index; }
		public static bool operator !=(int a, BaccaratCard b) { return a != b.index; }

	}
}
