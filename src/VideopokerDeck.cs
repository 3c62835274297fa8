/*
 * Keeps cards in a first-in, first-out queue shared by all callers; Pop returns the hidden card
 * index when the queue is empty.
 */
using System.Collections.Generic;

// 덱
public static class VideopokerDeck
{
	private static LinkedList <int> cards = new LinkedList <int>();

	public static void Push(int card)
	{
		var node = cards.AddLast(card);
	}

	public static int Pop()
	{
		int Card = VideopokerDefine.HIDDEN_CARDINDEX;

		if (cards.Count > 0)
		{
			Card = cards.First.Value;
			cards.RemoveFirst();
		}

		return Card;
	}
}
