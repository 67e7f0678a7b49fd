/*
 * Outcome of a combat: the result, the winning team, the win streak, and a reward plus a bonus
 * reward. The parameterless constructor leaves result at NONE, the numbers at zero and the rewards
 * null.
 */
using TypeDefs.Utils;
using TypeDefs.General;

namespace TypeDefs.Combat.Logic
{
    [System.Serializable]
    public class CombatResult : Serializable<CombatResult>
    {
        public enum Result
        {
            NONE = 0,
            WIN,
            LOSE,
            DRAW
        }

        public Result result;
        public int winTeamID;
        public int winStreak;
        public Reward reward;
        public Reward bonusReward;

        public CombatResult() { }

        /// <summary>
        /// The argument order differs from the field order: winTeam and winStreak come before
        /// result.
        /// </summary>
        public CombatResult(int winTeam, int winStreak, Result result, Reward reward, Reward bonusReward)
        {
            this.winTeamID = winTeam;
            this.winStreak = winStreak;
            this.result = result;
            this.reward = reward;
            this.bonusReward = bonusReward;
        }

        
    }
}
