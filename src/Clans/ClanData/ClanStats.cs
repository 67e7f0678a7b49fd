/*
 * Stores a clan's last chest result and level, and its last war score with the enemy clan. Both
 * can be printed as text.
 */
using System;
using System.Text;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [Serializable]
    public class ClanStats : Serializable<ClanStats>
    {
        public int lastChest;
        public int lastChestLevel;
        public int lastWar;
        public ShortClanInfo lastWarEnemyClan;

        public void UpdateLastChestResult(int lastChest, int lastChestLevel)
        {
            this.lastChest = lastChest;
            this.lastChestLevel = lastChestLevel;
        }

        public void UpdateLastWarResult(int lastWar, ShortClanInfo lastWarEnemyClan)
        {
            this.lastWar = lastWar;
            this.lastWarEnemyClan = lastWarEnemyClan;
        }

        /// <summary>
        /// The CHEST line is always written. The WAR and ENEMY lines appear only once an enemy clan
        /// is set, and then icon must be non-null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("CHEST: {0}/{1}", lastChest, lastChestLevel);
            if(lastWarEnemyClan != null)
            {
                sb.AppendLine();
                sb.AppendFormat("WAR: {0} - {1}", lastWar, lastWarEnemyClan.progress);
                sb.AppendLine();
                sb.AppendFormat("ENEMY: {0} | {1} | {2}-{3} | {4}", lastWarEnemyClan.uid, lastWarEnemyClan.name, lastWarEnemyClan.icon.first, lastWarEnemyClan.icon.second, lastWarEnemyClan.level);
            }
            return sb.ToString();
        }
    }
}
