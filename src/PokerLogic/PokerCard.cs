/*
 * Represents a playing card as a single integer index, where -1 means empty. The suit is index /
 * 13 and the rank is index % 13; Name shows rank 0 as "2" and rank 12 as "A". Cards order by rank
 * first and suit second, and implicit conversions let an int stand in for a card.
 */
namespace PokerLogic
{
    public class PokerCard
    {
        /// <summary>
        /// -1 marks an empty card; IsEmpty treats any negative index as empty.
        /// </summary>
        private int index = -1;

        public PokerCard() { }

        public void Reset()
        {
            this.index = -1;
        }

        public bool IsEmpty()
        {
            return this.index < 0;
        }

        public int Suit()
        {
            // Example: index 27 gives suit 2 and number 1, which Name shows as "3".
            return this.index / 0xd;
        }

        public int Number()
        {
            return this.index % 0xd;
        }

        /// <summary>
        /// Positive when this card ranks higher. Equal ranks are decided by suit, so two distinct
        /// cards never compare as 0.
        /// </summary>
        public int Compare(PokerCard compareCard)
        {
            int num = this.Number() - compareCard.Number();
            if (num == 0)
            {
                num = this.Suit() - compareCard.Suit();
            }
            return num;
        }

        /// <summary>
        /// Exchanges only the indices; both objects stay where they are.
        /// </summary>
        public void Swap(PokerCard swapCard)
        {
            int num = this.index;
            this.index = swapCard.index;
            swapCard.index = num;
        }

        public void SetIndex(int _index)
        {
            this.index = _index;
        }

        public override bool Equals(object obj)
        {
            // Cards are equal only when both are exactly PokerCard and their indices match.
            if ((obj == null) || (base.GetType() != obj.GetType()))
            {
                return false;
            }
            PokerCard card = (PokerCard)obj;
            return this.index == card.index;
        }

        public override int GetHashCode()
        {
            return this.index.GetHashCode();
        }

        public string Name()
        {
            // Any number without a case, including 0, falls through to "2".
            switch (this.Number())
            {
                case 12:
                    return "A";

                case 11:
                    return "K";

                case 10:
                    return "Q";

                case 9:
                    return "J";

                case 8:
                    return "10";

                case 7:
                    return "9";

                case 6:
                    return "8";

                case 5:
                    return "7";

                case 4:
                    return "6";

                case 3:
                    return "5";

                case 2:
                    return "4";

                case 1:
                    return "3";
            }
            return "2";
        }

        /// <summary>
        /// Narrowing cast: indices outside -128 to 127 wrap.
        /// </summary>
        public static implicit operator sbyte(PokerCard card)
        {
            return (sbyte)card.index;
        }

        public static implicit operator int(PokerCard card)
        {
            return card.index;
        }

        /// <summary>
        /// Each conversion creates a new instance, which is why == compares indices rather than
        /// references.
        /// </summary>
        public static implicit operator PokerCard(int _index)
        {
            return new PokerCard { index = _index };
        }

        public static bool operator >(PokerCard a, PokerCard b)
        {
            return (a.Compare(b) > 0);
        }

        public static bool operator <(PokerCard a, PokerCard b)
        {
            return (a.Compare(b) < 0);
        }

        /// <summary>
        /// Compares indices, not references; a null operand on either side throws a
        /// NullReferenceException.
        /// </summary>
        public static bool operator ==(PokerCard a, PokerCard b)
        {
            return (a.index == b.index);
        }

        public static bool operator !=(PokerCard a, PokerCard b)
        {
            return (a.index != b.index);
        }
        public static bool operator ==(PokerCard a, int b)
        {
            return (a.index == b);
        }

        public static bool operator !=(PokerCard a, int b)
        {
            return (a.index != b);
        }
        public static bool operator ==(int a, PokerCard b)
        {
            return (a == b.index);
        }

        public static bool operator !=(int a, PokerCard b)
        {
            return (a != b.index);
        }
    }


}
