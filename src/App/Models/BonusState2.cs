/*
 * Holds a set of counters, totals and lists in a mutable object. Other code fills it through plain
 * get/set properties and can duplicate it with Clone or the copy constructor. A copy gets a new
 * List for each list field, so adding or removing items on the copy leaves the source's lists
 * alone. Elements of reference type are still shared between the two. Nothing here checks values:
 * every field starts at zero or an empty list and changes only when a setter runs or a copy is
 * made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zalderen;

namespace App.Models
{
    /// <summary>
    /// Every list field starts as an empty list, so a new instance never returns null from a list
    /// getter unless a setter has stored null.
    /// </summary>
    public class BonusState2 : System.ICloneable, IBinaryPacket
    {
        private int m_stage = 0;
        private int m_picks = 0;
        private long m_total = 0;
        private int m_level = 0;
        private int m_remaining = 0;
        private int m_spins = 0;
        private System.Collections.Generic.List<int> m_steps = new System.Collections.Generic.List<int>();
        private System.Collections.Generic.List<ReelWeight> m_wins = new System.Collections.Generic.List<ReelWeight>();
        private System.Collections.Generic.List<ReelStopListGroup> m_hits = new System.Collections.Generic.List<ReelStopListGroup>();
        private System.Collections.Generic.List<ReelStopListGroup> m_misses = new System.Collections.Generic.List<ReelStopListGroup>();
        private System.Collections.Generic.List<ReelStopSequence> m_rewards = new System.Collections.Generic.List<ReelStopSequence>();
        private int m_extra = 0;
        private System.Collections.Generic.List<int> m_indexes = new System.Collections.Generic.List<int>();
        private int m_group = 0;
        private long m_payout = 0;
        private System.Collections.Generic.List<PaytableRow> m_items = new System.Collections.Generic.List<PaytableRow>();
        private int m_tier = 0;
        private int m_cycle = 0;
        private long m_timestamp = 0;
        public BonusState2()
        {
        }

        /// <summary>
        /// Copies scalars by value and rebuilds each list with new List&lt;T&gt;(source list),
        /// which copies the element references in order. A null _source throws
        /// NullReferenceException. A list property that was set to null makes the List constructor
        /// throw ArgumentNullException.
        /// </summary>
        public BonusState2(BonusState2 _source)
        {
            m_stage = _source.m_stage;
            m_picks = _source.m_picks;
            m_total = _source.m_total;
            m_level = _source.m_level;
            m_remaining = _source.m_remaining;
            m_spins = _source.m_spins;
            // Ints are value types, so this copy is fully independent: a source of [3, 5] becomes
            // a new [3, 5], and appending 7 to the copy leaves the source with two items.
            m_steps = new List<int>(_source.m_steps);
            // Only the list container is new here; whether the two objects share each ReelWeight
            // depends on whether that type is a class or a struct.
            m_wins = new List<ReelWeight>(_source.m_wins);
            m_hits = new List<ReelStopListGroup>(_source.m_hits);
            m_misses = new List<ReelStopListGroup>(_source.m_misses);
            m_rewards = new List<ReelStopSequence>(_source.m_rewards);
            m_extra = _source.m_extra;
            m_indexes = new List<int>(_source.m_indexes);
            m_group = _source.m_group;
            m_payout = _source.m_payout;
            m_items = new List<PaytableRow>(_source.m_items);
            m_tier = _source.m_tier;
            m_cycle = _source.m_cycle;
            m_timestamp = _source.m_timestamp;
        }

        public int Stage
        { get { return m_stage; } set { m_stage = value; } }

        public int Picks
        { get { return m_picks; } set { m_picks = value; } }

        public long Total
        { get { return m_total; } set { m_total = value; } }

        public int Level
        { get { return m_level; } set { m_level = value; } }

        public int Remaining
        { get { return m_remaining; } set { m_remaining = value; } }

        public int Spins
        { get { return m_spins; } set { m_spins = value; } }

        /// <summary>
        /// The getter returns the live list, not a copy, and the setter stores the caller's list as
        /// it is, so later changes through either reference show up in this object.
        /// </summary>
        public System.Collections.Generic.List<int> Steps
        { get { return m_steps; } set { m_steps = value; } }

        public System.Collections.Generic.List<ReelWeight> Wins
        { get { return m_wins; } set { m_wins = value; } }

        public System.Collections.Generic.List<ReelStopListGroup> Hits
        { get { return m_hits; } set { m_hits = value; } }

        public System.Collections.Generic.List<ReelStopListGroup> Misses
        { get { return m_misses; } set { m_misses = value; } }

        public System.Collections.Generic.List<ReelStopSequence> Rewards
        { get { return m_rewards; } set { m_rewards = value; } }

        public int Extra
        { get { return m_extra; } set { m_extra = value; } }

        public System.Collections.Generic.List<int> Indexes
        { get { return m_indexes; } set { m_indexes = value; } }

        public int Group
        { get { return m_group; } set { m_group = value; } }

        public long Payout
        { get { return m_payout; } set { m_payout = value; } }

        public System.Collections.Generic.List<PaytableRow> Items
        { get { return m_items; } set { m_items = value; } }

        public int Tier
        { get { return m_tier; } set { m_tier = value; } }

        public int Cycle
        { get { return m_cycle; } set { m_cycle = value; } }

        public long Timestamp
        { get { return m_timestamp; } set { m_timestamp = value; } }

        /// <summary>
        /// Returns a new BonusState2 built by the copy constructor, typed as object as ICloneable
        /// requires, so callers must cast it back.
        /// </summary>
        public virtual object Clone()
        {
            BonusState2 _destination = new BonusState2(this);
            return _destination;
        }
    }

}
