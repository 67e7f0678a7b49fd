/*
 * Gathers everything about one clan in one object: profile, level settings, members, current event
 * and its progress, rewards, request IDs, tower, traps and stats. ClanDataCollection wraps a list
 * of such clans so the whole set can be serialized as one value.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Clans.InfoSettings;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [System.Serializable]
    public class ClanData : Serializable<ClanData>
    {
        public ClanBaseData baseData;
        public ClanInfo clanInfo;        
        public ClanMembers members;
        public ClanEventData currentEvent;
        public ClanEventProgress eventProgress;
        public ClanRewardData rewardData;
        public List<long> requests;

        public ClanTowerData tower;

        public TrapCollection trapCollection;

        public ClanStats stats;

        /// <summary>
        /// Most members start as empty objects, so callers can read them without null checks. The
        /// exceptions are tower, which is set to null, and currentEvent, which is never assigned.
        /// clanInfo is whatever the caller passes in, possibly null. members is built from a null
        /// argument.
        /// </summary>
        public ClanData(ClanInfo info)
        {
            baseData = new ClanBaseData();
            members = new ClanMembers(null);
            rewardData = new ClanRewardData();
            eventProgress = new ClanEventProgress();
            requests = new List<long>();

            this.clanInfo = info;

            tower = null;

            trapCollection = new TrapCollection();

            stats = new ClanStats();
        }

        /// <summary>
        /// Returns false instead of throwing when members is null. Otherwise ClanMembers.UserInClan
        /// gives the answer.
        /// </summary>
        public bool IsUserInClan(long userID)
        {
            if(members != null)
            {
                return members.UserInClan(userID);
            }

            return false;
        }
    }

    [Serializable]
    public class ClanDataCollection : Serializable<ClanDataCollection>
    {
        public List<ClanData> collection;

        /// <summary>
        /// The list starts empty rather than null, so Add works at once.
        /// </summary>
        public ClanDataCollection()
        {
            collection = new List<ClanData>();
        }
    }
}
