/*
 * Holds one battle's state as plain get/set properties over private fields. Clone uses the copy
 * constructor to build the new instance. Scalar fields are copied by value and moves gets a fresh
 * list of the same ints, so later edits to either instance's moves do not reach the other. effects
 * is replaced by whatever Grid.Clone returns. Because the class implements IBinaryPacket, an
 * instance can be passed as the payload of the NetMessage subclasses' constructors.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: BattleState
    public class BattleState: System.ICloneable, IBinaryPacket
    {
        public BattleState()
        {}

        /// <summary>
        /// Requires other, other.moves and other.effects to be non-null. The List copy constructor
        /// throws ArgumentNullException on a null source, and effects is dereferenced to clone it.
        /// A null stored earlier through a setter only fails here.
        /// </summary>
        public BattleState(BattleState other)
        {
            round = other.round;
            attackers = other.attackers;
            defenders = other.defenders;
            moves = new System.Collections.Generic.List<int>(other.moves);
            damage = other.damage;
            healing = other.healing;
            elapsedTime = other.elapsedTime;
            turnLimit = other.turnLimit;
            initiative = other.initiative;
            started = other.started;
            ended = other.ended;
            // The cast assumes Grid.Clone returns a Grid; any other result throws
            // InvalidCastException at this line and no copy is produced.
            effects = (Grid)other.effects.Clone();
        }

        private System.Collections.Generic.List<int> moves = new System.Collections.Generic.List<int>();

        private Grid effects = new Grid();

        private int round;

        private int attackers;

        private int defenders;

        private int damage;

        private int healing;

        private long elapsedTime;

        private long turnLimit;

        private int initiative;

        private long started;

        private long ended;

        public int Round
        {
            get
            {
                return round;
            }

            set
            {
                round = value;
            }
        }

        public int Attackers
        {
            get
            {
                return attackers;
            }

            set
            {
                attackers = value;
            }
        }

        public int Defenders
        {
            get
            {
                return defenders;
            }

            set
            {
                defenders = value;
            }
        }

        /// <summary>
        /// The getter returns the live list, not a copy, so callers change this instance's moves
        /// directly. The setter stores the given reference as is.
        /// </summary>
        public System.Collections.Generic.List<int> Moves
        {
            get
            {
                return moves;
            }

            set
            {
                moves = value;
            }
        }

        public int Damage
        {
            get
            {
                return damage;
            }

            set
            {
                damage = value;
            }
        }

        public int Healing
        {
            get
            {
                return healing;
            }

            set
            {
                healing = value;
            }
        }

        public long ElapsedTime
        {
            get
            {
                return elapsedTime;
            }

            set
            {
                elapsedTime = value;
            }
        }

        public long TurnLimit
        {
            get
            {
                return turnLimit;
            }

            set
            {
                turnLimit = value;
            }
        }

        public int Initiative
        {
            get
            {
                return initiative;
            }

            set
            {
                initiative = value;
            }
        }

        public long Started
        {
            get
            {
                return started;
            }

            set
            {
                started = value;
            }
        }

        public long Ended
        {
            get
            {
                return ended;
            }

            set
            {
                ended = value;
            }
        }

        public Grid Effects
        {
            get
            {
                return effects;
            }

            set
            {
                effects = value;
            }
        }

        /// <summary>
        /// Virtual, so a derived type's override decides what a copy contains. Callers receive
        /// object and must cast it back to BattleState.
        /// </summary>
        public virtual object Clone()
        {
            BattleState copy = new BattleState(this);
            return copy;
        }
    }
    #endregion
}
