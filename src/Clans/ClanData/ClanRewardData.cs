/*
 * Records a clan's chest reward and level, and the user ids that may still claim it; claiming
 * removes a user from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TypeDefs.Consumables;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [Serializable]
    public class ClanRewardData : Serializable<ClanRewardData>
    {
        public ChestInfo.ChestType chestReward;
        public int currentLevel;
        public List<long> whoClaimedReward;

        public ClanRewardData() { }

        /// <summary>
        /// Keeps the caller's list, so later claims also shrink that list.
        /// </summary>
        public ClanRewardData(ChestInfo.ChestType type, int lvl, List<long> whoCanClaim)
        {
            chestReward = type;
            currentLevel = lvl;
            whoClaimedReward = whoCanClaim;
        }

        /// <summary>
        /// Returns true only while the user's id is in the list; a null list gives false.
        /// </summary>
        public bool CanClaimReward(long userID)
        {
            if(whoClaimedReward == null)
            {
                return false;
            }
            if (whoClaimedReward.Contains(userID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes only the first occurrence of the id.
        /// </summary>
        public void Claim(long userID)
        {
            if(whoClaimedReward != null)
            {
                whoClaimedReward.Remove(userID);
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("ClanRewardData: ");
            // Type and level are joined with no separator. For example, level 3 with ids 5 and 7
            // gives the type name followed by "35 & 7 & ".
            sb.Append(chestReward.ToString()); sb.Append(currentLevel);
            if (whoClaimedReward != null && whoClaimedReward.Count > 0)
            {
                for (int i = 0; i < whoClaimedReward.Count; i++)
                {
                    sb.Append(whoClaimedReward[i]); sb.Append(" & ");
                }
            }
            return sb.ToString();        
        }
    }
}
