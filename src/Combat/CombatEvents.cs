/*
 * Declares the delegate signatures for combat notifications. CombatCharacter uses the add-effect,
 * effect-affect, specials, death, mana and remove-effect ones, and raises removed specials through
 * OnAddSpecials too. The rest cover combat start and end, turns, opponent selection, disconnects
 * and HP changes.
 */
namespace TypeDefs.Combat
{
    public class CombatEvents
    {
        public delegate void OnAddEffect(CombatCharacter cc, Effect effect);
        public delegate void OnAddSpecials(CombatCharacter cc, Character.SMBase special);
        public delegate void OnCCDead(CombatCharacter cc);
        public delegate void OnCCHPChange(CombatCharacter cc, int damage);
        public delegate void OnCombatEnd(int winTeamID);
        public delegate void OnCombatStart(CombatStateInfo combatState);
        public delegate void OnDisconnect(CombatStateInfo combatState);
        public delegate void OnEffectAffect(Effects.EffectAffect effectAffect);
        /// <summary>
        /// amount is signed: gains are positive, and payments and reductions are negative.
        /// </summary>
        public delegate void OnManaChange(CombatCharacter cc, int amount);
        public delegate void OnNextTurn();
        public delegate void OnRemoveEffect(CombatCharacter cc, Effect effect);
        public delegate void OnSelectOpponent(Logic.SelectOpponentInfo info);
        public delegate void OnTurnResult(TurnResult turnResult, System.Guid peerID);
        public delegate void OnUseSM(Character.Specials.UseMove useMove, System.Guid peerID);
    }
}
