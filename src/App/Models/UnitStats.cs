/*
 * Holds unit values as get/set properties: int and long scalars, a list of ints named abilities
 * and a Grid of modifiers. Clone goes through the copy constructor, which copies the scalars,
 * rebuilds abilities as an independent list of ints and replaces modifiers with the result of
 * Grid.Clone.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: UnitStats
    public class UnitStats: System.ICloneable, IBinaryPacket
    {
        public UnitStats()
        {}

        /// <summary>
        /// other.abilities and other.modifiers must be non-null: the List copy constructor throws
        /// ArgumentNullException on null, and modifiers is dereferenced to clone it.
        /// </summary>
        public UnitStats(UnitStats other)
        {
            attack = other.attack;
            defense = other.defense;
            speed = other.speed;
            abilities = new System.Collections.Generic.List<int>(other.abilities);
            health = other.health;
            mana = other.mana;
            experience = other.experience;
            cooldown = other.cooldown;
            recovery = other.recovery;
            // The cast requires Grid.Clone to return a Grid; otherwise InvalidCastException is
            // thrown and no copy is produced.
            modifiers = (Grid)other.modifiers.Clone();
        }

        private int attack;

        private int defense;

        private int speed;

        private System.Collections.Generic.List<int> abilities = new System.Collections.Generic.List<int>();

        private int health;

        private int mana;

        private long experience;

        private long cooldown;

        private long recovery;

        private Grid modifiers = new Grid();

        public int Attack
        {
            get
            {
                return attack;
            }

            set
            {
                attack = value;
            }
        }

        public int Defense
        {
            get
            {
                return defense;
            }

            set
            {
                defense = value;
            }
        }

        public int Speed
        {
            get
            {
                return speed;
            }

            set
            {
                speed = value;
            }
        }

        /// <summary>
        /// Returns the live list, so adding to Abilities changes this instance; the setter keeps
        /// the caller's list reference instead of copying it.
        /// </summary>
        public System.Collections.Generic.List<int> Abilities
        {
            get
            {
                return abilities;
            }

            set
            {
                abilities = value;
            }
        }

        public int Health
        {
            get
            {
                return health;
            }

            set
            {
                health = value;
            }
        }

        public int Mana
        {
            get
            {
                return mana;
            }

            set
            {
                mana = value;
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

        public long Cooldown
        {
            get
            {
                return cooldown;
            }

            set
            {
                cooldown = value;
            }
        }

        public long Recovery
        {
            get
            {
                return recovery;
            }

            set
            {
                recovery = value;
            }
        }

        /// <summary>
        /// Same reference behaviour as Abilities: the getter exposes the stored Grid and the setter
        /// replaces it without cloning.
        /// </summary>
        public Grid Modifiers
        {
            get
            {
                return modifiers;
            }

            set
            {
                modifiers = value;
            }
        }

        /// <summary>
        /// Virtual; callers cast the returned object back to UnitStats.
        /// </summary>
        public virtual object Clone()
        {
            UnitStats copy = new UnitStats(this);
            return copy;
        }
    }
    #endregion
}
