/*
 * Describes a party gathering players for a combat type and subtype, with a target size and a
 * status that starts at CREATED.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Combat;
using TypeDefs.Utils;

namespace TypeDefs.General.Matchmaking
{
    [System.Serializable]
    public class PartyInfo : Serializable<PartyInfo>
    {
        public enum Status
        {
            CREATED,
            SEARCH,
            BATTLE
        }

        public ArenaProperties.CombatType cType;
        public ArenaProperties.CombatSubType cSubType;
        public int size;

        public Status status;
        public List<PartyPlayerInfo> players;

        /// <summary>
        /// Stores size but does not limit players to it; the players list starts empty.
        /// </summary>
        public PartyInfo(ArenaProperties.CombatType cType, ArenaProperties.CombatSubType cSubType, int size)
        {
            this.cType = cType;
            this.cSubType = cSubType;
            this.size = size;
            this.status = Status.CREATED;
            players = new List<PartyPlayerInfo>();
        }

    }
}
