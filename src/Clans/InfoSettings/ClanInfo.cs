/*
 * Settings for one clan level: the level number, nextLvl, the member cap and a list of ints in
 * towerSlots. ClansGeneralInfo keeps these in clanLevels.
 */
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Clans.InfoSettings
{
    [System.Serializable]
    public class ClanInfo : Serializable<ClanInfo>
    {
        public int level { get; set; }
        public int nextLvl { get; set; }
        public int maxMembers { get; set; }
        public List<int> towerSlots { get; set; }
    }
}
