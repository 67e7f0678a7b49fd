/*
 * Records one turn: the attacker-target pairing, each side's outcome with damage, the combined
 * final result, and a flag for whether the turn could end the combat.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.Combat
{
    [Serializable]
    public class TurnResult : Serializable<TurnResult>
    {
        public PlayerTurn offense { get; set; }
        public TurnResultData data { get; set; }
        public bool couldBeLastTurn { get; set; }
    }

    [Serializable]
    public class TurnResultData : Serializable<TurnResultData>
    {
        public PlayerTurnResult offenderResult { get; set; }
        public PlayerTurnResult defenderResult { get; set; }
        public PlayerTurnResult.ResultType finalResult { get; set; }
    }


    [Serializable]
    public class PlayerTurnResult : Serializable<PlayerTurnResult>
    {
        /// <summary>
        /// Outcome kinds: no result, normal hit, critical hit, dodge or time-out.
        /// </summary>
        public enum ResultType
        {
            NONE,
            HIT,
            CRIT_HIT,
            DODGE,
            TIME_OUT
        }

        public ResultType resultType { get; set; }
        public int damage { get; set; }
    }

}
