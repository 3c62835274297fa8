/*
 * Tracks one player's baccarat stake over two betting rounds. Init stores table limits, the four
 * caller-owned stake slots and the host callbacks. Start picks which slots count as previous and
 * current for the round, sets the active limits and installs that round's transition handler.
 * BetChip and BetButton check the input, move money through the get/set delegates and change the
 * current stake. Transit then runs the installed handler to switch zone and button states and
 * sends them out. GameClear copies current stakes into previous ones; every entry point does
 * nothing until all four slots are non-null.
 */
using System;
using App.Models;

public class BaccaratBetControl
{
	private const bool ON  = true;
	private const bool OFF = false;

	private MatchPhase m_Round;

	/// <summary>
	/// Host callbacks that read and write the balance and receive error, state and amount updates;
	/// the notify callbacks may be null and are checked before each call.
	/// </summary>
	private _GetMoney        m_GetMoney;
	private _SetMoney        m_SetMoney;
	private _NotifyError     m_NotifyError;
	private _NotifyStates    m_NotifyStates;
	private _NotifyAmount    m_NotifyAmount;

	private int              m_USN;
	
	private bool             m_Rebetable;	
	
	/// <summary>
	/// Table limits fixed by Init; m_Min and m_Max below are the limits in force for the current
	/// round.
	/// </summary>
	private BACCARAT.BETAMOUNT m_MinBet = new BACCARAT.BETAMOUNT();
	private BACCARAT.BETAMOUNT m_MaxBet = new BACCARAT.BETAMOUNT();
	
	private BACCARAT.BETAMOUNT m_Min = new BACCARAT.BETAMOUNT();
	private BACCARAT.BETAMOUNT m_Max = new BACCARAT.BETAMOUNT();

	/// <summary>
	/// Prev1 and Curr1 hold first-round stakes and Prev2 and Curr2 second-round stakes; m_Prev and
	/// m_Curr point at the pair in use for the current round.
	/// </summary>
	private BACCARAT.BetAmount m_Prev1;
	private BACCARAT.BetAmount m_Prev2;
	private BACCARAT.BetAmount m_Curr1;
	private BACCARAT.BetAmount m_Curr2;
	private BACCARAT.BetAmount m_Prev;
	private BACCARAT.BetAmount m_Curr;
	
	private BACCARAT.BETERROR m_Error;
	private BACCARAT.STATES   m_States;

	private Record m_Amount = new Record();

	private _Transit m_Transit;

	public delegate long _GetMoney();
	public delegate void _SetMoney(long value);
	public delegate void _NotifyError(BACCARAT.BETERROR value);
	public delegate void _NotifyStates(BACCARAT.STATES value);
	public delegate void _NotifyAmount(Record value);
	
	public void Init(long minbet, long maxbet, BACCARAT.BETAMOUNT amount, BACCARAT.BetAmount prev1, BACCARAT.BetAmount prev2, BACCARAT.BetAmount curr1, BACCARAT.BetAmount curr2, 
					_GetMoney getMoney, _SetMoney setMoney, _NotifyError notifyError, _NotifyStates notifyStates, _NotifyAmount notifyAmount)
	{
		// Pair and tie limits are a tenth of the main limits using integer division, e.g. minbet
		// 1000 and maxbet 100000 give side zones 100 to 10000.
		m_MinBet.Player      = minbet;
		m_MinBet.Banker      = minbet;
		m_MinBet.PlayerPair  = minbet / 10;
		m_MinBet.BankerPair  = minbet / 10;
		m_MinBet.Tie         = minbet / 10;
		
		m_MaxBet.Player      = maxbet;
		m_MaxBet.Banker      = maxbet;
		m_MaxBet.PlayerPair  = maxbet / 10;
		m_MaxBet.BankerPair  = maxbet / 10;
		m_MaxBet.Tie         = maxbet / 10;
		
		m_Amount.Window      = BACCARAT.BETAMOUNT.GetBetAmount(amount);
		
		m_Prev1              = prev1;
		m_Prev2              = prev2;
		m_Curr1              = curr1;
		m_Curr2              = curr2;
		
		m_GetMoney           = getMoney;
		m_SetMoney           = setMoney;
		m_NotifyError        = notifyError;
		m_NotifyStates       = notifyStates;
		m_NotifyAmount       = notifyAmount;
	}
	
	public void Start(int USN, MatchPhase round)
	{
		if(!CheckAssert()) return;	
		
		m_Round = round;
		m_USN = USN;

		// Any round other than BR_FIRST is handled as the second round, where the first-round
		// stake acts as the previous stake.
		if(round == MatchPhase.BR_FIRST)
		{
			m_Prev = m_Prev1;
			m_Curr = m_Curr1;		
			
			m_Min.Set(m_MinBet);
			m_Max.Set(m_MaxBet);

			m_Transit = (Event ev) => { Transit1(ev); };
		}
		else
		{
			m_Prev = m_Curr1;
			m_Curr = m_Curr2;			
			
			// Both limits get a copy of the first-round stake (BETAMOUNT is a struct), so m_Min and
			// m_Max equal m_Curr1.amount as it stands now.
			m_Min = m_Curr1.amount;
			m_Max = m_Curr1.amount;

		
			m_Transit = (Event ev) => { Transit2(ev); };
		}
		
		// Rebet is offered only when a previous stake exists and the balance covers it, e.g.
		// previous total 3000 with balance 2500 gives false.
		m_Rebetable = m_Prev.amount.Total() > 0 && !(m_GetMoney() < m_Prev.amount.Total());
		
		// Runs the new round's EV_START handling, which sets the starting buttons and zones.
		Transit(Event.EV_START);
	}
	
	public void Stop()
	{
		if(!CheckAssert()) return;	
		
		// If any state is still active, the round is closed through the normal deal path, which
		// refunds stakes under minimum, before it is marked done.
		if(m_Round != MatchPhase.BR_DONE)
		{
			if(!m_States.IsClear())
			{
				m_States.Deal(ON);
				BetButton(HandStage.BB_DEAL);
			}
		
			m_Round = MatchPhase.BR_DONE;
		}
	}
		
	public void BetChip(BonusKind zone, long chip)
	{
		if(!CheckAssert()) return;	
		// In the BR_MAX phase the chip is replaced by the first-round stake on that zone.
		if(m_Round == MatchPhase.BR_MAX)
			chip = m_Curr1.amount.GetZone(zone);
		
		// The checks run in order and only the first failure is reported.
		m_Error.Clear();
		if(m_Round == MatchPhase.BR_DONE)
			m_Error.SetError(zone, BoardZone.DONE);
		else if(!m_States.GetZone(zone))
			m_Error.SetError(zone, BoardZone.NOTBETTABLE);
		else if(chip < 0)
			m_Error.SetError(zone, BoardZone.MINUS);
		else if(m_GetMoney() < chip)
			m_Error.SetError(zone, BoardZone.NOMONEY);
		else if(m_Curr.amount.GetZone(zone) + chip > m_Max.GetZone(zone))
			m_Error.SetError(zone, BoardZone.MAX, m_Max.GetZone(zone));
		else if(m_Curr.amount.GetZone(zone) + chip < m_Min.GetZone(zone))
			m_Error.SetError(zone, BoardZone.MIN, m_Min.GetZone(zone));
		else
			m_Error.SetError(zone, BoardZone.NONE);		
		NotifyError();
	
		// A MIN result still accepts the chip, so a stake can build up below the minimum;
		// UnbetIfMin refunds whatever is still short at deal time. E.g. min 1000, stake 0, chip
		// 500: MIN is reported but 500 is taken and staked.
		if(m_Error.m_Error != (int)BoardZone.NONE && m_Error.m_Error != (int)BoardZone.MIN)
			return;

		m_SetMoney(m_GetMoney() - chip);						
		m_Curr.amount.SetZone(zone, m_Curr.amount.GetZone(zone) + chip);
	
		NotifyAmount(zone, chip, HandStage.BB_CHIPBET);		
		Transit(Event.EV_CHIPBET);
	}
	
	public void GameClear()
	{
		if(!CheckAssert()) return;
		
		// Current stakes become the previous ones for rebet in the next game, then current stakes
		// and all states are reset and listeners are told.
		m_Prev1.amount.Set(m_Curr1.amount);
		m_Prev2.amount.Set(m_Curr2.amount);
		
		m_Curr1.amount.Clear();
		m_Curr2.amount.Clear();
		m_States.Clear();
		
		if(m_NotifyStates != null)
			m_NotifyStates(m_States);

		NotifyAmount(BonusKind.ALL, 0, HandStage.BB_CHIPBET);
	}
	
	public void BetButton(HandStage button)
	{
		if(!CheckAssert()) return;	
		
		m_Error.Clear();
		if(m_Round == MatchPhase.BR_DONE)
			m_Error.SetError(BonusKind.ALL, BoardZone.DONE);		
		else if(!m_States.GetButton(button))
			m_Error.SetError(BonusKind.ALL, BoardZone.NOTCLICKABLE);
		
		if(!m_Error.IsClear())
		{
			NotifyError();
			return;
		}
			
		// EV_MAX means no event: a single-zone unbet that refunds nothing leaves it set, so no
		// transition runs, but the amount is still reported.
		Event ev = Event.EV_MAX;
		switch(button)
		{
		case HandStage.BB_PASS	:	Unbet();		ev = Event.EV_PASS;		break;
		case HandStage.BB_RESET	:	Unbet();		ev = Event.EV_RESET;	break;
		case HandStage.BB_DEAL	:	UnbetIfMin();	ev = Event.EV_DEAL;		break;
			
		// Any current stake is refunded first, so the balance is charged only the previous total.
		case HandStage.BB_REBET	:	
			Unbet();
			m_SetMoney(m_GetMoney() - m_Prev.amount.Total());
			m_Curr.amount.Set(m_Prev.amount);
			ev = Event.EV_REBET;
			break;

		// In the second round m_Prev is m_Curr1, so the amount charged equals the stake copied in.
		case HandStage.BB_DOUBLE:	
			Unbet();
			m_SetMoney(m_GetMoney() - m_Curr1.amount.Total());
			m_Curr.amount.Set(m_Prev.amount);
			ev = Event.EV_DOUBLE;
			break;

		case HandStage.BB_UNBET_PLAYER		:	if(Unbet(BonusKind.PLAYER))			ev = Event.EV_ZONERESET;	break;
		case HandStage.BB_UNBET_PLAYERPAIR	:	if(Unbet(BonusKind.PLAYERPAIR))		ev = Event.EV_ZONERESET;	break;
		case HandStage.BB_UNBET_TIE			:	if(Unbet(BonusKind.TIE))				ev = Event.EV_ZONERESET;	break;
		case HandStage.BB_UNBET_BANKER		:	if(Unbet(BonusKind.BANKER))			ev = Event.EV_ZONERESET;	break;
		case HandStage.BB_UNBET_BANKERPAIR	:	if(Unbet(BonusKind.BANKERPAIR))		ev = Event.EV_ZONERESET;	break;
		}
		NotifyAmount(BonusKind.ALL, 0, button);
		if(ev != Event.EV_MAX) Transit(ev);
	}
		
	/// <summary>
	/// True whenever the given round is not the one being tracked, including after m_Round has
	/// become BR_DONE.
	/// </summary>
	public bool IsDone(MatchPhase round)
	{
		return round != m_Round;
	}
	
	public BACCARAT.STATES GetStates()
	{
		return m_States;
	}

	/// <summary>
	/// Only Player, Tie and Banker count, so stakes on pair zones alone never enable Deal.
	/// </summary>
	private bool IsDealable()
	{
		if(Dealable(BonusKind.PLAYER))	return true;
		if(Dealable(BonusKind.TIE))		return true;
		return (Dealable(BonusKind.BANKER));
	}
	
	private bool Dealable(BonusKind zone)
	{
		// 각 존별로 최소베팅 이상 되어야 한다.
		return m_Curr.amount.GetZone(zone) > 0 && m_Curr.amount.GetZone(zone) >= m_Min.GetZone(zone);
	}
	
	/// <summary>
	/// Refunds the current stake on one zone, or on all zones for ALL, to the balance and sets it
	/// to zero.
	/// </summary>
	private bool Unbet(BonusKind zone = BonusKind.ALL)
	{
		if(!CheckAssert()) return false;
		
		long bet = 0;
		if(zone == BonusKind.ALL)
		{
			bet = m_Curr.amount.Total();
			m_SetMoney(m_GetMoney() + bet);

			m_Curr.amount.Clear();
		}
		else
		{
			bet = m_Curr.amount.GetZone(zone);
			m_SetMoney(m_GetMoney() + bet);		

			m_Curr.amount.SetZone(zone, 0);
		}
		// Removing a Player or Banker stake also refunds its pair zone through a recursive call. A
		// cleared error is reported only when something was refunded.
		if(bet > 0)	
		{
			if(zone == BonusKind.PLAYER)			Unbet(BonusKind.PLAYERPAIR);
			if(zone == BonusKind.BANKER)			Unbet(BonusKind.BANKERPAIR);
			
			m_Error.Clear();
			m_Error.SetError(zone, BoardZone.NONE);
			NotifyError();
		}

		return bet > 0;
	}
	
	/// <summary>
	/// Refunds each zone with a positive stake below its minimum, e.g. Tie min 100 with stake 50 is
	/// returned. A Player or Banker refund also drops the matching pair stake through Unbet.
	/// </summary>
	private void UnbetIfMin()
	{
		if(!CheckAssert()) return;
		
		long bet = 0;
		bet = m_Curr.amount.Player;				if(bet > 0 && bet < m_Min.Player)				Unbet(BonusKind.PLAYER);
		bet = m_Curr.amount.PlayerPair;			if(bet > 0 && bet < m_Min.PlayerPair)			Unbet(BonusKind.PLAYERPAIR);
		bet = m_Curr.amount.Tie;				if(bet > 0 && bet < m_Min.Tie)					Unbet(BonusKind.TIE);
		bet = m_Curr.amount.Banker;				if(bet > 0 && bet < m_Min.Banker)				Unbet(BonusKind.BANKER);
		bet = m_Curr.amount.BankerPair;			if(bet > 0 && bet < m_Min.BankerPair)			Unbet(BonusKind.BANKERPAIR);
	}
	
	private enum Event
	{
		EV_START			,
		EV_CHIPBET			,
		EV_ZONERESET		,
		EV_PASS				,
		EV_RESET			,
		EV_DEAL				,
		EV_REBET			,
		EV_DOUBLE			,
		/// <summary>
		/// Used only as the "no event" marker in BetButton.
		/// </summary>
		EV_MAX				,
	};

	private delegate void _Transit(Event ev);
	
	/// <summary>
	/// Runs whichever handler Start installed, then always publishes the resulting states.
	/// </summary>
	private void Transit(Event ev)
	{
		if(!CheckAssert()) return;
		
		m_Transit(ev);
		
		if(m_NotifyStates != null)
			m_NotifyStates(m_States);		
	}

	private void Transit1(Event ev)
	{
		if(!CheckAssert()) return;
		
		// Both flags describe the stake after the bet change that raised this event.
		bool isclear = m_Curr.amount.IsClear();
		bool dealable = IsDealable();
	
		switch(ev)
		{
		// Tie is turned on only at start; later events leave it unchanged.
		case Event.EV_START			:	m_States.Tie(ON);		m_States.Rebet(m_Rebetable);			
										break;
			
		case Event.EV_CHIPBET		:	m_States.Reset(ON);		m_States.Rebet(OFF);	
										break;
			
		case Event.EV_ZONERESET		:	m_States.Reset(!isclear);								
										m_States.Rebet(isclear && m_Rebetable ? ON : OFF);	
										break;
			
		case Event.EV_RESET			:	m_States.Reset(OFF);	m_States.Rebet(m_Rebetable);	
										break;
			
		// Deal ends the round and skips the zone updates below.
		case Event.EV_DEAL			:	m_States.Clear();		m_Round = MatchPhase.BR_DONE;		return;			
			
		case Event.EV_REBET			:	m_States.Reset(ON);		m_States.Rebet(OFF);	
										break;
			
		default:	return;
		}

		// Player and Banker exclude each other: a Player stake disables Banker, and each pair zone
		// opens only once its main zone has a stake. E.g. Player 1000, Banker 0 turns on Player
		// and PlayerPair and turns off Banker and BankerPair.
		m_States.Deal(dealable);

		bool hasplayerpair = m_Curr.amount.GetZone(BonusKind.PLAYER) > 0;
		bool hasbankerpair = m_Curr.amount.GetZone(BonusKind.BANKER) > 0;
		m_States.Player(!hasbankerpair);
		m_States.PlayerPair(hasplayerpair);
		m_States.Banker(!hasplayerpair);
		m_States.BankerPair(hasbankerpair);
	}
	
	private void Transit2(Event ev)
	{
		if(!CheckAssert()) return;	
		
		bool isclear = m_Curr.amount.IsClear();
		bool dealable = IsDealable();
	
		switch(ev)
		{
		// If the player can afford a rebet, Pass and Double are offered. If there was a
		// first-round stake they cannot cover, only Pass is offered. If there was no first-round
		// stake, the round ends at once.
		case Event.EV_START	:
			if(m_Rebetable)						{ m_States.Pass(ON);	m_States.Double(ON);		}
			else if(m_Prev.amount.Total() > 0)	{ m_States.Pass(ON);		}
			else	{m_States.Clear();	m_Round = MatchPhase.BR_DONE;	return;}
			// Only zones that held a first-round stake are open in the second round.
			m_States.PlayerPair( (m_Curr1.amount.GetZone(BonusKind.PLAYERPAIR) > 0) );
			m_States.Player(     (m_Curr1.amount.GetZone(BonusKind.PLAYER) > 0) );
			m_States.Tie(        (m_Curr1.amount.GetZone(BonusKind.TIE) > 0) );
			m_States.Banker(     (m_Curr1.amount.GetZone(BonusKind.BANKER) > 0) );
			m_States.BankerPair( (m_Curr1.amount.GetZone(BonusKind.BANKERPAIR) > 0) );
			break;
			
		// Pass stays available only while the stake is not enough to deal.
		case Event.EV_CHIPBET	:	m_States.Pass(!dealable);	m_States.Reset(ON);		m_States.Double(OFF);	
									break;
			
		case Event.EV_ZONERESET	:	m_States.Pass(!dealable);	m_States.Reset(!isclear);										
									m_States.Double(m_Rebetable && isclear ? ON : OFF);	
									break;
			
		case Event.EV_PASS		:	m_States.Clear();		m_Round = MatchPhase.BR_DONE;		return;
			
		case Event.EV_RESET		:	m_States.Pass(ON);		m_States.Reset(OFF);		
									m_States.Double(m_Rebetable ? ON : OFF);
									break;
			
		case Event.EV_DEAL		:	m_States.Clear();		m_Round = MatchPhase.BR_DONE;		return;
			
		case Event.EV_DOUBLE	:	m_States.Pass(OFF);		m_States.Reset(ON);		m_States.Double(OFF);	
									break;
			
		default:	return;
		}
		m_States.Deal(dealable);
	}
	
	private void NotifyError()
	{
		if(!CheckAssert()) return;	
		
		if(m_NotifyError != null)
			m_NotifyError(m_Error);
	}
	
	/// <summary>
	/// Reports the combined first- and second-round stake per zone, the balance, the zone and chip
	/// that caused the update and the button. The same record object is refilled and passed on each
	/// call.
	/// </summary>
	private void NotifyAmount(BonusKind zone, long chip, HandStage button)
	{
		if(!CheckAssert()) return;	
		
		if(m_NotifyAmount != null)
		{
			BACCARAT.BETAMOUNT temp = new BACCARAT.BETAMOUNT();
			m_Amount.Index		= m_USN;
			temp.Set(m_Curr1.amount + m_Curr2.amount);
			// The five totals go into the Window fields in the order Player, PlayerPair, Tie,
			// Banker, BankerPair.
			m_Amount.Window.mzn	= temp.Player;
			m_Amount.Window.mzo	= temp.PlayerPair;
			m_Amount.Window.mzp	= temp.Tie;
			m_Amount.Window.mzq	= temp.Banker;
			m_Amount.Window.mzr	= temp.BankerPair;
			m_Amount.Elapsed	= m_GetMoney();
			m_Amount.Progress.mzs	= (int)zone;
			m_Amount.Progress.mzt	= chip;
			m_Amount.Slot		= (int)button;
			
			temp.Clear();
		
			m_NotifyAmount.Invoke(m_Amount);
		}
	}
	
	/// <summary>
	/// Init supplies the four slots, so before Init every public call returns without effect.
	/// </summary>
	private bool CheckAssert()
	{
		return (m_Prev1 != null && m_Prev2 != null && m_Curr1 != null && m_Curr2 != null);
	}
}
