using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;

/// <summary>
/// 키노 구매창
/// </summary>
public class Keno : MonoBehaviour
{
	/// <summary>
	/// 구매금액
	/// </summary>
	public UILabel moneyText;

	/// <summary>
	/// 등장 애니메이션
	/// </summary>
	public UITweener slideShow;

	/// <summary>
	/// 경고 메시지 텍스트
	/// </summary>
	public UILabel alertMessage;

	/// <summary>
	/// 경고 메시지 오브젝트
	/// </summary>
	public GameObject alertObject;

	/// <summary>
	/// 선택매수
	/// </summary>
	public GameObject[] cards;

	/// <summary>
	/// 연장구매 체크박스
	/// </summary>
	public UICheckbox autoBuy;

	/// <summary>
	/// 튜토리얼
	/// </summary>
	public KenoTutorial tutorial;

	/// <summary>
	/// 메인 게임
	/// </summary>
	private IKeno mainGame;

	/// <summary>
	/// 카드 모양키
	/// </summary>
	private GameObject btnShape;

	/// <summary>
	/// 카드 숫자키
	/// </summary>
	private GameObject btnNumber;

	/// <summary>
	/// 선택중인 카드 모양
	/// </summary>
	private int choiceShape = -1;

	/// <summary>
	/// 선택중인 카드 숫자
	/// </summary>
	private int choiceNumber = -1;

	/// <summary>
	/// 배팅금 리스트
	/// </summary>
	private long[] bettingMoneyList;

	/// <summary>
	/// 배팅금 선택 인덱스
	/// </summary>
	private int bettingIndex = -1;

	/// <summary>
	/// 자동 예약
	/// </summary>
	private bool reservation = true;

	/// <summary>
	/// 구매 실패한 금액
	/// </summary>
	public long failBuyMinMoney = 0;

	/// <summary>
	/// 초기화
	/// </summary>
	/// <param name="moneyList">배팅금 리스트</param>
	/// <param name="choiceCards">선택한 카드 리스트</param>
	/// <param name="betting">배팅금 인덱스</param>
	/// <param name="reservation">자동 예약</param>
	/// <param name="game">메인 게임</param>
	public void Initialize(long[] moneyList, List<int> choiceCards, int betting, bool reservation, IKeno game)
	{
		// The game must be registered before the setters run, since later buy and show calls go
		// through it.
		RegisterGame(game);

		// The list must be set before BettingIndex, because the index setter reads the list
		// length.
		BettingMoneyList = moneyList;
		BettingIndex = betting;
		Reservation = reservation;
		// Cards are set before Show so the tutorial step can count them.
		ChoiceCards = choiceCards;

		Show(true);

		ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("Keno");
	}

	/// <summary>
	/// 구매창 보기
	/// </summary>
	/// <param name="show">보기 여부</param>
	public void Show(bool show)
	{
		slideShow.Play(show);
		if (show)
		{
			failBuyMinMoney = 0;
			if (tutorial != null)
			{
				if (ChoiceCount() >= 3)
				{
					tutorial.Show(KenoTutorial.Step.BuyTicket);
				}
				else
				{
					tutorial.Show(KenoTutorial.Step.CardShape);
				}
			}
		}
	}

	/// <summary>
	/// 구매금액 설정
	/// </summary>
	public long[] BettingMoneyList
	{
		get	{ return bettingMoneyList; }
		set
		{
			if (value != null)
			{
				// Cloned so later changes to the caller's array do not alter the stakes.
				bettingMoneyList = (long[])value.Clone();
				if (bettingMoneyList.Length > 0)
				{
					BettingIndex = 0;
				}
			}
		}
	}

	/// <summary>
	/// 구매금액 인덱스
	/// </summary>
	public int BettingIndex
	{
		get { return bettingIndex; }
		set
		{
			// A negative index picks the last entry equal to the room minimum bet, or entry 0 if
			// none matches.
			if (value < 0)
			{
				bettingIndex = 0;
				long baseBet = ZalbeZa<GameDataMan>.Instance.Rule_MinBetMoney();
				// This throws if no list was set yet.
				for (int i = bettingMoneyList.Length - 1; i >= 0; i--)
				{
					if (baseBet == bettingMoneyList[i])
					{
						bettingIndex = i;
						break;
					}
				}
			}
			else
			{
				bettingIndex = value;
				long maxBet = ZalbeZa<GameDataMan>.Instance.Rule_MaxBetMoney();
				// An index above the room maximum is pulled back to the entry equal to that
				// maximum; if no entry matches, the too-high index is kept.
				if (BettingMoney > maxBet)
				{
					for (int i = bettingMoneyList.Length - 1; i >= 0; i--)
					{
						if (maxBet == bettingMoneyList[i])
						{
							bettingIndex = i;
							break;
						}
					}
				}
			}
			moneyText.text = CommonTools.MoneyFormat(BettingMoney, CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit, true, false);
		}
	}

	/// <summary>
	/// 구매금액
	/// </summary>
	public long BettingMoney
	{
		get
		{
			if (bettingMoneyList == null)
			{
				return 0;
			}
			if (bettingIndex < 0)
			{
				return 0;
			}
			if (bettingIndex >= bettingMoneyList.Length)
			{
				return 0;
			}
			return bettingMoneyList[bettingIndex];
		}
	}

	/// <summary>
	/// 자동예약 설정
	/// </summary>
	public bool Reservation
	{
		get { return reservation; }
		set
		{
			reservation = value;
			autoBuy.isChecked = reservation;
		}
	}

	/// <summary>
	/// 선택한 카드 리스트 설정
	/// </summary>
	public List<int> ChoiceCards
	{
		get
		{
			List<int> list = new List<int>();
			for (int i = 0; i < cards.Length; i++)
			{
				if (cards[i].activeSelf)
				{
					list.Add(KenoTools.CardSpriteIndex(cards[i].transform.GetChild(0).GetComponent<UISprite>().spriteName));
				}
			}
			return list;
		}
		set
		{
			// Cards are only switched on, never off, so earlier picks stay visible and extra
			// values past the slot count are dropped.
			if (value != null)
			{
				int j = 0;
				for (int i = 0; i < value.Count; i++)
				{
					int index = value[i];
					if (j >= cards.Length)
					{
						break;
					}
					cards[j].SetActive(true);
					cards[j].transform.GetChild(0).GetComponent<UISprite>().spriteName = KenoTools.CardSpriteName(index);
					j++;
				}
			}
		}
	}

	/// <summary>
	/// 메인 게임 등록
	/// </summary>
	/// <param name="game">메인 게임</param>
	public void RegisterGame(IKeno game)
	{
		mainGame = game;
	}

	void Update()
	{
		// The window destroys itself once the closing tween has finished playing in reverse.
		if (!slideShow.enabled)
		{
			if (slideShow.direction == AnimationOrTween.Direction.Reverse)
			{
				Destroy(this.gameObject);
			}
		}
	}

	void OnDestroy()
	{
		// Checked first so no tracker is created while the scene is being torn down.
		if (ZalbeZaMono<UserTracking>.IsActive)
		{
			ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("Keno", false);
		}
	}

	/// <summary>
	/// 선택값 리셋
	/// </summary>
	private void Reset()
	{
		choiceShape = -1;
		choiceNumber = -1;
		if (btnShape != null)
		{
			btnShape.GetComponent<UICheckbox>().isChecked = false;
		}
		if (btnNumber != null)
		{
			btnNumber.GetComponent<UICheckbox>().isChecked = false;
		}
	}

	/// <summary>
	/// 키노 보기
	/// </summary>
	public void OnShowKeno()
	{
		if (mainGame != null)
		{
			mainGame.OnShowKeno();
		}
		failBuyMinMoney = 0;
	}

	/// <summary>
	/// 카드 모양 클릭
	/// </summary>
	/// <param name="button">클릭 버튼</param>
	public void OnClickShape(GameObject button)
	{
		alertObject.SetActive(false);
		btnShape = button;
		choiceShape = int.Parse(button.name);
		if (tutorial != null)
		{
			tutorial.Show(KenoTutorial.Step.CardNumber);
		}

		SelectCard();
	}

	/// <summary>
	/// 카드 숫자 클릭
	/// </summary>
	/// <param name="button">클릭 버튼</param>
	public void OnClickNumber(GameObject button)
	{
		alertObject.SetActive(false);
		btnNumber = button;
		choiceNumber = int.Parse(button.name);
		if (tutorial != null)
		{
			tutorial.Show(KenoTutorial.Step.CardShape);
		}

		SelectCard();
	}

	/// <summary>
	/// 자동 예약 여부
	/// </summary>
	public void OnClickAutoBuy()
	{
		reservation = autoBuy.isChecked;
	}

	/// <summary>
	/// 카드 선택
	/// </summary>
	private void SelectCard()
	{
		// A card is added only when both a shape and a number are chosen, in either order.
		if (choiceShape != -1 && choiceNumber != -1)
		{
			int index = ValidIndex(choiceShape, choiceNumber);
			// After a duplicate or full-hand pick, both choices are cleared so the player starts
			// the pick over.
			if (index < 0) // 중복 카드
			{
				Reset();
				alertObject.SetActive(true);
				alertMessage.text = SettingSystem.Instance.Localize("Keno.AlreadyChoice");
			}
			else if (ChoiceCount() >= 3) // 카드를 모두 선택함
			{
				Reset();
				alertObject.SetActive(true);
				alertMessage.text = SettingSystem.Instance.Localize("Keno.MaxChoice");
			}
			else
			{
				// 빈 바닥에 카드 추가
				for (int i = 0; i < cards.Length; i++)
				{
					if (!cards[i].activeSelf)
					{
						Reset();
						cards[i].SetActive(true);
						cards[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = KenoTools.CardSpriteName(index);
						break;
					}
				}
			}
		}

		if (tutorial != null)
		{
			if (ChoiceCount() >= 3)
			{
				tutorial.Show(KenoTutorial.Step.BuyTicket);
			}
		}
	}

	/// <summary>
	/// 카드 선택후 목록 인덱스 반환
	/// </summary>
	/// <param name="shape">카드 모양</param>
	/// <param name="number">카드 숫자</param>
	/// <returns>선택한 카드 인덱스</returns>
	private int ValidIndex(int shape, int number)
	{
		// Numbers start at 2, so each shape covers 13 indices; for example, shape 1 with number 10
		// gives 1*13 + 8 = 21.
		int index = shape * 13 + (number - 2);

		for (int i = 0; i < cards.Length; i++)
		{
			if (cards[i].activeSelf)
			{
				if (KenoTools.CardSpriteIndex(cards[i].transform.GetChild(0).GetComponent<UISprite>().spriteName) == index)
				{
					return -1;
				}
			}
		}
		return index;
	}

	/// <summary>
	/// 카드 선택된 수
	/// </summary>
	/// <returns>선택된 수</returns>
	private int ChoiceCount()
	{
		int count = 0;
		for (int i = 0; i < cards.Length; i++)
		{
			if (cards[i].activeSelf)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// buy 랜덤 
	/// </summary>
	public IEnumerator OnClickBuy(GameObject obj)
	{
		alertObject.SetActive(false);
		int buyCardCount = ChoiceCount();

		// With no cards picked, three random unique cards are filled in, and the button is
		// disabled meanwhile to stop repeat clicks.
		if (buyCardCount == 0)
		{
			CommonTools.SetButtonEnable(obj, false);
			buyCardCount = 3;
			for (int pickIndex = 0; pickIndex < buyCardCount; pickIndex++)
			{
				int index;
				do
				{
					choiceShape = UnityEngine.Random.Range(0, 4);
					// The upper bound of the int Range is exclusive, so numbers run from 2 to 14.
					choiceNumber = UnityEngine.Random.Range(2, 15);
					index = ValidIndex(choiceShape, choiceNumber);
				}
				while (index < 0);

				SelectCard();
			}
			yield return new WaitForSeconds(0.3f);

			CommonTools.SetButtonEnable(obj, true);
		}


		// buyCardCount was counted before the random fill, so a partial hand of one or two cards
		// is refused here.
		if (buyCardCount < 3)
		{
			alertObject.SetActive(true);
			alertMessage.text = SettingSystem.Instance.Localize("Keno.NotEnoughCard");
		}
		else
		{
			if (ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney < BettingMoney)
			{
				alertObject.SetActive(true);
				alertMessage.text = SettingSystem.Instance.Localize("Keno.NotEnoughMoney");

				// Remembers the smallest stake that failed for lack of money since the window was
				// opened.
				if (failBuyMinMoney == 0 || failBuyMinMoney > BettingMoney)
					failBuyMinMoney = BettingMoney;
			}
			else if (mainGame != null)
			{
				failBuyMinMoney = 0;
				mainGame.OnShowKeno();
				mainGame.OnBuyKeno();
			}
		}
		ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("Keno", "Buy Ticket 버튼");

	}

	/// <summary>
	/// 금액 감소
	/// </summary>
	public void OnClickMinus()
	{
		alertObject.SetActive(false);
		// bettingIndex is stepped directly and then passed back through the setter, so the
		// maximum-bet clamp and the label update run.
		if ((--bettingIndex) < 0)
		{
			bettingIndex = 0;
		}
		BettingIndex = bettingIndex;
		ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("Keno", "Bet 버튼");
	}

	/// <summary>
	/// 금액 증가
	/// </summary>
	public void OnClickPlus()
	{
		alertObject.SetActive(false);
		// This throws if the stake list was never set.
		if ((++bettingIndex) >= bettingMoneyList.Length)
		{
			bettingIndex = bettingMoneyList.Length - 1;
		}
		BettingIndex = bettingIndex;
		ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("Keno", "Bet 버튼");
	}

	/// <summary>
	/// 카드 선택 지우기
	/// </summary>
	/// <param name="card">선택카드</param>
	public void OnClickCard(GameObject card)
	{
		alertObject.SetActive(false);
		Reset();
		card.SetActive(false);
	}
}
