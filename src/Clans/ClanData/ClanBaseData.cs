/*
 * Holds a clan's core profile: ID, name, description, join type, required rating, icon, level and
 * clan XP. It also has two online timestamps marked NonSerialized. Edit copies only four of these
 * settings from another instance.
 */
using System;
using TypeDefs.Character;
using TypeDefs.Clans;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [System.Serializable]
    public class ClanBaseData : Serializable<ClanBaseData>
    {
        public long uid;
        public string name;
        public string description;
        public InfoSettings.ClansGeneralInfo.ClanType type;
        public int reqRating;
        public StringPair icon;
        public int level;
        public Resource clanXP;

        [System.NonSerialized]
        public DateTime userLastOnline;

        [System.NonSerialized]
        public DateTime lastOnline;

        /// <summary>
        /// Only description, type, reqRating and icon are taken from data. uid, name, level, clanXP
        /// and both timestamps keep their current values. data must not be null.
        /// </summary>
        public void Edit(ClanBaseData data)
        {
            this.description = data.description;
            this.type = data.type;
            this.reqRating = data.reqRating;
            this.icon = data.icon;
        }
    }
}
