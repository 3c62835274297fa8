/*
 * Runs the betting phase of one round as a table-driven state machine over five places. The bet
 * amounts and the money live outside this class and are reached only through callbacks that Init
 * stores. Each public entry point (BetChip, BetButton) stashes its arguments, dispatches an event
 * to the handler for the current multi-function state, and then sends a notification built from
 * the result. Start opens a round, and SetDone settles below-minimum places, closes the round and
 * remembers the final bets for a later rebet. SetSnapshot restores the button state and the
 * previous bets from saved data.
 */
using App.Models;
using System;
using System.Linq;
using System.Collections.Generic;


/// <summary>
/// Start must follow Init, because every bet path calls the stored callbacks without a null check,
/// except m_SetPlaceBets in a few places.
/// </summary>
public class BJM_BetControl
{
    /// <summary>
    /// Row index of m_Handlers; MF_MAX only sizes the table.
    /// </summary>
    public enum MF_STATE
    {
        MF_NONE,
        MF_DEAL,
        MF_REDEAL,
        MF_REBET,
        MF_MAX,
    }
    /// <summary>
    /// Column index of m_Handlers; BEV_MAX sizes the table and also marks an unmapped button in
    /// BetButton.
    /// </summary>
    public enum BET_EVENT
    {
        BEV_CHIP,
        BEV_RESETPLACE,
        BEV_RESET,
        BEV_MULTIFUNC,
        BEV_X2,
        BEV_SUBPLACE,
        BEV_MAX,
    }

    /// <summary>
    /// True while no round is open; Bet then refuses every event with BETERROR_DONEING.
    /// </summary>
    public bool m_Done;

    MF_STATE m_MultiFunc;
    bool m_X2;
    /// <summary>
    /// Final bets of the last closed round, or null before the first close; IsRebetable and Rebet
    /// read it.
    /// </summary>
    BJM_PlaceBets m_Prev;
    static ee _err_;
    /// <summary>
    /// Five slots where -1 means the place cannot take a bet; Sum and Mask track only amounts
    /// written through Set.
    /// </summary>
    public class BJM_PlaceBets
    {
        private long m_Sum;
        private long m_Mask;
        private long[] m_Bets = new long[5].Select(_ => -1L).ToArray();

        public BJM_PlaceBets()
        {
            m_Sum = 0;
            m_Mask = 0;
        }

        /// <summary>
        /// Copies sum, mask and all five amounts, so later edits to either instance don't touch the
        /// other.
        /// </summary>
        public BJM_PlaceBets(BJM_PlaceBets other)
        {
            m_Sum = other.m_Sum;
            m_Mask = other.m_Mask;
            Array.Copy(other.m_Bets, m_Bets, m_Bets.Length);
        }

        /// <summary>
        /// Writes a slot only once, while it is still -1; out-of-range places and negative bets are
        /// ignored.
        /// </summary>
        public void Set( int place, long bet )
        {
            if(0 <= place && place < m_Bets.Length && bet >= 0 && m_Bets[place] == -1) {
                m_Bets[place] = bet;
                m_Sum += m_Bets[place];
                // Sets one bit per filled place, for example place 3 sets bit 8, so two Masks
                // match only when the same places are open.
                m_Mask |= (1L << (place & 63));
            }
        }

        public long Sum() { return m_Sum; }
        public long Mask() { return m_Mask; }
        /// <summary>
        /// The setter skips Sum and Mask, so amounts changed here are not reflected in them.
        /// </summary>
        public long this[int place]
        {
            get { return m_Bets[place]; }
            set { m_Bets[place] = value; }
        }
    }

    /// <summary>
    /// Handlers read their input from m_Chip and m_Place, because the delegate takes only the
    /// controller.
    /// </summary>
    delegate ee Handler(BJM_BetControl bc);
    Handler[,] m_Handlers;
    public BJM_BetControl()
    {
        // Cells left unassigned stay null, so Bet answers BETERROR_NG, for example for
        // BEV_MULTIFUNC or BEV_X2 in MF_NONE.
        m_Handlers = new Handler[(int)MF_STATE.MF_MAX, (int)BET_EVENT.BEV_MAX];

        m_Handlers[(int)MF_STATE.MF_NONE, (int)BET_EVENT.BEV_CHIP] = (bc) => {
            if( (_err_ = bc.AddBet(bc.m_Chip, bc.m_Place)) != ee.BETERROR_NONE ) { return _err_; }
            // The first chip that brings the main place up to the minimum turns the multi-function
            // button into Deal.
            if( bc.IsDealable() ) { bc.SetMultiFunc(MF_STATE.MF_DEAL); }
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_NONE, (int)BET_EVENT.BEV_RESETPLACE] = (bc) => {
            if( bc.ResetBet(bc.m_Place) ) {
                if( bc.IsRebetable() ) { bc.SetMultiFunc(MF_STATE.MF_REBET); }
            }
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_NONE, (int)BET_EVENT.BEV_RESET] = (bc) => {
            var done = bc.ResetBet();
            bc.SetMultiFunc(bc.IsRebetable() ? MF_STATE.MF_REBET : MF_STATE.MF_NONE);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_NONE, (int)BET_EVENT.BEV_SUBPLACE] = (bc) => {
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_DEAL, (int)BET_EVENT.BEV_CHIP] = (bc) => {
            if( (_err_ = bc.AddBet(bc.m_Chip, bc.m_Place)) != ee.BETERROR_NONE ) { return _err_; }
            bc.SetX2(false);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_DEAL, (int)BET_EVENT.BEV_RESETPLACE] = (bc) => {
            bc.SetX2(false);
            var done = bc.ResetBet(bc.m_Place);
            // Clearing the main place empties every place and falls back to Rebet or None;
            // clearing a side place that leaves other bets stays in Deal.
            bc.SetMultiFunc(done ? (bc.IsRebetable() ? MF_STATE.MF_REBET : MF_STATE.MF_NONE) : MF_STATE.MF_DEAL);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_DEAL, (int)BET_EVENT.BEV_RESET] = (bc) => {
            var done = bc.ResetBet();
            bc.SetX2(false)
              .SetMultiFunc(bc.IsRebetable() ? MF_STATE.MF_REBET : MF_STATE.MF_NONE);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_DEAL, (int)BET_EVENT.BEV_MULTIFUNC] = (bc) => {
            var done = bc.SetX2(false).SetDone();
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_DEAL, (int)BET_EVENT.BEV_X2] = (bc) => {
            if( (_err_ = bc.X2Bet(bc.m_Place)) != ee.BETERROR_NONE ) { return _err_; }
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_DEAL, (int)BET_EVENT.BEV_SUBPLACE] = (bc) => {
        	var done = bc.SetX2(false);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REDEAL, (int)BET_EVENT.BEV_CHIP] = (bc) => {
            if( (_err_ = bc.AddBet(bc.m_Chip, bc.m_Place)) != ee.BETERROR_NONE ) { return _err_; }
            bc.SetX2(false).SetMultiFunc(MF_STATE.MF_DEAL);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REDEAL, (int)BET_EVENT.BEV_RESETPLACE] = (bc) => {
            var done = bc.ResetBet(bc.m_Place);
            bc.SetX2(false);
            // In REDEAL an emptied table returns straight to Rebet without checking IsRebetable.
            bc.SetMultiFunc(done ? MF_STATE.MF_REBET : (bc.IsDealable() ? MF_STATE.MF_DEAL : MF_STATE.MF_NONE));
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REDEAL, (int)BET_EVENT.BEV_RESET] = (bc) => {
            var done = bc.ResetBet();
            bc.SetX2(false);
            bc.SetMultiFunc(MF_STATE.MF_REBET);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REDEAL, (int)BET_EVENT.BEV_MULTIFUNC] = (bc) => {
            var done = bc.SetX2(false).SetDone();
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REDEAL, (int)BET_EVENT.BEV_X2] = (bc) => {
            if( (_err_ = bc.X2Bet(bc.m_Place)) != ee.BETERROR_NONE ) { return _err_; }
            bc.SetMultiFunc(MF_STATE.MF_DEAL);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REDEAL, (int)BET_EVENT.BEV_SUBPLACE] = (bc) => {
            bc.SetX2(false).SetMultiFunc(MF_STATE.MF_DEAL);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REBET, (int)BET_EVENT.BEV_CHIP] = (bc) => {
            if( (_err_ = bc.AddBet(bc.m_Chip, bc.m_Place)) != ee.BETERROR_NONE ) { return _err_; }
            bc.SetMultiFunc(bc.IsDealable() ? MF_STATE.MF_DEAL : MF_STATE.MF_NONE);
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REBET, (int)BET_EVENT.BEV_RESETPLACE] = (bc) => {
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REBET, (int)BET_EVENT.BEV_RESET] = (bc) => {
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REBET, (int)BET_EVENT.BEV_MULTIFUNC] = (bc) => {
            bc.Rebet();
            // Rebet has already put the previous bets on the table, so the X2 flag is raised for
            // them.
            bc.SetX2(true).SetMultiFunc(MF_STATE.MF_REDEAL);    // decide it is X2 bet at the premise to DEAL
            return ee.BETERROR_NONE;
        };
        m_Handlers[(int)MF_STATE.MF_REBET, (int)BET_EVENT.BEV_SUBPLACE] = (bc) => {
            var done = bc.SetMultiFunc(MF_STATE.MF_NONE);
            return ee.BETERROR_NONE;
        };

        m_BetChipNtf   = new ActiveState();
        m_BetButtonNtf = new FullState();
        m_ButtonStatus = new MutableState();
        m_BetChipNtf.Running = false;
        m_BetButtonNtf.Running = false;
        m_ButtonStatus.Muted = false;

        // Leaves m_Done true, so nothing is accepted until Start opens a round.
        Clear();
    }
    public void Clear()
    {
        m_Done = true;
        m_Prev = null;
    }
    ee Bet(BET_EVENT bev)
    {
        var handler = m_Handlers[(int)m_MultiFunc, (int)bev];
        // A missing handler is reported before the closed-round check, so an invalid event gives
        // NG even when m_Done is true.
        return( handler == null ? ee.BETERROR_NG : m_Done ? ee.BETERROR_DONEING : handler(this) );
    }
    MutableState m_ButtonStatus;
    /// <summary>
    /// Packs the state into the shared PlaybackState: Level2 holds the button mode, Paused holds X2
    /// and Looping holds m_Done; callers clone it before storing.
    /// </summary>
    MutableState GetButtonStatus()
    {
        m_ButtonStatus.State.Level2 = (int)( m_MultiFunc == MF_STATE.MF_NONE   ? ed.BMF_NONE :
                                           ( m_MultiFunc == MF_STATE.MF_DEAL   ? ed.BMF_DEAL :
                                           ( m_MultiFunc == MF_STATE.MF_REDEAL ? ed.BMF_REDEAL : ed.BMF_REBET ) ) );
        m_ButtonStatus.State.Paused = m_X2   && true;
        m_ButtonStatus.State.Looping = m_Done && true;
        return m_ButtonStatus;
    }
    BJM_BetControl SetX2(bool onoff) { m_X2 = onoff; return this; }
    BJM_BetControl SetMultiFunc(MF_STATE multifunc) { m_MultiFunc = multifunc; return this; }
    /// <summary>
    /// Inverse of the mapping in GetButtonStatus; any unrecognised value becomes MF_NONE.
    /// </summary>
    BJM_BetControl SetMultiFunc(ed multifunc) { m_MultiFunc = multifunc == ed.BMF_DEAL ? MF_STATE.MF_DEAL :
                                                            ( multifunc == ed.BMF_REDEAL ? MF_STATE.MF_REDEAL :
                                                            ( multifunc == ed.BMF_REBET ? MF_STATE.MF_REBET : MF_STATE.MF_NONE)); return this; }
    bool IsRebetable()
    {
        var curr = new BJM_PlaceBets();
        m_GetPlaceBets(curr);

        // A rebet needs the same set of open places as the last round, a non-zero previous total,
        // and enough money to cover that total.
        return ( m_Prev != null && m_Prev.Mask() == curr.Mask() && m_Prev.Sum() > 0 && m_Prev.Sum() <= m_GetMoney() );
    }
    /// <summary>
    /// Restores what GetButtonStatus saved. The rebets list fills m_Prev by index.
    /// </summary>
    public void SetSnapshot(PlaybackState status, List<long> rebets)
    {
        SetMultiFunc((ed)status.Level2).SetX2(status.Paused);
        m_Done = status.Looping;

        if( m_Prev == null ) {
            m_Prev = new BJM_PlaceBets();
        }
        // Set keeps slots that are already filled, so an existing m_Prev is only completed here.
        // Entries past the fifth and negative amounts are dropped.
        for (int i = 0; i < rebets.Count; ++i) {
            m_Prev.Set( i, rebets[i] );
        }
    }
    bool IsDealable()
    {
        var curr = new BJM_PlaceBets();
        m_GetPlaceBets(curr);

        // Dealing depends only on the main place reaching the minimum bet; side places are not
        // checked.
        return m_MinBet() <= curr[m_MainPlace];
    }
    /// <summary>
    /// Refused cases return their own code and leave money and bets unchanged. On success the chip
    /// moves from money to the place and the updated bets are written back.
    /// </summary>
    ee AddBet(long chip, int place)
    {
        var curr = new BJM_PlaceBets();
        m_GetPlaceBets(curr);

        if( !(0 <= place && place < 5) ) { return ee.BETERROR_PLACE; }
        if( curr[place] == -1 ) { return ee.BETERROR_PLACE; }
        if( place != m_MainPlace ) {
            // A side bet is accepted only once the main place already holds at least the minimum.
            if( curr[m_MainPlace] < m_MinBet() ) { return ee.BETERROR_PLACE; }
        }
        if( m_GetMoney() < chip) { return ee.BETERROR_MONEY; }
        if( curr[place] + chip > m_MaxBet() ) { return ee.BETERROR_BETMAX; }

        m_SetMoney(m_GetMoney() - chip);
        curr[place] += chip;
        if( m_SetPlaceBets != null ) { m_SetPlaceBets(curr); }

        return ee.BETERROR_NONE;
    }
    /// <summary>
    /// Doubles a place by adding its current amount again. For example, 50 becomes 100 under the
    /// same money and maximum checks as a chip.
    /// </summary>
    ee X2Bet(int place)
    {
        var curr = new BJM_PlaceBets();
        m_GetPlaceBets(curr);

        // Checked here as well because curr[place] is read before AddBet runs its own range check.
        if( !(0 <= place && place < 5) ) { return ee.BETERROR_PLACE; }
        return AddBet(curr[place], place);
    }
    /// <summary>
    /// Charges the previous round's total and puts those bets back on the table. The money check is
    /// left to IsRebetable before this is reached.
    /// </summary>
    void Rebet()
    {
        if( m_Prev != null ) {
            if( m_SetPlaceBets != null ) {
                m_SetMoney(m_GetMoney() - m_Prev.Sum());
                m_SetPlaceBets(m_Prev);
            }
        }
    }

    /// <summary>
    /// With -1, or with the main place, every open place is refunded and zeroed, otherwise just the
    /// given place.
    /// </summary>
    bool ResetBet(int place = -1)
    {
        if(place == m_MainPlace)
            place = -1;

        bool bResult = true;
        var curr = new BJM_PlaceBets();
        m_GetPlaceBets(curr);

        for( int i=0; i<5; ++i ) {
            if(curr[i] < 0)
                continue;

            if (place == -1 || i == place) {
                m_SetMoney(m_GetMoney() + curr[i]);
                curr[i] = 0;
            }
            // Returns true only when every open place ends at zero. For example, with main 100 and
            // side 20, clearing the side refunds 20 and returns false.
            bResult = bResult && curr[i] == 0;
        }

        if (m_SetPlaceBets != null) {
            m_SetPlaceBets(curr);
        }
        return bResult;
    }

    Func<long> m_MinBet;
    Func<long> m_MaxBet;
    Func<long> m_GetMoney;
    Action<long> m_SetMoney;
    Action<BJM_PlaceBets> m_GetPlaceBets;
    Action<BJM_PlaceBets> m_SetPlaceBets;
    Action<int> m_Vacate;
    Action<ActiveState> m_NotifyBetChip;
    Action<FullState> m_NotifyBetButton;
    Action<FullState> m_NotifyAdjust;
    /// <summary>
    /// Stores the callbacks that give access to limits, money, bets, place release and
    /// notifications; call this before Start.
    /// </summary>
    public void Init( Func<long> MinBet,
                      Func<long> MaxBet,
                      Func<long> GetMoney,
                      Action<long> SetMoney,
                      Action<BJM_PlaceBets> GetPlaceBets,
                      Action<BJM_PlaceBets> SetPlaceBets,
                      Action<int> Vacate,
                      Action<ActiveState> NotifyBetChip,
                      Action<FullState> NotifyBetButton,
                      Action<FullState> NotifyAdjust)
    {
        m_MinBet = MinBet;
        m_MaxBet = MaxBet;
        m_GetMoney = GetMoney;
        m_SetMoney = SetMoney;
        m_GetPlaceBets = GetPlaceBets;
        m_SetPlaceBets = SetPlaceBets;
        m_Vacate = Vacate;
        m_NotifyBetChip = NotifyBetChip;
        m_NotifyBetButton = NotifyBetButton;
        m_NotifyAdjust = NotifyAdjust;
    }
    int m_USN;
    int m_MainPlace;
    /// <summary>
    /// USN and main place are updated even when the call is refused because a round is still open.
    /// </summary>
    public bool Start(int USN, int MainPlace)
    {
        m_USN = USN;
        m_MainPlace = MainPlace;

        if( !m_Done ) { return false; }
        // A round that can rebet opens in REDEAL with X2 raised, otherwise in NONE.
        if( IsRebetable() ) {
            m_MultiFunc = MF_STATE.MF_REDEAL;
            m_X2 = true;
        } else {
            m_MultiFunc = MF_STATE.MF_NONE;
            m_X2 = false;
        }
        m_Done = false;
        return true;
    }
    /// <summary>
    /// Arguments of the current event, kept in fields for the handlers.
    /// </summary>
    long m_Chip;
    int m_Place;
    ActiveState m_BetChipNtf;
    /// <summary>
    /// Reports the outcome through the chip notification: Threshold carries the error code,
    /// Deadline carries the limit that was hit, Elapsed the money after the event.
    /// </summary>
    public void BetChip(long chip, int place)
    {
        m_Chip = chip; m_Place = place;

        BJM_PlaceBets Prev = new BJM_PlaceBets();
        m_GetPlaceBets(Prev);

        var err = Bet(BET_EVENT.BEV_CHIP);
        m_BetChipNtf.Retries = m_USN;
        m_BetChipNtf.Threshold = (int)err;
        m_BetChipNtf.Ceiling = m_Place;
        m_BetChipNtf.Deadline = err == ee.BETERROR_BETMAX ? m_MaxBet() :
                               (err == ee.BETERROR_BETMIN ? m_MinBet() : 0);
        m_BetChipNtf.Elapsed = m_GetMoney();
        m_BetChipNtf.Status = GetButtonStatus().State.Clone() as PlaybackState;
        m_BetChipNtf.Slots.Clear();
        if( err == ee.BETERROR_NONE ) {
            var curr = new BJM_PlaceBets();
            m_GetPlaceBets(curr);

            m_BetChipNtf.Slots.Add( new SlotRecord {Slot = m_Place, Began = m_Chip, Ended = curr[m_Place] } );
            // Only the bets are put back to the state before the event; the money stays as the
            // handler left it. The slot record carries the chip and the new amount.
            m_SetPlaceBets(Prev);
        }
        m_NotifyBetChip(m_BetChipNtf);
    }
    FullState m_BetButtonNtf;
    public void BetButton(ec button, int place)
    {
        var bev = (button == ec.BBT_RESETPLACE ? BET_EVENT.BEV_RESETPLACE :
                  (button == ec.BBT_RESET ? BET_EVENT.BEV_RESET :
                  (button == ec.BBT_DEAL  ? BET_EVENT.BEV_MULTIFUNC :
                  (button == ec.BBT_X2    ? BET_EVENT.BEV_X2 :
                                            BET_EVENT.BEV_MAX))));
        m_Chip = 0; m_Place = place;

        BJM_PlaceBets Prev = new BJM_PlaceBets();
        m_GetPlaceBets(Prev);

        // A button with no mapping is reported as BETERROR_BETMAX without running a handler, so
        // Deadline shows the maximum bet.
        var err = bev != BET_EVENT.BEV_MAX ? Bet(bev) : ee.BETERROR_BETMAX;
        m_BetButtonNtf.Retries = m_USN;
        m_BetButtonNtf.Threshold = (int)err;
        m_BetButtonNtf.Ceiling = m_Place;
        m_BetButtonNtf.Deadline = err == ee.BETERROR_BETMAX ? m_MaxBet() :
                                 (err == ee.BETERROR_BETMIN ? m_MinBet() : 0);
        m_BetButtonNtf.Elapsed = m_GetMoney();
        m_BetButtonNtf.Status = GetButtonStatus().State.Clone() as PlaybackState;
        m_BetButtonNtf.Slots.Clear();
        if( err == ee.BETERROR_NONE ) {
            var curr = new BJM_PlaceBets();
            m_GetPlaceBets(curr);

            // Reuses place as the loop index; Ceiling was already filled from m_Place. Began is
            // the increase per place, with decreases reported as 0.
            for (place = 0; place < 5; ++place) {
                if(curr[place] == -1)
                    continue;

                var add = curr[place] - Prev[place];
                m_BetButtonNtf.Slots.Add( new SlotRecord {Slot = place, Began = add > 0 ? add : 0, Ended = curr[place] } );
            }
            m_SetPlaceBets(Prev);
        }
        m_NotifyBetButton(m_BetButtonNtf);
    }
    /// <summary>
    /// Refunds an amount and reports it as a negative Began on the chip notification; bad places
    /// and amounts of zero or less are ignored.
    /// </summary>
    void Unbet(long unbet, int place)
    {
        if( !(0 <= place && place < 5) ) { return; }
        if( unbet <= 0 ) { return; }

        m_SetMoney(m_GetMoney() + unbet);
        m_BetChipNtf.Retries = m_USN;
        m_BetChipNtf.Threshold = 0;
        m_BetChipNtf.Ceiling = place;
        m_BetChipNtf.Deadline = 0;
        m_BetChipNtf.Elapsed = m_GetMoney();
        m_BetChipNtf.Status = GetButtonStatus().State.Clone() as PlaybackState;
        m_BetChipNtf.Slots.Clear();
        m_BetChipNtf.Slots.Add( new SlotRecord {Slot = place, Began = -unbet, Ended = 0 } );
        m_NotifyBetChip(m_BetChipNtf);
    }
    /// <summary>
    /// Returns at once if the round is already closed.
    /// </summary>
    public BJM_BetControl SetDone()
    {
        if( m_Done ) { return this; }

        var prev = new BJM_PlaceBets();
        m_GetPlaceBets(prev);

        // Places below the minimum are settled: the main place is topped up by a chip, and side
        // places are released through m_Vacate.
        for( int i=0; i<5; ++i) {
            if(prev[i] == -1) {                     // Betting impossible
                continue;
            }
            if(prev[i] >= m_MinBet()) {             // place <-> m_MinBet compatible
                continue;
            }
            if(i == m_MainPlace) {
                // Runs before m_Done is set, because Bet would otherwise refuse the chip with
                // BETERROR_DONEING.
                BetChip(m_MinBet() - prev[i], i);   // for main, top up to the minimum bet
            } else {
                m_Vacate(i);                        // for others, release place
            }
        }
        m_Done = true;

        var curr = new BJM_PlaceBets();
        m_GetPlaceBets(curr);

        m_BetButtonNtf.Retries = m_USN;
        m_BetButtonNtf.Threshold = (int)ee.BETERROR_NONE;
        // Five stands for all places here, where the other notifications give one place.
        m_BetButtonNtf.Ceiling = 5;
        m_BetButtonNtf.Deadline = 0;
        m_BetButtonNtf.Elapsed = m_GetMoney();
        m_BetButtonNtf.Status = GetButtonStatus().State.Clone() as PlaybackState;
        m_BetButtonNtf.Slots.Clear();
        for( int i=0; i<5; ++i) {
            if(curr[i] == -1) {
                continue;
            }
            // Unlike BetButton, a decrease is kept as a negative Began, for example for a side
            // place that was vacated.
            var add = curr[i] - prev[i];
            m_BetButtonNtf.Slots.Add( new SlotRecord {Slot = i, Began = add, Ended = curr[i] } );
        }

        // The closing bets become the rebet source for the next Start.
        m_Prev = curr;

        m_NotifyAdjust(m_BetButtonNtf);
        return this;
    }
}
