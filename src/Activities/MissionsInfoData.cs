/*
 * Configuration data for missions: how many daily missions to give, which chest type is the daily
 * reward, the pool of possible missions with their difficulty, reward and league coefficients, and
 * a list of first missions with a uid, a progress value and a reward.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Consumables;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Activities
{
    [Serializable]
    public class FirstMissionInfo : Serializable<FirstMissionInfo>
    {
        public string uid { get; set; }
        public int progress { get; set; }
        public List<Resource> reward { get; set; }
    }

    [Serializable]
    public class MissionInfo : Serializable<MissionInfo>
    {
        /// <summary>
        /// The values run 0, 1, 2, the same order as the three multipliers noted for diffCoef and
        /// rewardCoef.
        /// </summary>
        public enum Dificulty
        {
            EASY = 0,
            MEDIUM,
            HARD
        }

        public Task task { get; set; }
        public List<float> diffCoef { get; set; }         // [EASY_mult, MED_mult, HARD_mult]
        public List<float> rewardCoef { get; set; }       // [EASY_mult, MED_mult, HARD_mult]
        public List<float> leagueTaskCoef { get; set; }   // [i] -> [task_multiple_step, task_multiple_offset]
        public List<float> leagueRewardCoef { get; set; } // [i] -> [random_start, random_end]
    }

    [Serializable]
    public class MissionsInfoData : Serializable<MissionsInfoData>
    {
        public int dailyMissionsAmount { get; set; }
        public ChestInfo.ChestType dailyReward { get; set; }

        public List<MissionInfo> possibleMissions { get; set; }
        public List<FirstMissionInfo> firstMissions { get; set; }
    }
}
