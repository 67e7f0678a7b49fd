/*
 * Serializable data for a clan tower. ClanTowerData holds a list of TowerLevelData and a list of
 * donated characters. Each level holds its active trap and a list of TowerPointData, and each
 * point refers to a CharacterShortData and adds combat flags. The ToString overrides produce debug
 * text.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.Clans
{
    [Serializable]
    public class CharacterShortData : Serializable<CharacterShortData>
    {
        public string characterUID;
        public string skinID;
        public int level;
        public long ownerID;
        public string charName;

        public CharacterShortData() { }

        /// <summary>
        /// Copies five fields from a full Character. Given null, it leaves every field at its
        /// default (null strings, zero level and owner) instead of throwing.
        /// </summary>
        public CharacterShortData(Character.Character character)
        {
            if(character != null)
            {
                characterUID = character.UID;
                skinID = character.ActiveSkinID;
                level = character.Level;
                ownerID = character.ownerID;
                charName = character.Name;
            }
        }

        /// <summary>
        /// For Debug!
        /// </summary>
        public override string ToString()
        {
            // charName is not part of this text.
            return string.Format("Character shor info: {0} {1} {2} {3}", characterUID, skinID, level, ownerID);
        }

    }

    [Serializable]
    public class TowerPointData : Serializable<TowerPointData>
    {
        public CharacterShortData characterShort;

        public bool inCombat;
        public bool fall;

        /// <summary>
        /// Marked NonSerialized, unlike inCombat and fall. ToString still prints it.
        /// </summary>
        [NonSerialized]
        public int tries;

        public override string ToString()
        {
            // A point with no character prints as [EMPTY]. Otherwise the text shows the UID, level
            // and owner, but not the skin or name.
            if(characterShort == null)
            {
                return "Tower point [EMPTY]";
            }
            else
            {
                return string.Format("Tower point: [{0}, {1}, {2}], inCOmbat: {3} fall {4} tries{5}",
                                                                                                characterShort.characterUID,
                                                                                                characterShort.level,
                                                                                                characterShort.ownerID,
                                                                                                inCombat,
                                                                                                fall,
                                                                                                tries);

            }
        }
    }

    [Serializable]
    public class TowerLevelData : Serializable<TowerLevelData>
    {
        /// <summary>
        /// ClansGeneralInfo.GetAvailableTraps builds pairs of this same type from a trap uid and a
        /// level.
        /// </summary>
        public Utils.StringINTPair activeTrap;
        public List<TowerPointData> levelPoints;
    }

    [Serializable]
    public class ClanTowerData : Serializable<ClanTowerData>
    {
        public List<TowerLevelData> levels;

        public List<CharacterShortData> donatedCharacters;

        [NonSerialized]
        public DateTime warStartTime;
    }
}
