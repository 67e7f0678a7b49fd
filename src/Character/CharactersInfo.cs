/*
 * Static character definitions keyed by uid. Each holds a league requirement, costs, skins,
 * special move types, talents, and per-level modifiers and upgrade costs.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Character
{
    [Serializable]
    public class CharactersInfo : Serializable<CharactersInfo>
    {
        public Dictionary<string, CharInfo> characters;

        public CharactersInfo() { }

        public CharInfo GetCharInfoByUID(string uid)
        {
            if (characters.ContainsKey(uid))
            {
                return characters[uid];
            }
            else return null;
        }
    }

    [Serializable]
    public class CharInfo : Serializable<CharInfo>
    {
        public string uid;
        public int reqLeague;
        public Resource cost;

        public List<string> availableSkins;
        public Resource skinCost;

        public List<SMInfo.SMType> sms;

        public List<EVals> talent;

        public List<CharLevelInfo> levels;

        public CharInfo() { }

        /// <summary>
        /// A character with no cost, or with a zero or negative cost count, is not buyable.
        /// </summary>
        public bool AvailableToBuy()
        {
            return cost != null && cost.count > 0;
        }

        /// <summary>
        /// Levels are 1-based. With three entries, level 3 reads index 2 and level 4 returns a new
        /// Modifiers, which holds only a zero DMG entry. A found level's Modifiers is returned as
        /// stored, not copied.
        /// </summary>
        public Modifiers GetMFSForLevel(int level)
        {
            if (levels.Count < level) return new Modifiers();
            --level;
            return levels[level].mfs;
        }
    }

    [Serializable]
    public class CharLevelInfo : Serializable<CharLevelInfo>
    {
        public int level;
        public Modifiers mfs;
        public List<Resource> upgradeCost;

        public CharLevelInfo() { }
    }
}
