using UnityEngine;

public abstract class GamePlayerHand : GameWnd
{
	/// <summary>
	/// -1 marks a slot with no card. Negative values in general are treated as empty by FindEmpty.
	/// </summary>
	protected const int constEmptySlot = -1;

	[SerializeField]
	protected int[] cards;
	/// <summary>
	/// The subclass must set this before Awake runs, because the card array is sized from it.
	/// </summary>
	protected int maxHandSize;
	/// <summary>
	/// slotLength is the number of slots in use, and empty slots are included. cardCount is how
	/// many of those slots hold a card, so cardCount is at most slotLength.
	/// </summary>
	protected uint slotLength;
	protected uint cardCount;

	protected GamePlayerHand()
	{
	}

	public uint Length		{ get { return slotLength; } }
	public uint CardCount	{ get { return cardCount; } }

	public int this[int index]
	{
		// Only indexes below slotLength are reachable. Reads outside that range return -1, and
		// writes outside it are ignored without changing cardCount.
		get { return (index >= 0 && index < slotLength) ? cards[index] : constEmptySlot; }
		set { if(index >= 0 && index < slotLength) cards[index] = value; }
	}

	protected virtual void Awake()
	{
		cards = new int[maxHandSize];
		Clear();
	}

	/// <summary>
	/// 모두 지운다.
	/// </summary>
	public virtual void Clear()
	{
		for(int i = 0; i < cards.Length; ++i)
		{
			cards[i]	= constEmptySlot;
		}

		slotLength	= 0;
		cardCount	= 0;
		Invalidate();
	}

	/// <summary>
	/// cardIndex 가 존재하는국 조사한다.
	/// </summary>
	public int Find(int cardIndex)
	{
		for(int i = 0; i < slotLength; ++i)
		{
			if(cards[i] == cardIndex)
			{
				return i;
			}
		}
		return constEmptySlot;
	}

	public int FindEmpty()
	{
		// first empty or fake card search
		for(int i = 0; i < cards.Length; ++i)
		{
			// This scans the whole array, including slots beyond slotLength, and accepts any
			// negative value.
			if(cards[i] < 0)
			{
				return i;
			}
		}
		return constEmptySlot;
	}

	/// <summary>
	/// 배열 끝에 추가한다.
	/// </summary>
	public int PushBack(int cardIndex)
	{
		if(slotLength < cards.Length)
		{
			cards[slotLength] = cardIndex;
			++slotLength;
			++cardCount;
			Invalidate();

			// The result is the new slot count, which is one more than the index the card was
			// written to. For example, pushing into an empty hand returns 1.
			return (int)slotLength;
		}
		return constEmptySlot;
	}

	/// <summary>
	/// 빈 슬롯이 있으면 카드를 채워넣고 true리턴. 없으면 false
	/// </summary>
	public bool PushEmpty(int cardIndex)
	{
		// When cardCount has reached slotLength, there are no holes inside the used range.
		if(slotLength <= cardCount)
		{
			return false;
		}

		int emptySlot = constEmptySlot;
		if( emptySlot < 0 )
		{
			for(int i = 0; i < slotLength; ++i)
			{
				if(cards[i] == constEmptySlot)
				{
					emptySlot = i;
					break;
				}
			}
		}

		if( emptySlot < 0 ) return false;
		cards[emptySlot] = cardIndex;
		++cardCount;
		Invalidate();
		return true;
	}

	/// <summary>
	/// 정렬.
	/// </summary>
	public virtual void Sort()
	{
		if (0 == slotLength) return;
		int temp;
		for (int i = 0; i < slotLength - 1; ++i) 
		{
			for (int j = i + 1; j < slotLength; ++j)
			{
				// Cards are ordered in ascending order by swapping pairs. A -1 in position i is
				// swapped with later cards, so empty slots end up at the end.
				if (-1 == cards[j] || (-1 != cards[i] && cards[i] <= cards[j])) {
					continue;
				}

				temp		= cards[i];
				cards[i]	= cards[j];
				cards[j]	= temp;
			}
		}
		Invalidate();
	}

	/// <summary>
	/// 해당 카드를 슬롯에서 비운다.
	/// </summary>
	public int Delete(int cardIndex)
	{
		int index = Find(cardIndex);
		if(index >= 0)
		{
			cards[index] = constEmptySlot;
			--cardCount;
			Invalidate();
		}
		return index;
	}

	/// <summary>
	/// 비어있는 슬롯을 삭제한다. 슬롯 공간이 늘어난다.
	/// </summary>
	public void DeleteEmptySlot()
	{
		int cnt = 0;
		// Pop(-1) removes the first empty slot and shifts the slots after it left. The loop
		// repeats until none is left, which shrinks slotLength by one for each hole.
		while(Pop(constEmptySlot) >= 0)
		{
			++cnt;
		}

		if(cnt > 0)
		{
			Invalidate();
		}
	}

	/// <summary>
	/// 해당 카드를 삭제
	/// </summary>
	public int Pop(int cardIndex)
	{
		int index = Find(cardIndex);
		if(index >= 0)
		{
			--slotLength;
			if(cards[index] != constEmptySlot)
			{
				--cardCount;
			}
			// The following cards are shifted left over the removed slot, and the freed last slot
			// is reset to empty.
			for(int i = index; i < slotLength; ++i)
			{
				cards[i] = cards[i + 1];
			}
			cards[slotLength] = constEmptySlot;
			Invalidate();
		}
		return index;
	}

	/// <summary>
	/// 맨 끝 카드를 삭제
	/// </summary>
	public void PopBack()
	{
		if(slotLength > 0)
		{
			--slotLength;
			if(cards[slotLength] != constEmptySlot)
			{
				--cardCount;
			}
			cards[slotLength] = constEmptySlot;
			Invalidate();
		}
	}
}
