/*
 * Describes one match: a fresh Guid, combat type and subtype, and players grouped by team number.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Combat;
using TypeDefs.Utils;

namespace TypeDefs.General.Matchmaking
{
    [System.Serializable]
    public class MatchInfo : Serializable<MatchInfo>
    {
        //match GUID
        public Guid guid;
        //team - playersInfo
        public Dictionary<int, List<PartyPlayerInfo>> teams;
        public ArenaProperties.CombatType combatType;
        public ArenaProperties.CombatSubType combatSubType;

        /// <summary>
        /// Creates teams numbered from 1, each with an empty player list. With teamsCount 2 the
        /// keys are 1 and 2; zero or a negative count leaves the dictionary empty.
        /// </summary>
        public MatchInfo(ArenaProperties.CombatType combatType, ArenaProperties.CombatSubType combatSubType, int teamsCount)
        {
            this.combatType = combatType;
            this.combatSubType = combatSubType;
            guid = Guid.NewGuid();
            teams = new Dictionary<int, List<PartyPlayerInfo>>();
            for (int i = 1; i <= teamsCount; i++)
            {
                teams.Add(i, new List<PartyPlayerInfo>());
            }
        }
    }
}
