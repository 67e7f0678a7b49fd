/*
 * Holds serializable combat tuning values and a list of per-league reward settings, with lookups
 * by league id.
 */
using System;
using System.Collections.Generic;
using TypeDefs.General;
using TypeDefs.Utils;


namespace TypeDefs.Combat
{
    [Serializable]
    public class CombatSettingsInfo : Serializable<CombatSettingsInfo>
    {
        public int consumMaxUseInCombat { get; set; }
        public int turnReward { get; set; }
        public int maxMana { get; set; }
        public int turnTimeOutSec { get; set; }
        public float timeoutWarning { get; set; }

        public float streakCoef { get; set; }
        public int maxStreak { get; set; }

        public int goldWinsLimit { get; set; }

        public float groupBattleRewardBonusCoef { get; set; }
        public int groupPartySize { get; set; }

        public float k_1 { get; set; }
        public float k_2 { get; set; }

        public int doomsdayTurns { get; set; }

        public List<CombatSettingsOfLeague> entries { get; set; }

        /// <summary>
        /// Returns the first entry with that exact league id, or null.
        /// </summary>
        public CombatSettingsOfLeague GetSettingsByLeague(int leagueUID)
        {
            foreach(CombatSettingsOfLeague item in entries)
            {
                if (item.leagueUID == leagueUID)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// An exact match returns at once. Otherwise the result starts as the first entry and is
        /// replaced by each later entry with a lower id. Example: ids 1, 3, 5 and a request for 4
        /// give 3, and a request for 0 gives 1. The result is the closest lower league only when
        /// the entries are sorted ascending. An empty list gives null.
        /// </summary>
        public CombatSettingsOfLeague GetNearestLeagueSettings(int leagueUID)
        {
            CombatSettingsOfLeague res = null;
            foreach (CombatSettingsOfLeague item in entries)
            {
                if (item.leagueUID == leagueUID)
                {
                    return item;
                }

                if (res == null || (item.leagueUID < leagueUID))
                {
                    res = item;
                }
            }

            return res;
        }
    }

    [Serializable]
    public class CombatSettingsOfLeague : Serializable<CombatSettingsInfo>
    {
        public int leagueUID { get; set; }
        public Reward win  { get; set; }
        public Reward draw { get; set; }
       public Reward lose { get; set; }
    }
}
