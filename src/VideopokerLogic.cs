using UnityEngine;
using System;
using System.Collections;
using Arrow.Casino.Proto;

// 비디오포커 룰
public static class VideopokerLogic {

	/* 카드 종류
	*----- 뒤쪽
	0  -> 클로버
	1  -> 하트
	2  -> 다이아
	3  -> 스페이드
	
	---- Number
	11 -> J
	12 -> Q
	13 -> K
	14 -> A
	*/
	
	public const int CardCount = 53; // 총 사용되는 카드 수 (조커포함)
	public const int DeckCount = 1; // 고정
	public const int ShuffleCount = 10; // 고정
	public const int DealingCount = 5; // 고정
	public const int MaxTryDouble = 3; // 고정
	public const int JokerCardIndex = 52; // 고정
	public const int HiddenCardIndex = 53; // 고정

	public const int Clover = 0; // 클로버
	public const int Heart = 1; // 하트
	public const int Diamond = 2; // 다이아
	public const int Spade = 3; // 스페이드
	public const int Joker = 4; // 조커
	
	public const int Jack = 11; // 잭
	public const int Queen = 12; // 퀸
	public const int King = 13; // 킹
	public const int Ace = 14; // 에이스

	// 족보 종류
	public enum Rank {
		Nothing = 0,
		Pair, // 원페어
		BackStraight, // 백스트레이트
		KingOrBetter, // 킹앤베러
		TwoPairs, // 투페어
		Triple, // 트리플
		Straight, // 스트레이트
		Flush, // 플러시
		FullHouse, // 풀하우스
		FourOfKind, // 포카드
		StraightFlush, // 스트레이트플러시
		RoyalFlushJoker, // 로열플러시 조커
		FiveOfKind, // 파이브카드
		RoyalFlush, // 로열플러시
	}
	
	// 더블판 배팅 종류
	public enum RankDouble {
		Lost = 0, // 못 먹음
		High, // 하이카드 : 장수가 높은 쪽
		Low, // 로우카드 : 장수가 낮은 쪽
		Swing, // 스윙카드 : 장수가 같은 쪽
	}
	
	// 족보 체크시 리턴할 클래스
	public class RankInfo {
		public Rank rank = Rank.Nothing; // 카드등급
		public ArrayList madeList = new ArrayList(); // 조건 만족 카드 리스트
		public int top = 0; // 우선순위
		public bool useJoker = false; // 조커 사용 여부
		
		// 카드가 포함되어 있는지 체크
		public bool IsMade (int card) {
			for (int i=0; i<madeList.Count; i++) {
				if (card == (int)madeList[i]) {
					return true;
				}
			}
			return false;
		}
	}
	
	// 카드를 체크하는 클래스
	public class CardComparer : IComparer {
		/// <summary>
		/// Passed to Count as !forward, so true ranks Ace as 14 and false ranks it as 1.
		/// </summary>
		private bool forward = true; // Straight Flash AccendingOrder

		public CardComparer (bool forward) {
			this.forward = forward;
		}
	
		/// <summary>
		/// Sorts from high to low rank, and from higher to lower suit on a tie, with the joker
		/// always last.
		/// </summary>
		int IComparer.Compare (object x, object y) {
			// Cards are encoded as suit * 13 + (rank - 2); card 52 decodes to suit 4, the joker.
			int xCount = VideopokerLogic.Count((int)x, !forward);
			int yCount = VideopokerLogic.Count((int)y, !forward);
			int xShape = VideopokerLogic.Shape((int)x);
			int yShape = VideopokerLogic.Shape((int)y);
			
			if (xShape == VideopokerLogic.Joker && yShape == VideopokerLogic.Joker) {
				return 0;
			}
			if (xShape == VideopokerLogic.Joker) {
				return 1;
			}
			if (yShape == VideopokerLogic.Joker) {
				return -1;
			}
			
			if (xCount == yCount) {
				return yShape - xShape;
			}
			return yCount - xCount;
		}
	}
	
	// 카드 족보를 문자열로 리턴
	public static string RankText (Rank rank, ArrayList rankList) {
		string text = SettingSystem.Instance.Localize("Videopoker.Rank."+rank);
	
		return text;
	}
	public static bool IsMadeCard (int card, ArrayList rankList) {
		for (int i=0; i<rankList.Count; i++) {
			if ((rankList[i] as RankInfo).IsMade(card)) {
				return true;
			}
		}
		return false;	
	}
	
	// 족보 종류 체크
	public static bool IsMadeRank (Rank rank, ArrayList rankList) {
		for (int i=0; i<rankList.Count; i++) {
			if ((rankList[i] as RankInfo).rank == rank) {
				return true;
			}
		}
		
		return false;	
	}
	
	// 투페어 체크
	public static int PairCount (ArrayList rankList) {
		int n = 0;
		for (int i=0; i<rankList.Count; i++) {
			if ((rankList[i] as RankInfo).rank == Rank.Pair) {
				n++;
			}
		}
		
		return n;	
	}
	
	// 각자 족보 마지막 카드 중 가장 높은 번호
	public static int Top (ArrayList rankList) {
		int n = 0;
		for (int i=0; i<rankList.Count; i++) {
			n = Mathf.Max(n, (rankList[i] as RankInfo).top);	
		}
		
		return n;	
	}
	
	// 조커 카드 사용 여부
	public static bool UseJoker (ArrayList rankList) {
		for (int i=0; i<rankList.Count; i++) {
			if ((rankList[i] as RankInfo).useJoker) {
				return true;
			}
		}
		return false;
	}
	
	// 배팅 금액에 따른 리턴 금액
	public static long Reward (Rank rank, int doubleScore, long betting) {
		long reward = RewardMain(rank, betting);
		return RewardDouble(doubleScore, reward);
	}
	// 족보에 따른 리턴 금액
	public static long RewardMain (Rank rank, long betting) {
		switch (rank) {
		case Rank.RoyalFlush:
			return betting * 500;
		case Rank.FiveOfKind:
			return betting * 100;
		case Rank.RoyalFlushJoker:
			return betting * 50;
		case Rank.StraightFlush:
			return betting * 20;
		case Rank.FourOfKind:
			return betting * 15;
		case Rank.FullHouse:
			return betting * 9;
		case Rank.Flush:
			return betting * 5;
		case Rank.Straight:
			return betting * 3;
		case Rank.Triple:
			return betting * 2;
		case Rank.TwoPairs:
			return betting * 1;
		case Rank.KingOrBetter:
			return betting * 1;
		}
		
		return 0;
	}
	
	// 더블 판에서의 스코어 계산
	public static int DoubleScore (RankDouble rank, int score) {
		if (score == 0) {
			score = 1;
		}
		
		// 처음 시작은 1부터
		if (rank == RankDouble.High) {
			return score * 2;
		} else if (rank == RankDouble.Low) {
            return score * 2;
        } else if (rank == RankDouble.Swing) {
			return score * 8;
		}
		
		return -1;
	}
	
	// 배팅 금액에 따른 리턴 금액
	public static long RewardDouble (int score, long betting) {
        if (score < 0)
            return 0;

        if (score == 0)
            return betting;	// 처음 시작은 1부터

        return betting * score;
	}
	
	// 결과 확인
	public static Rank Result (int[] cards, ArrayList rankList) {
		int[] newCards = new int[cards.Length];
		Array.Copy(cards, newCards, cards.Length);
		// The rank checks below assume a high-to-low order with the joker at the end.
		Array.Sort(newCards, new CardComparer(true));
	
		if (RoyalFlush(newCards, rankList)) {
			// 로열플러시
			return Rank.RoyalFlush;
		}
		if (FiveOfKind(newCards, rankList)) {
			// 파이브 카드
			return Rank.FiveOfKind;
		}
		if (LoyalFlushJoker(newCards, rankList)) {
			// 로열플러시 (조커)
			return Rank.RoyalFlushJoker;
		}
		if (StraightFlush(newCards, rankList)) {
			// 스트레이트 플러시
			return Rank.StraightFlush;
		}
		if (FourOfKind(newCards, rankList)) {
			// 포카드
			return Rank.FourOfKind;
		}
		if (FullHouse(newCards, rankList)) {
			// 풀하우스
			return Rank.FullHouse;
		}
		if (Flush(newCards, rankList)) {
			// 플러시
			return Rank.Flush;
		}
		if (Straight(newCards, rankList)) {
			// 스트레이트
			return Rank.Straight;
		}
		if (Triple(newCards, rankList)) {
			// 트리플
			return Rank.Triple;
		}
		if (TwoPairs(newCards, rankList)) {
			// 투페어
			return Rank.TwoPairs;
		}
		if (KingOrBetter(newCards, rankList)) {
			// 킹 앤 베러
			return Rank.KingOrBetter;
		}
		
		return Rank.Nothing;
	}
	
	// 족보 : 로열플러시
	public static bool RoyalFlush (int[] cards, ArrayList rankList) {
		if (StraightFlush(cards, rankList)) {
			if (IsMadeRank(Rank.Straight, rankList)) {
				if (Top(rankList) == Ace) { // A 가 포함된 탑같은 경우에만 로열 플러시
					if (!UseJoker(rankList)) { // 조커가 없는 순수 로얄 플러시
						RankInfo rankInfo = new RankInfo();
						rankInfo.rank = Rank.RoyalFlush;
						rankList.Add(rankInfo);
						return true;
					}	
				}
			}
		}
		return false;	
	}
	
	// 족보 : 파이브카드
	public static bool FiveOfKind (int[] cards, ArrayList rankList) {
		if (Pairs(5, cards, rankList)) {
			return true;
		}
		return false;
	}
	
	// 족보 : 포카드
	public static bool FourOfKind (int[] cards, ArrayList rankList) {
		if (Pairs(4, cards, rankList)) {
			return true;
		}
		return false;
	}
	
	// 족보 : 트리플
	public static bool Triple (int[] cards, ArrayList rankList) {
		if (Pairs(3, cards, rankList)) {
			return true;
		}
		return false;
	}
	
	// 족보 : 풀하우스
	public static bool FullHouse (int[] cards, ArrayList rankList) {
		// The triple is recorded first, so its cards are marked as made and Pairs(2) can only
		// match the other rank.
		if (Triple(cards, rankList)) {
			if (Pairs(2, cards, rankList)) {
				RankInfo rankInfo = new RankInfo();
				rankInfo.rank = Rank.FullHouse;
				rankList.Add(rankInfo);
				return true;
			}	
		}

		return false;		
	}
	
	// 족보 : 투페어
	public static bool TwoPairs (int[] cards, ArrayList rankList) {
		if (Pairs(2, cards, rankList)) {
			if (PairCount(rankList) >= 2) {
				RankInfo rankInfo = new RankInfo();
				rankInfo.rank = Rank.TwoPairs;
				rankList.Add(rankInfo);
				return true;
			}
		}
		
		return false;	
	}	
	// 족보 : 킹 앤 베러
	public static bool KingOrBetter (int[] cards, ArrayList rankList) {
		// Top is the highest rank among the recorded pairs, so a pair of kings or aces qualifies
		// and a lower pair does not.
		if (Pairs(2, cards, rankList)) {
			if (Top(rankList) >= King) {
				RankInfo rankInfo = new RankInfo();
				rankInfo.rank = Rank.KingOrBetter;
				rankList.Add(rankInfo);
				return true;
			}
		}
		
		return false;	
	}
	
	// 족보 : 로열플러시 (조커)
	public static bool LoyalFlushJoker (int[] cards, ArrayList rankList) {
		if (StraightFlush(cards, rankList)) {
			if (IsMadeRank(Rank.Straight, rankList)) {
				if (Top(rankList) == Ace) { // A 가 포함된 탑같은 경우에만 로열 플러시
					if (UseJoker(rankList)) { // 조커가 있는 로얄 플러시
						RankInfo rankInfo = new RankInfo();
						rankInfo.rank = Rank.RoyalFlushJoker;
						rankList.Add(rankInfo);
						return true;
					}	
				}
			}
		}
		return false;	
	}	
	
	// 족보 : 스트레이트플러시
	public static bool StraightFlush (int[] cards, ArrayList rankList) {
		if (Flush(cards, rankList)) {
			if (Straight(cards, rankList)) {
				RankInfo rankInfo = new RankInfo();
				rankInfo.rank = Rank.StraightFlush;
				rankList.Add(rankInfo);
				return true;
			}
		}
		
		return false;		
	}
	
	// 족보 : 플러시 ( rankList : top, useJoker )
	public static bool Flush (int[] cards, ArrayList rankList) {
		if (IsMadeRank(Rank.Flush, rankList)) {
			return true;
		}
		
		RankInfo rankInfo = new RankInfo();
		rankInfo.madeList.Add(cards[0]);
		rankInfo.top = Count(cards[0], false); // 최초는 0 번째 카드가 무조건 Top 기준이 된다.
		int firstShape = Shape(cards[0]);
		
		// 로열플러시, 스트레이트플러시면 무조건 성공한다.
		int i = 1;
		for (; i<cards.Length; i++) {
			int shape = Shape(cards[i]);
			if (firstShape == shape) {
				rankInfo.madeList.Add(cards[i]);
			} else if (shape == Joker) {
				rankInfo.madeList.Add(cards[i]);
				rankInfo.useJoker = true;
			} else {
				break;
			}
		}
		
		if (i == cards.Length) {
			rankInfo.rank = Rank.Flush;
			rankList.Add(rankInfo);
			return true;
		}
		
		return false;
	}
	
	// 족보 : 스트레이트 ( rankList : top, useJoker )
	public static bool Straight (int[] cards, ArrayList rankList) {
		if (IsMadeRank(Rank.Straight, rankList)) {
			return true;
		}
		if (IsMadeRank(Rank.BackStraight, rankList)) {
			return true;
		}
		
		// 정방향 체크
		if (Straight(cards, rankList, true)) {
			return true;
		}
		// 역방향 체크
		if (Straight(cards, rankList, false)) {
			return true;
		}

		return false;
	}
	
	// 족보 : 스트레이트 ( rankList : top, useJoker ) forward : 정방향 여부
	private static bool Straight (int[] cards, ArrayList rankList, bool forward) {
		int[] newCards = null;
		RankInfo rankInfo = new RankInfo();
		
		// 정방향 체크
		if (!forward) {
			// 역방향 체크. 에이스로 시작하는 놈들만 체크해준다
			if (Count(cards[0], false) != Ace) {
				return false;
			}
			
			newCards = new int[cards.Length];
			Array.Copy(cards, newCards, cards.Length);
			Array.Sort(newCards, new CardComparer(forward));
			
			rankInfo.rank = Rank.BackStraight;
		} else {
			newCards = cards;
			rankInfo.rank = Rank.Straight;
		}
		rankInfo.madeList.Add(newCards[0]);
		rankInfo.top = Count(newCards[0], !forward); // 최초는 0 번째 카드가 무조건 Top 기준이 된다.
		
		// True when the last sorted card is the joker, which means a joker is in the hand and can
		// fill one gap.
		bool startWithAce = (Shape(newCards[newCards.Length - 1]) == Joker); // 첫번째가 Ace로 시작한 것이 조커인지 파악
		for (int i=1; i<newCards.Length; i++) {
			if (Shape(newCards[i]) == Joker) {
				if (!rankInfo.useJoker) {
					// A trailing joker extends the run by one above the top, capped at Ace, unless
					// it already filled a gap.
					rankInfo.top = Mathf.Min(rankInfo.top + 1, Ace);
				}
				rankInfo.madeList.Add(newCards[i]);
			} else {
				int count = Count(newCards[i-1], !forward) - Count(newCards[i], !forward);
				if (count == 1) { // 딱 1차이 나야 함.
					rankInfo.madeList.Add(newCards[i]);
				} else if (count == 2 && startWithAce && !rankInfo.useJoker) {
					rankInfo.useJoker = true; // 조커 썼다고 표시
					rankInfo.madeList.Add(newCards[i]);
				} else {
					return false;
				}
			}
		}

		rankList.Add(rankInfo);
		return true;
	}
	
	// 족보 : Pair ( rankList : top )
	private static bool Pairs (int n, int[] cards, ArrayList rankList) {
		bool pair = false;

		Rank rank = Rank.Nothing;
		if (n == 5) {
			rank = Rank.FiveOfKind;
		} else if (n == 4) {
			rank = Rank.FourOfKind;
		} else if (n == 3) {
			rank = Rank.Triple;
		} else if (n == 2) {
			rank = Rank.Pair;
		}
		
		// 이미 체크가 완료됨
		if (IsMadeRank(rank, rankList)) {
			return true;
		}

		for (int i=0; i<cards.Length; i++) {
			if (Shape(cards[i]) == Joker) { // 조커
				continue;
			}
			if (i > 0) {
				// Cards are sorted, so a card of the same rank as the one before it was already
				// counted in that card's group.
				if (Count(cards[i-1], false) == Count(cards[i], false)) { // 중복 체크 방지용
					continue;
				}
			}
			// Skips cards that are already in a recorded group, so a full house or two pairs are
			// counted from separate ranks.
			if (IsMadeCard(cards[i], rankList)) { // 이미 체크된 카드
				continue;
			}
			
			RankInfo rankInfo = new RankInfo();
			rankInfo.madeList.Add(cards[i]);
			rankInfo.top = Count(cards[i], false); // 최초는 0 번째 카드가 무조건 Top 기준이 된다.

			for (int j=0; j<cards.Length; j++) {
				if (i == j) {
					continue;
				}
				if (Shape(cards[j]) == Joker) { // 조커
					if (rankInfo.madeList.Count < n) {
						if (!UseJoker(rankList)) {
							rankInfo.madeList.Add(cards[j]);
							rankInfo.useJoker = true;
						}
					}
					continue;
				}

				if (Count(cards[i], false) == Count(cards[j], false)) {
					rankInfo.madeList.Add(cards[j]);
				}
			}
		
			if (rankInfo.madeList.Count == n) {				
				rankInfo.rank = rank;
				rankList.Add(rankInfo);
				// Pairs keep scanning so a second pair can also be recorded; higher counts stop at
				// the first match.
				if (rank == Rank.Pair) {
					pair = true;
				} else {
					return true;
				}
			}
		}
		
		return pair;
	}
	
	
	
	// 두포커 판정
	public static RankDouble ResultDouble (int left, int right) {
		int leftNumber = Count(left, true);
		int rightNumber = Count(right, true);
		
		if (leftNumber < rightNumber) {
			return RankDouble.High;
		} else if (leftNumber > rightNumber) {
			return RankDouble.Low;
		} else {
			return RankDouble.Swing;
		}
	}
	
	// 넘버 카운트
	public static int Count (int card, bool american)
    {
		// Example: card 25 gives 25 % 13 + 2 = 14, an Ace. Passing american as true maps the Ace
		// to 1.
		int count = card % King + 2;
		
		if (american)
        {
			if (count == Ace)
            {
				count = 1;
			}
		}

		return count;
	}
	
	// 카드 번호
	public static int Shape (int card) {
		return (int)(card / King);
	}
}
