/*
 * Gathers a large set of int and long values and six lists into one cloneable payload, with plain
 * get/set properties and no validation. Clone delegates to the copy constructor, which copies
 * scalars by value and gives each list field a new List holding the same elements. For perks and
 * unlocks that yields an independent copy, since their elements are ints. For cooldowns,
 * sequences, markers and notes only the outer lists are new; the TimedValue, TagListGroup,
 * LevelList and NamedEntry objects inside are shared with the source.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: ExtendedState
    public class ExtendedState: System.ICloneable, IBinaryPacket
    {
        public ExtendedState()
        {}

        /// <summary>
        /// Every list property of other must be non-null, because the List copy constructor throws
        /// ArgumentNullException on a null source; a null stored on the source through a setter
        /// makes Clone fail here.
        /// </summary>
        public ExtendedState(ExtendedState other)
        {
            stamina = other.stamina;
            experience = other.experience;
            vitality = other.vitality;
            wisdom = other.wisdom;
            luck = other.luck;
            perks = new System.Collections.Generic.List<int>(other.perks);
            // This is a shallow element copy: setting cooldowns[0].Amount on the clone also
            // changes it on the original, while adding or removing entries does not. TimedValue
            // has its own Clone, which this constructor does not call.
            cooldowns = new System.Collections.Generic.List<TimedValue>(other.cooldowns);
            // Each TagListGroup is itself a list of TagList, so both nested levels stay shared;
            // appending a TagList to copy.Sequences[0] is visible through the original.
            sequences = new System.Collections.Generic.List<TagListGroup>(other.sequences);
            // LevelList elements are shared the same way, so adding an int to copy.Markers[0] also
            // shows up in the source's Markers[0].
            markers = new System.Collections.Generic.List<LevelList>(other.markers);
            sockets = other.sockets;
            unlocks = new System.Collections.Generic.List<int>(other.unlocks);
            ammo = other.ammo;
            charges = other.charges;
            recovered = other.recovered;
            shield = other.shield;
            armor = other.armor;
            expires = other.expires;
            rerolls = other.rerolls;
            streak = other.streak;
            // NamedEntry objects are shared too, so setting Title on copy.Notes[0] changes the
            // original's entry as well.
            notes = new System.Collections.Generic.List<NamedEntry>(other.notes);
        }

        /// <summary>
        /// All six lists start empty rather than null, and scalars default to zero, so a freshly
        /// constructed instance can be cloned without any setup.
        /// </summary>
        private System.Collections.Generic.List<int> perks = new System.Collections.Generic.List<int>();

        private System.Collections.Generic.List<TimedValue> cooldowns = new System.Collections.Generic.List<TimedValue>();

        private System.Collections.Generic.List<TagListGroup> sequences = new System.Collections.Generic.List<TagListGroup>();

        private System.Collections.Generic.List<LevelList> markers = new System.Collections.Generic.List<LevelList>();

        private System.Collections.Generic.List<int> unlocks = new System.Collections.Generic.List<int>();

        private System.Collections.Generic.List<NamedEntry> notes = new System.Collections.Generic.List<NamedEntry>();

        private int stamina;

        private long experience;

        private int vitality;

        private int wisdom;

        private int luck;

        private int sockets;

        private int ammo;

        private int charges;

        private long recovered;

        private int shield;

        private int armor;

        private long expires;

        private int rerolls;

        private int streak;

        public int Stamina
        {
            get
            {
                return stamina;
            }

            set
            {
                stamina = value;
            }
        }

        public long Experience
        {
            get
            {
                return experience;
            }

            set
            {
                experience = value;
            }
        }

        public int Vitality
        {
            get
            {
                return vitality;
            }

            set
            {
                vitality = value;
            }
        }

        public int Wisdom
        {
            get
            {
                return wisdom;
            }

            set
            {
                wisdom = value;
            }
        }

        public int Luck
        {
            get
            {
                return luck;
            }

            set
            {
                luck = value;
            }
        }

        /// <summary>
        /// The list getters return the live lists, so mutating Perks, Cooldowns, Sequences,
        /// Markers, Unlocks or Notes changes this instance directly. The setters keep the given
        /// reference, so assigning one list to two instances makes them share it.
        /// </summary>
        public System.Collections.Generic.List<int> Perks
        {
            get
            {
                return perks;
            }

            set
            {
                perks = value;
            }
        }

        public System.Collections.Generic.List<TimedValue> Cooldowns
        {
            get
            {
                return cooldowns;
            }

            set
            {
                cooldowns = value;
            }
        }

        public System.Collections.Generic.List<TagListGroup> Sequences
        {
            get
            {
                return sequences;
            }

            set
            {
                sequences = value;
            }
        }

        public System.Collections.Generic.List<LevelList> Markers
        {
            get
            {
                return markers;
            }

            set
            {
                markers = value;
            }
        }

        public int Sockets
        {
            get
            {
                return sockets;
            }

            set
            {
                sockets = value;
            }
        }

        public System.Collections.Generic.List<int> Unlocks
        {
            get
            {
                return unlocks;
            }

            set
            {
                unlocks = value;
            }
        }

        public int Ammo
        {
            get
            {
                return ammo;
            }

            set
            {
                ammo = value;
            }
        }

        public int Charges
        {
            get
            {
                return charges;
            }

            set
            {
                charges = value;
            }
        }

        public long Recovered
        {
            get
            {
                return recovered;
            }

            set
            {
                recovered = value;
            }
        }

        public int Shield
        {
            get
            {
                return shield;
            }

            set
            {
                shield = value;
            }
        }

        public int Armor
        {
            get
            {
                return armor;
            }

            set
            {
                armor = value;
            }
        }

        public long Expires
        {
            get
            {
                return expires;
            }

            set
            {
                expires = value;
            }
        }

        public int Rerolls
        {
            get
            {
                return rerolls;
            }

            set
            {
                rerolls = value;
            }
        }

        public int Streak
        {
            get
            {
                return streak;
            }

            set
            {
                streak = value;
            }
        }

        public System.Collections.Generic.List<NamedEntry> Notes
        {
            get
            {
                return notes;
            }

            set
            {
                notes = value;
            }
        }

        /// <summary>
        /// Returns object, so the result must be cast to ExtendedState. It is virtual, so a derived
        /// type's override decides what a copy contains.
        /// </summary>
        public virtual object Clone()
        {
            ExtendedState copy = new ExtendedState(this);
            return copy;
        }
    }
    #endregion
}
