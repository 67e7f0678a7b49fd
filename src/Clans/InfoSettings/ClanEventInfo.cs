/*
 * Configuration for one clan event: its type, a weekly schedule and its rewards.
 * ClanEventData.GetNextOrCurrentEvent reads each startDuration pair as (day of week from 0 for
 * Sunday, length in hours from that day's midnight).
 */
using System.Collections.Generic;
using TypeDefs.Consumables;
using TypeDefs.Utils;

namespace TypeDefs.Clans.InfoSettings
{
    [System.Serializable]
    public class ClanEventInfo
    {
        public ClanData.ClanEventData.EventType type { get; set; }
        public List<IntIntPair> startDuration { get; set; }
        public ClanEventRewardInfo rewardInfo { get; set; }
    }

    

    [System.Serializable]
    public class ClanEventRewardInfo
    {
        public ChestInfo.ChestType chestType { get; set; }

        public TypeDefs.Resources.Resource winReward { get; set; }
        public TypeDefs.Resources.Resource drawReward { get; set; }
        public TypeDefs.Resources.Resource loseReward { get; set; }

        public List<TypeDefs.Resources.Resource> chestLVLs { get; set; }
    }
}
