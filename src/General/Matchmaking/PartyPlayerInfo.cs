/*
 * Wraps a player's PlayerInfo with match placement, party status and a master flag. Field
 * initializers run for both constructors, so each instance starts with a new PlayerMatchInfo,
 * status NONE and isMaster false.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.General.Matchmaking
{
    [System.Serializable]
    public class PartyPlayerInfo : Serializable<PartyPlayerInfo>
    {
        public enum Status
        {
            NONE,
            INVITED,
            IN_PARTY,
            READY
        }

        public PlayerInfo pInfo; // info about character and player
        public PlayerMatchInfo mInfo = new PlayerMatchInfo(); // info about target teams
        public Status status = Status.NONE;
        public bool isMaster = false;

        /// <summary>
        /// Leaves pInfo null.
        /// </summary>
        public PartyPlayerInfo()
        {
        }

        public PartyPlayerInfo(PlayerInfo pInfo)
        {
            this.pInfo = pInfo;
        }

    }
}
