/*
 * A compact clan summary filled from full clan data or from explicit values, and a list type that
 * holds such summaries.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Clans.InfoSettings;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [Serializable]
    public class ShortClanInfo : Serializable<ShortClanInfo>
    {
        public long uid;
        public string name;
        public StringPair icon;
        public int level;
        public int progress;

        public ClansGeneralInfo.ClanType type;
        public int members;
        public Resource clanXP;

        public ShortClanInfo() { }

        /// <summary>
        /// Tolerates null data and null parts. Any missing part leaves its fields at their
        /// defaults.
        /// </summary>
        public ShortClanInfo(ClanData data)
        {
            if (data != null)
            {
                if (data.baseData != null)
                {
                    uid = data.baseData.uid;
                    name = data.baseData.name;
                    icon = data.baseData.icon;
                    level = data.baseData.level;
                    type = data.baseData.type;
                    clanXP = data.baseData.clanXP;
                }

                if (data.eventProgress != null && data.eventProgress.progress != null)
                {
                    // Progress is the count of the clan's current event progress.
                    progress = data.eventProgress.progress.count;
                }
                if (data.members != null)
                {
                    // Counts members across all roles.
                    members = data.members.MemberAmount;
                }
            }
        }

        /// <summary>
        /// type, members and clanXP keep their default values.
        /// </summary>
        public ShortClanInfo(long uid, string name, StringPair icon, int level, int progress)
        {
            this.uid = uid;
            this.name = name;
            this.icon = icon;
            this.level = level;
            this.progress = progress;
        }
    }

    [Serializable]
    public class ShortClanInfoCollection : Serializable<ShortClanInfoCollection>
    {
        public List<ShortClanInfo> collection;

        public ShortClanInfoCollection()
        {
            collection = new List<ShortClanInfo>();
        }
    }
}
