/*
 * Supplies the G0002 bonus game, its group and item, and the game logic by subclassing the shared
 * slot machine base types. Only ResetNow does work, passing straight to the base reset; the
 * remaining overrides leave state untouched.
 */
using System.Collections;
using System.Collections.Generic;
using SlotMachine;
using App.Models;

namespace SlotMachine.TYPE.G00
{
    public class G0002BonusGame : SlotMachineBonusGame
    {
        public G0002BonusGame()
        {
        }

        protected override void Picking(SlotMachineBonusGameGroupItem item)
        {
        }
    }

    public class G0002BonusGameGroup : SlotMachineBonusGameGroup
    {
        public G0002BonusGameGroup()
        {
        }

        public override void Initialize()
        {
        }

        public override int GetPickableCount()
        {
            // default(int) is 0, so any caller sizing picks from this count sees none available.
            return default(int);
        }

        public override IEnumerator Reveal(bool jackpot)
        {
            // Yields one null and ends, so a caller stepping through the enumerator advances once;
            // the jackpot flag is not read.
            yield return null;
        }

        public override IEnumerator OnResult(int index, int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes)
        {
            // Same single-step sequence as Reveal; none of the index, stage or accumulated values
            // are used.
            yield return null;
        }

        public override void OnRestore(int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes)
        {
        }
    }

    public class G0002BonusGameGroupItem : SlotMachineBonusGameGroupItem
    {
        public G0002BonusGameGroupItem()
        {
        }
    }

    public class G0002Logic : SlotMachineLogic
    {
        public G0002Logic()
        {
        }

        public override void ResetNow()
        {
            base.ResetNow();
        }
    }
}
