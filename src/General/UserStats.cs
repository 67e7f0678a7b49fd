/*
 * Counts a player's battle outcomes by combat subtype and keeps a daily win counter that restarts
 * on a new UTC day. Update routes a combat result to the right counters, with tutorial fights
 * counted as PvP.
 */
using System;
using System.Xml.Serialization;

using TypeDefs;
using TypeDefs.Combat;
using TypeDefs.Combat.Logic;
namespace TypeDefs.General {

    [Serializable]
    public class UserStats : Utils.Serializable<UserStats> {

        public int wins { get; set; }
        public int defeats { get; set; }
        public int draws { get; set; }
        public int winStreak { get; set; }
        public int challengeWins { get; set; }
        public int storyWins { get; set; }
        public int chestTries { get; set; }
        public int todayWins { get; set; }
        public int missionsChestCounter { get; set; }
        public int chestSpeedUpCounter { get; set; }
        public int openedChests { get; set; }
        /// <summary>
        /// Not serialized, so after loading it holds DateTime's default. The next UpdateTodayWins
        /// call therefore resets todayWins.
        /// </summary>
        [NonSerialized]
        public DateTime lastStatsUpdate;
        public UserStats() {

            wins = 0;
            defeats = 0;
            draws = 0;
            winStreak = 0;
            challengeWins = 0;
            storyWins = 0;
            // chestTries starts at -1 rather than 0.
            chestTries = -1;
            chestSpeedUpCounter = 0;
            openedChests = 0;
        }

        public void UpdateTodayWins(CombatResult.Result result) {
            DateTime now = DateTime.UtcNow;
            // The reset compares against midnight UTC of today. For example, a last update at
            // 23:50 yesterday clears todayWins before a win at 00:10.
            if (lastStatsUpdate < now.Date)
                todayWins = 0;
            lastStatsUpdate = now;

            if (result == CombatResult.Result.WIN)
                todayWins++;
        }

        /// <summary>
        /// STORY and CHALLENGE fights add only wins. Other subtypes change nothing here.
        /// </summary>
        public void Update(CombatResult.Result result, ArenaProperties props) {
            switch (props.combatSubType) {
                case ArenaProperties.CombatSubType.TUTORIAL:
                case ArenaProperties.CombatSubType.PVP:
                    UpdatePVP(result);
                    break;
                case ArenaProperties.CombatSubType.STORY:
                    if (result == CombatResult.Result.WIN) storyWins++;
                    break;
                case ArenaProperties.CombatSubType.CHALLENGE:
                    if (result == CombatResult.Result.WIN) challengeWins++;
                    break;
            }
        }

        /// <summary>
        /// With 10 wins, 3 easy and 2 tutorial battles, this gives 5. A negative result is clamped
        /// to 0.
        /// </summary>
        public int GetWinsWithoutEasyAndTutor(int easyBattleAmount, int tutorAmount) {
            int win = wins - easyBattleAmount - tutorAmount;
            return (win >= 0 ? win : 0);
        }

        /// <summary>
        /// Any draw or loss resets the win streak to 0.
        /// </summary>
        private void UpdatePVP(CombatResult.Result result) {
            switch (result) {
                case CombatResult.Result.WIN:
                    wins++;
                    winStreak++;
                    break;
                case CombatResult.Result.DRAW:
                    draws++;
                    winStreak = 0;
                    break;
                case CombatResult.Result.LOSE:
                    defeats++;
                    winStreak = 0;
                    break;
            }
        }

    }

}
