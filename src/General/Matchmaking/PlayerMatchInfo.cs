using System;
using TypeDefs.Combat;
using TypeDefs.Utils;

namespace TypeDefs.General.Matchmaking
{
    /// <summary>
    /// Team and in-match slot of a player; both are 0 until assigned.
    /// </summary>
    [System.Serializable]
    public class PlayerMatchInfo : Serializable<PlayerMatchInfo>
    {
        public int teamID;
        //player unique position on the current match
        public int playerID;

        public PlayerMatchInfo()
        {
            
        }
    }
}
