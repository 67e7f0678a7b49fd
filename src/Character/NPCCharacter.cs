/*
 * Describes an AI-controlled opponent built from a character. It holds the opponent's difficulty
 * type, league and lists for gear, active hand and consumables.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.Character
{
    [Serializable]
    public class NPCCharacter : Serializable<NPCCharacter>
    {
        public NPCType aiType { get; set; }
        public string characterUID { get; set; }
        public string characterSkin { get; set; }
        public string name { get; set; }
        public int level { get; set; }
        public int league { get; set; }
        public List<string> gears { get; set; }
        public List<string> activeHand { get; set; }
        public List<string> consums { get; set; }

        /// <summary>
        /// Leaves every property at its default, for filling in afterwards.
        /// </summary>
        public NPCCharacter() { }

        /// <summary>
        /// Copies UID, active skin, name and level from the character. The gears, activeHand and
        /// consums lists are not set here and stay null.
        /// </summary>
        public NPCCharacter(Character character, int league, NPCType aiType)
        {
            this.aiType = aiType;
            this.characterUID = character.UID;
            this.characterSkin = character.ActiveSkinID;
            this.name = character.Name;
            this.level = character.Level;
            this.league = league;
        }

        /// <summary>
        /// Difficulty or mode used to pick the opponent's behaviour.
        /// </summary>
        public enum NPCType
        {
            EASY, NORMAL, HARD, TUTORIAL
        }
    }
}
