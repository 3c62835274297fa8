using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;

/// <summary>
/// One box of the blackjack table (5 player places and the dealer's place 5). It holds the hands
/// played on the box (one, more after splits), the player who occupies it, the chips and cards
/// that move between the shoe, the dealer and the player, and the box's own buttons: sit, occupy
/// (a neighbour box of my seat), invite, betting zone, x2 and the insurance popup.
/// </summary>
public class BJM_Place : MonoBehaviour
{
	/// <summary>
	/// Position of the point label for each screen ratio (BJM_Hand picks the one of the display).
	/// </summary>
	[System.Serializable]
	public class RatioPosition
	{
		public Vector3 position_16_9 = Vector3.zero;
		public Vector3 position_5_3 = Vector3.zero;
		public Vector3 position_3_2 = Vector3.zero;
		public Vector3 position_4_3 = Vector3.zero;
	}

	// The dealer's box is the sixth one (BJM_Main.DealerPlaceIndex).
	const int DealerSeatIndex = 5;

	public BJM_Hand[] hands = new BJM_Hand[4];

	[SerializeField] private GameObject sitButton;
	[SerializeField] private GameObject occupyButton;
	[SerializeField] private GameObject inviteButton;
	[SerializeField] private GameObject bettingZone;
	[SerializeField] private GameObject x2Button;
	[SerializeField] private GameObject betAlert;
	[SerializeField] private UILabel betAlertLabel;
	[SerializeField] private GameObject insurancePopup;
	[SerializeField] private GameObject turnArrow;
	[SerializeField] private GameObject peep;
	[SerializeField] private float peepTime = 1.0f;
	[SerializeField] private Transform cardShoe;
	[SerializeField] private Transform insuranceChipPos;

	[HideInInspector] public int constSeatIDX = -1;

	[HideInInspector] public bool activeSitButton;
	[HideInInspector] public bool enableSitButton = true;
	[HideInInspector] public bool activeOccupyButton;
	[HideInInspector] public bool activeInviteButton;

	private BJM_Player occupant;
	private int currentHandIDX;
	private int handCount = 1;
	private int firstInviteeUSN;

	private GameObject insuranceChips;
	private GameObject insurancePayoffChips;

	public bool isDealer { get { return constSeatIDX == DealerSeatIndex; } }

	public BJM_Player Occupant
	{
		get { return occupant; }
		set { occupant = value; }
	}

	public int CurrentHandIDX { get { return currentHandIDX; } }

	public BJM_Hand CurrentHand
	{
		get { return (hands != null && currentHandIDX < hands.Length) ? hands[currentHandIDX] : null; }
	}

	void Awake()
	{
		for (int i = 0; i < hands.Length; i++)
		{
			if (hands[i] == null) continue;

			hands[i].place = this;
			hands[i].constHandIDX = i;
		}
	}

	public void ResetNewGame()
	{
		currentHandIDX = 0;
		handCount = 1;

		for (int i = 0; i < hands.Length; i++)
		{
			if (hands[i] != null) hands[i].ResetNewGame();
		}

		DestroyInsuranceChips();
		HideInsurancePopup();
		HidBetAlert();
		ShowTurnArrow(false);
	}

	public bool IsEmpty()
	{
		return occupant == null;
	}

	/// <summary>
	/// A box can be left freely while none of its hands holds a bet or a card.
	/// </summary>
	public bool IsEnableStandUp()
	{
		for (int i = 0; i < handCount; i++)
		{
			if (hands[i].betAmount > 0 || hands[i].CardCount > 0) return false;
		}
		return true;
	}

	/// <summary>
	/// The occupant has left the box (Occupant is already null): its table things are cleared.
	/// </summary>
	public void Vacate()
	{
		ResetNewGame();
		HideBettingZone();
		ShowX2Button(false);
	}

	public int GetLastHandIDX()
	{
		return handCount - 1;
	}

	/// <summary>
	/// Makes handIDX the current hand at once; with arrange every hand of the box is laid out
	/// again around it (animated when showEffect and the hand changed).
	/// </summary>
	public IEnumerator SetCurrentHandIDX(int handIDX, bool showEffect, bool arrange = true)
	{
		if (handIDX < 0 || handIDX >= hands.Length) yield break;

		bool changed = currentHandIDX != handIDX;
		currentHandIDX = handIDX;
		if (handCount <= handIDX) handCount = handIDX + 1;

		if (arrange == false) yield break;

		BJM_Hand.ArrangeType type = (showEffect && changed) ? BJM_Hand.ArrangeType.ChangeCurrentHand : BJM_Hand.ArrangeType.None;
		List<Coroutine> jobs = new List<Coroutine>();
		for (int i = 0; i < handCount; i++)
		{
			jobs.Add(JOB.Manager.Instance.StartJob(hands[i].Arrange(type)));
		}
		for (int i = 0; i < jobs.Count; i++)
		{
			yield return jobs[i];
		}
	}

	#region Cards
	/// <summary>
	/// Deals one card (Index 52 = face down) from the shoe to hand Header.Z and shows its status.
	/// </summary>
	public IEnumerator Dealing(Entry dealCard, bool showEffect)
	{
		int handIDX = dealCard.Header.Z;
		if (handIDX < 0 || handIDX >= hands.Length) yield break;
		if (handCount <= handIDX) handCount = handIDX + 1;

		BJM_Hand hand = hands[handIDX];

		yield return JOB.Manager.Instance.StartJob(hand.ArrangeDealing(showEffect));

		GameObject card = BJM_CardManager.Instance.CreateCard(hand.gameObject, dealCard.Index);
		if (card != null)
		{
			if (showEffect)
			{
				card.transform.position = GetShoePosition();
				SoundSystem.Instance.PlaySound(BJM_Sound.DealCard);
				yield return JOB.Manager.Instance.StartJob(Move(card, hand.GetNextCardPositionForMoving(), BJM_Define.DealingMove, true));
			}
			hand.AddCard(card);
		}

		if (dealCard.Features != null) hand.Status = dealCard.Features;

		yield return JOB.Manager.Instance.StartJob(hand.Arrange(BJM_Hand.ArrangeType.None));
		yield return JOB.Manager.Instance.StartJob(hand.UpdateStatus(showEffect));
	}

	public IEnumerator OpenHidden(Entry card)
	{
		return OpenHiddenForMissionGame(card, true);
	}

	/// <summary>
	/// Turns the face-down (last) card of hand Header.Z to the card Index and shows the status.
	/// </summary>
	public IEnumerator OpenHiddenForMissionGame(Entry card, bool showEffect)
	{
		int handIDX = card.Header.Z;
		if (handIDX < 0 || handIDX >= hands.Length) yield break;

		BJM_Hand hand = hands[handIDX];
		GameObject hidden = hand.GetHiddenCard();
		if (hidden != null)
		{
			if (showEffect)
			{
				SoundSystem.Instance.PlaySound(BJM_Sound.OpenCard);
				Vector3 scale = hidden.transform.localScale;
				yield return JOB.Manager.Instance.StartJob(Scale(hidden, new Vector3(0f, scale.y, scale.z), BJM_Define.OpenHidden1));
				yield return JOB.Manager.Instance.StartJob(BJM_CardManager.Instance.SetCard(hidden, card.Index, 0f));
				yield return JOB.Manager.Instance.StartJob(Scale(hidden, scale, BJM_Define.OpenHidden2));
			}
			else
			{
				yield return JOB.Manager.Instance.StartJob(BJM_CardManager.Instance.SetCard(hidden, card.Index, 0f));
			}
		}

		if (card.Features != null) hand.Status = card.Features;
		yield return JOB.Manager.Instance.StartJob(hand.UpdateStatus(showEffect));
	}

	/// <summary>
	/// The dealer looks under the hole card (ace or ten showing) before the game goes on.
	/// </summary>
	public IEnumerator DealerPeep()
	{
		CommonTools.SetActive(peep, true);
		yield return JOB.Manager.Instance.WaitForSeconds(peepTime);
		CommonTools.SetActive(peep, false);
	}

	/// <summary>
	/// The current hand's second card becomes the new hand second.Header.Z with its own stake.
	/// </summary>
	public IEnumerator Split(Entry second, long betMoney)
	{
		int newIDX = second.Header.Z;
		if (newIDX < 0 || newIDX >= hands.Length) yield break;
		if (handCount <= newIDX) handCount = newIDX + 1;

		BJM_Hand hand = CurrentHand;
		BJM_Hand newHand = hands[newIDX];

		SoundSystem.Instance.PlaySound(BJM_Sound.Split);

		GameObject card = hand.GetSplitCard();
		if (card != null) newHand.AddCard(card);

		GameObject chips = BJM_ChipManager.Instance.CreateChipStack(newHand.gameObject, betMoney, "split");
		if (chips != null)
		{
			chips.transform.position = hand.GetChipPosition();
			newHand.AddChip(chips);
		}
		newHand.SetBettingMoney(betMoney);
		if (second.Features != null) newHand.Status = second.Features;

		List<Coroutine> jobs = new List<Coroutine>();
		for (int i = 0; i < handCount; i++)
		{
			jobs.Add(JOB.Manager.Instance.StartJob(hands[i].Arrange(BJM_Hand.ArrangeType.Split)));
		}
		for (int i = 0; i < jobs.Count; i++)
		{
			yield return jobs[i];
		}
		for (int i = 0; i < handCount; i++)
		{
			JOB.Manager.Instance.StartJob(hands[i].UpdateStatus(false));
		}
	}

	/// <summary>
	/// Hand status (points, blackjack, 21, bust, choices) from the server.
	/// </summary>
	public void SetHandStatus(int handIDX, FeatureFlags status)
	{
		if (status == null || handIDX < 0 || handIDX >= hands.Length) return;

		hands[handIDX].Status = status;
		JOB.Manager.Instance.StartJob(hands[handIDX].UpdateStatus(false));
	}

	public void SetHandStatus(FeatureFlags status)
	{
		SetHandStatus(currentHandIDX, status);
	}

	/// <summary>
	/// Rebuilds one hand from a snapshot: Rows the hand, Indices its cards, Options its status,
	/// Period its bet, Delay the insurance bet.
	/// </summary>
	public void SetHandSnapshot(ScheduleRecord handInfo)
	{
		int handIDX = handInfo.Rows;
		if (handIDX < 0 || handIDX >= hands.Length) return;
		if (handCount <= handIDX) handCount = handIDX + 1;

		BJM_Hand hand = hands[handIDX];
		hand.ResetNewGame();

		for (int i = 0; i < handInfo.Indices.Count; i++)
		{
			GameObject card = BJM_CardManager.Instance.CreateCard(hand.gameObject, handInfo.Indices[i]);
			if (card != null) hand.AddCard(card);
		}

		if (handInfo.Period > 0)
		{
			GameObject chips = BJM_ChipManager.Instance.CreateChipStack(hand.gameObject, handInfo.Period, "bet");
			if (chips != null) hand.AddChip(chips);
		}
		hand.SetBettingMoney(handInfo.Period);

		if (handInfo.Options != null) hand.Status = handInfo.Options;

		if (handInfo.Delay > 0)
		{
			JOB.Manager.Instance.StartJob(InsuranceBetting(handInfo.Delay, false));
		}

		JOB.Manager.Instance.StartJob(hand.Arrange(BJM_Hand.ArrangeType.None));
		JOB.Manager.Instance.StartJob(hand.UpdateStatus(false));
	}

	/// <summary>
	/// The hands of the box for the round's chat line, e.g. "Blackjack, 18".
	/// </summary>
	public string GetResultString()
	{
		List<string> results = new List<string>();
		for (int i = 0; i < handCount; i++)
		{
			FeatureFlags status = hands[i].Status;
			if (status == null) continue;

			if (status.Alpha) results.Add("Blackjack");
			else if (status.Gamma) results.Add("Bust");
			else if (status.Codes.Count > 0) results.Add(status.Codes[status.Codes.Count - 1].ToString());
		}
		return string.Join(", ", results.ToArray());
	}
	#endregion

	#region Turn
	public void SetTurn(bool turn)
	{
		if (CurrentHand != null) CurrentHand.SetTurn(turn);
	}

	public void ShowTurnArrow(bool show)
	{
		CommonTools.SetActive(turnArrow, show);
	}

	public void ShowHandCardTurn(bool show)
	{
		if (CurrentHand != null) CurrentHand.ShowCardTurn(show);
	}

	public void UpdateWTLEffectPos()
	{
		for (int i = 0; i < handCount; i++)
		{
			hands[i].UpdateEffectPos(GetLastHandIDX());
		}
	}

	/// <summary>
	/// My own active hand sets the choice buttons (hit/stand/split/double down) from its status.
	/// </summary>
	public void UpdatePlayChoiceButtonStatus()
	{
		if (occupant == null || occupant.IsMe() == false || CurrentHand == null) return;

		BJM_Main main = GameModule.GameMain as BJM_Main;
		if (main != null && CurrentHand.Status != null)
		{
			main.UpdatePlayChoiceButtonStatus(CurrentHand.Status);
		}
	}
	#endregion

	#region Bets
	/// <summary>
	/// The first hand's bet becomes betMoney; with showEffect the added chip flies in from the
	/// player first.
	/// </summary>
	public IEnumerator Betting(long addMoney, long betMoney, bool showEffect)
	{
		BJM_Hand hand = hands[0];

		if (showEffect && addMoney > 0)
		{
			SoundSystem.Instance.PlaySound(BJM_Sound.BettingChip);
			GameObject chip = BJM_ChipManager.Instance.CreateChipStack(gameObject, addMoney, "add");
			if (chip != null)
			{
				chip.transform.position = GetPlayerPosition();
				yield return JOB.Manager.Instance.StartJob(Move(chip, hand.GetBettingChipPosition(), BJM_Define.Betting, true));
				Destroy(chip);
			}
		}

		hand.DestroyChips();
		GameObject chips = BJM_ChipManager.Instance.CreateChipStack(hand.gameObject, betMoney, "bet");
		if (chips != null) hand.AddChip(chips);
		hand.SetBettingMoney(betMoney);

		yield return JOB.Manager.Instance.StartJob(hand.Arrange(BJM_Hand.ArrangeType.None));
	}

	/// <summary>
	/// The first hand's chips go back to the player.
	/// </summary>
	public IEnumerator ResetBetting(bool showEffect)
	{
		BJM_Hand hand = hands[0];
		hand.SetBettingMoney(0L);

		GameObject chips = hand.GetChips(gameObject);
		if (chips != null)
		{
			if (showEffect) SoundSystem.Instance.PlaySound(BJM_Sound.ResetBetting);
			yield return JOB.Manager.Instance.StartJob(Move(chips, GetPlayerPosition(), BJM_Define.ResetBetting, showEffect));
			Destroy(chips);
		}

		yield return JOB.Manager.Instance.StartJob(hand.Arrange(BJM_Hand.ArrangeType.None));
	}

	/// <summary>
	/// addMoney more is bet on the current hand (a second chip stack beside the first).
	/// </summary>
	public IEnumerator DoubleDown(long addMoney)
	{
		BJM_Hand hand = CurrentHand;

		SoundSystem.Instance.PlaySound(BJM_Sound.Doubledown);

		GameObject chips = BJM_ChipManager.Instance.CreateChipStack(hand.gameObject, addMoney, "doubledown");
		if (chips != null)
		{
			chips.transform.position = GetPlayerPosition();
			yield return JOB.Manager.Instance.StartJob(Move(chips, hand.GetDoubleDownChipPosition(), BJM_Define.Betting, true));
			hand.AddChip(chips);
		}
		hand.SetBettingMoney(hand.betAmount + addMoney);

		yield return JOB.Manager.Instance.StartJob(hand.Arrange(BJM_Hand.ArrangeType.DoubleDown));
	}

	public IEnumerator DealerCollect(bool showEffect)
	{
		BJM_Hand hand = CurrentHand;
		hand.SetBettingMoney(0L);

		GameObject chips = hand.GetChips(gameObject);
		if (chips != null)
		{
			if (showEffect) SoundSystem.Instance.PlaySound(BJM_Sound.GatherChips);
			yield return JOB.Manager.Instance.StartJob(Move(chips, GetDealerPosition(), BJM_Define.DealerCollect, true));
			Destroy(chips);
		}
	}

	/// <summary>
	/// The dealer pays payoff beside the current hand's chips.
	/// </summary>
	public IEnumerator DealerPayoff(long payoff, bool showEffect)
	{
		BJM_Hand hand = CurrentHand;

		GameObject chips = BJM_ChipManager.Instance.CreateChipStack(hand.gameObject, payoff, "payoff");
		if (chips != null)
		{
			if (showEffect) SoundSystem.Instance.PlaySound(BJM_Sound.BettingChips);
			chips.transform.position = GetDealerPosition();
			yield return JOB.Manager.Instance.StartJob(Move(chips, hand.GetPayoffChipPosition(), BJM_Define.DealerPayoff, true));
			hand.AddChip(chips);
		}
	}

	/// <summary>
	/// The current hand's chips (bet and payoff) go to the player.
	/// </summary>
	public IEnumerator PlayerGet(bool showEffect)
	{
		BJM_Hand hand = CurrentHand;
		hand.SetBettingMoney(0L);

		GameObject chips = hand.GetChips(gameObject);
		if (chips != null)
		{
			if (showEffect) SoundSystem.Instance.PlaySound(BJM_Sound.GatherChip);
			yield return JOB.Manager.Instance.StartJob(Move(chips, GetPlayerPosition(), BJM_Define.PlayerGet, true));
			Destroy(chips);
		}
	}

	public IEnumerator InsuranceBetting(long money, bool showEffect)
	{
		HideInsurancePopup();
		DestroyInsuranceChips();

		insuranceChips = BJM_ChipManager.Instance.CreateChipStack(gameObject, money, "insurance");
		if (insuranceChips != null)
		{
			insuranceChips.transform.position = GetPlayerPosition();
			if (showEffect) SoundSystem.Instance.PlaySound(BJM_Sound.BettingChip);
			yield return JOB.Manager.Instance.StartJob(Move(insuranceChips, GetInsurancePosition(), BJM_Define.InsuranceBetting, showEffect));
		}
	}

	public IEnumerator DealerInsuranceCollect()
	{
		GameObject chips = insuranceChips;
		insuranceChips = null;
		if (chips != null)
		{
			yield return JOB.Manager.Instance.StartJob(Move(chips, GetDealerPosition(), BJM_Define.DealerInsuranceCollect, true));
			Destroy(chips);
		}
	}

	public IEnumerator DealerInsurancePayoff(long payoff)
	{
		insurancePayoffChips = BJM_ChipManager.Instance.CreateChipStack(gameObject, payoff, "insurancePayoff");
		if (insurancePayoffChips != null)
		{
			insurancePayoffChips.transform.position = GetDealerPosition();
			Vector3 pos = GetInsurancePosition() + new Vector3(BJM_ChipManager.ChipSize.x, 0f, 0f);
			yield return JOB.Manager.Instance.StartJob(Move(insurancePayoffChips, pos, BJM_Define.DealerInsurancePayoff, true));
		}
	}

	public IEnumerator PlayerInsuranceGet()
	{
		GameObject[] chips = { insuranceChips, insurancePayoffChips };
		insuranceChips = null;
		insurancePayoffChips = null;

		List<Coroutine> jobs = new List<Coroutine>();
		for (int i = 0; i < chips.Length; i++)
		{
			if (chips[i] != null) jobs.Add(JOB.Manager.Instance.StartJob(Move(chips[i], GetPlayerPosition(), BJM_Define.PlayerInsuranceGet, true)));
		}
		for (int i = 0; i < jobs.Count; i++)
		{
			yield return jobs[i];
		}
		for (int i = 0; i < chips.Length; i++)
		{
			if (chips[i] != null) Destroy(chips[i]);
		}
	}

	void DestroyInsuranceChips()
	{
		if (insuranceChips != null) Destroy(insuranceChips);
		if (insurancePayoffChips != null) Destroy(insurancePayoffChips);
		insuranceChips = null;
		insurancePayoffChips = null;
	}

	public void ShowBetAlert(BetError error, long money)
	{
		CommonTools.SetActive(betAlert, true);
		if (betAlertLabel != null)
		{
			betAlertLabel.text = string.Format(SettingSystem.Instance.Localize("BlackjackMission." + error.ToString()),
				CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency));
		}
	}

	public void HidBetAlert()
	{
		CommonTools.SetActive(betAlert, false);
	}
	#endregion

	#region Buttons
	public void ResetButtonsActive()
	{
		activeSitButton = false;
		enableSitButton = true;
		activeOccupyButton = false;
		activeInviteButton = false;
	}

	public void UpdateButtonStatus()
	{
		// A box kept for a first invitee shows none of them.
		bool waitingInvitee = firstInviteeUSN > 0;

		CommonTools.SetActive(sitButton, activeSitButton && waitingInvitee == false);
		CommonTools.SetButtonEnable(sitButton, enableSitButton);
		CommonTools.SetActive(occupyButton, activeOccupyButton && waitingInvitee == false);
		CommonTools.SetActive(inviteButton, activeInviteButton && waitingInvitee == false);
	}

	public void ShowBettingZone()
	{
		CommonTools.SetActive(bettingZone, true);
	}

	public void HideBettingZone()
	{
		CommonTools.SetActive(bettingZone, false);
	}

	public void ShowX2Button(bool show)
	{
		CommonTools.SetActive(x2Button, show);
	}

	/// <summary>
	/// The betting zones of my boxes blink together: the main box's clip and time are copied.
	/// </summary>
	public void GetBettingZoneAnimationInfo(Hashtable hash)
	{
		Animation ani = bettingZone != null ? bettingZone.GetComponentInChildren<Animation>() : null;
		if (ani == null || ani.clip == null) return;

		hash["name"] = ani.clip.name;
		hash["time"] = ani[ani.clip.name].time;
	}

	public void SetBettingZoneAnimationInfo(Hashtable hash)
	{
		Animation ani = bettingZone != null ? bettingZone.GetComponentInChildren<Animation>() : null;
		if (ani == null || hash == null || !(hash["name"] is string) || !(hash["time"] is float)) return;

		string name = (string)hash["name"];
		ani.Play(name);
		ani[name].time = (float)hash["time"];
	}

	public void ShowInsurancePopup()
	{
		// Only my own box asks me.
		if (occupant == null || occupant.IsMe() == false) return;

		CommonTools.SetActive(insurancePopup, true);
		SoundSystem.Instance.PlaySound(BJM_Sound.InsurancePopup);
	}

	public void HideInsurancePopup()
	{
		CommonTools.SetActive(insurancePopup, false);
	}

	public void SetFirstInvitee(int inviteeUSN)
	{
		firstInviteeUSN = inviteeUSN;

		BJM_PlayerUI ui = GameModule.GameMain.GetPlayerUI(constSeatIDX) as BJM_PlayerUI;
		if (ui != null)
		{
			if (inviteeUSN > 0) CommonTools.SetActive(ui, true);
			ui.SetFirstInvitee(inviteeUSN);
		}
		UpdateButtonStatus();
	}

	public void ClearFirstInvitee(int inviteeUSN)
	{
		if (firstInviteeUSN != inviteeUSN) return;

		firstInviteeUSN = 0;

		BJM_PlayerUI ui = GameModule.GameMain.GetPlayerUI(constSeatIDX) as BJM_PlayerUI;
		if (ui != null)
		{
			ui.SetFirstInvitee(0);
			if (IsEmpty()) CommonTools.SetActive(ui, false);
		}
		UpdateButtonStatus();
	}

	// Button: sit down on this box.
	void OnClickSit()
	{
		GameNetwork.Send(GroupId.COMMON, (uint)CommonPacket.REQ_SEAT, constSeatIDX);
	}

	// Button: take this neighbour box of my seat as well.
	void OnClickOccupy()
	{
		ScalarSettings msg = new ScalarSettings();
		msg.Mode = GameDefine.MyUSN;
		msg.Level = constSeatIDX;
		msg.Enabled = true;
		GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_PLACE, msg);
	}

	// Button: invite a friend to this box.
	void OnClickInvite()
	{
		BJM_Main main = GameModule.GameMain as BJM_Main;
		if (main != null) main.OnClickInvitePlace(constSeatIDX);
	}

	// Button: bet the selected chip on this box.
	void OnClickBettingZone()
	{
		BJM_Main main = GameModule.GameMain as BJM_Main;
		if (main != null) main.OnClickBettingZone(constSeatIDX);
	}

	// Button: double the bet of this box.
	void OnClickX2()
	{
		BJM_Main main = GameModule.GameMain as BJM_Main;
		if (main != null && main.BettingButton != null) main.BettingButton.OnClickX2(constSeatIDX);
	}

	// Insurance popup buttons: the answer for this box's hand (Mode USN, Level box, Enabled yes).
	void OnClickInsuranceYes()
	{
		SendInsurance(true);
	}

	void OnClickInsuranceNo()
	{
		SendInsurance(false);
	}

	void SendInsurance(bool insure)
	{
		HideInsurancePopup();

		ScalarSettings msg = new ScalarSettings();
		msg.Mode = GameDefine.MyUSN;
		msg.Level = constSeatIDX;
		msg.Enabled = insure;
		GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_INSURANCE, msg);
	}
	#endregion

	#region Positions and moves
	Vector3 GetPlayerPosition()
	{
		GamePlayerUI ui = GameModule.GameMain != null ? GameModule.GameMain.GetPlayerUI(constSeatIDX) : null;
		return ui != null ? ui.transform.position : transform.position;
	}

	Vector3 GetDealerPosition()
	{
		BJM_Main main = GameModule.GameMain as BJM_Main;
		return (main != null && main.Dealer != null) ? main.Dealer.transform.position : transform.position;
	}

	Vector3 GetShoePosition()
	{
		return cardShoe != null ? cardShoe.position : GetDealerPosition();
	}

	Vector3 GetInsurancePosition()
	{
		if (insuranceChipPos != null) return insuranceChipPos.position;
		return CurrentHand != null ? CurrentHand.GetPayoffChipSecondPosition() : transform.position;
	}

	IEnumerator Move(GameObject obj, Vector3 position, BJM_Define.TweenInfo tween, bool showEffect)
	{
		if (showEffect && tween != null)
		{
			yield return JOB.Manager.Instance.WaitForSeconds(tween.waitTime);
			if (obj == null) yield break;

			iTween.MoveTo(obj, iTween.Hash("position", position, "time", tween.time, "easeType", tween.easeType));
			JOB.Manager.Instance.AddiTweenTargetObject(obj);
			yield return JOB.Manager.Instance.WaitForSeconds(tween.time);
			if (obj == null) yield break;

			iTween.Stop(obj);
		}
		obj.transform.position = position;
	}

	IEnumerator Scale(GameObject obj, Vector3 scale, BJM_Define.TweenInfo tween)
	{
		if (tween != null)
		{
			yield return JOB.Manager.Instance.WaitForSeconds(tween.waitTime);
			iTween.ScaleTo(obj, iTween.Hash("isLocal", true, "scale", scale, "time", tween.time, "easeType", tween.easeType));
			JOB.Manager.Instance.AddiTweenTargetObject(obj);
			yield return JOB.Manager.Instance.WaitForSeconds(tween.time);
			iTween.Stop(obj);
		}
		obj.transform.localScale = scale;
	}
	#endregion
}
