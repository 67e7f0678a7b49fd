/*
 * Accumulates one combat character's statistics during a fight. Each handler compares the event's
 * actor with cc.ID and updates counters only on a match. That means one instance per character is
 * needed, and each event can be fed to all of them.
 */
using TypeDefs.Character;
using TypeDefs.Character.Specials;

namespace TypeDefs.Combat
{
    public class CharacterCombatStats
    {
        public CombatCharacter cc;
        public int dmgAmount;
        public int hurtAmount;
        public int critCount;
        public int dodgeCount;
        public int critDamage;

        public int consUseCount;
        public int smUseCount;
        public int attackCount;


        public CharacterCombatStats(CombatCharacter combatChar)
        {
            cc = combatChar;
            dmgAmount = hurtAmount = critCount = dodgeCount = critDamage = consUseCount = smUseCount = attackCount = 0;
        }

        /// <summary>
        /// When this character is the offender, damage to the defender counts as dealt and damage
        /// to the offender counts as taken. When it is the aim, the two swap, so 7 damage to the
        /// offender adds 7 to this character's dmgAmount. Crits and attackCount grow only on its
        /// own attacks, and dodges only when it is targeted.
        /// </summary>
        public void OnTurnResult(TurnResult result)
        {
            if (result.offense.playerID == cc.ID)
            {
                if (result.data.finalResult == PlayerTurnResult.ResultType.CRIT_HIT)
                {
                    critDamage += result.data.defenderResult.damage;
                    critCount++;
                }

                dmgAmount += result.data.defenderResult.damage;
                hurtAmount += result.data.offenderResult.damage;

                attackCount++;
            }
            else if (result.offense.aimID == cc.ID)
            {
                if (result.data.finalResult == PlayerTurnResult.ResultType.DODGE)
                {
                    dodgeCount++;
                }

                hurtAmount += result.data.defenderResult.damage;
                dmgAmount += result.data.offenderResult.damage;
            }
        }


        /// <summary>
        /// Neither this method nor OnUseConsum checks what kind of move it gets, so the caller
        /// picks which counter a UseMove feeds.
        /// </summary>
        public void OnUseSM(UseMove useMove)
        {
            if (useMove.owner == cc.ID)
            {
                smUseCount++;
            }
        }

        public void OnUseConsum(UseMove useMove)
        {
            if (useMove.owner == cc.ID)
            {
                consUseCount++;
            }
        }

        public void OnEffectAffect(Effects.EffectAffect effectAffect)
        {
            // A delta of zero or more from this owner changes nothing.
            if (effectAffect.owner == cc.ID)
            {
                // Only negative deltas are counted, as damage dealt. For example, a delta of -5
                // takes dmgAmount from 20 to 25.
                if (effectAffect.deltaHP < 0)
                {
                    dmgAmount -= effectAffect.deltaHP;
                }
            }
        }

        // for debug
        public override string ToString()
        {
            return string.Format("CharacterCombatStats: Combat char ID: {0} \n dmg: {1} \n critDmg: {2} \n hurt: {3} \n dodgeCount: {4} \n critCount: {5} \n consCOunt: {6} \n smCount {7} \n attacks {8}",cc.ID, dmgAmount, critDamage, hurtAmount, dodgeCount, critCount, consUseCount, smUseCount, attackCount);
        }
    }
}
