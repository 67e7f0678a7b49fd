/*
 * Settings for one arena: combat type and subtype, environment, player cap, an equal flag that
 * defaults to true, extra info text and a list of string–int pairs as conditions. GetPropsForPVP
 * builds the one preset given here.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TypeDefs.Utils;

namespace TypeDefs.Combat
{
    [System.Serializable]
    public class ArenaProperties : Serializable<ArenaProperties>
    {
        public enum CombatType
        {
            SINGLE,
            GROUP,
            BRAWL
        }

        public enum CombatSubType
        {
            NONE,
            TUTORIAL,
            PVP,
            FRIEND,
            STORY,
            CLAN_WAR,
            CHALLENGE
        }

        public CombatType combatType { get; set; }
        public CombatSubType combatSubType { get; set; }
        public string environment { get; set; }
        public int maxPlayers { get; set; }

        public bool equal{ get; set;} = true;

        public string additionalInfo { get; set; }
        public List<StringINTPair> conditions { get; set; } 

        /// <summary>
        /// Sets two players, SINGLE and PVP. environment, additionalInfo and conditions stay null,
        /// and equal keeps its default of true.
        /// </summary>
        public static ArenaProperties GetPropsForPVP()
        {
            ArenaProperties props = new ArenaProperties();

            props.maxPlayers = 2;
            props.combatType = CombatType.SINGLE;
            props.combatSubType = CombatSubType.PVP;

            return props;
        }

    }
}
