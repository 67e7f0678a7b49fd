/*
 * Identifies a player for matchmaking through a user id, league, name and Character. The values
 * come either directly or from a UserProfile, and ToString shows the character's UID.
 */
using System;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.General.Matchmaking
{
    [System.Serializable]
    public class PlayerInfo : Serializable<PlayerInfo>
    {
        //player GUID is CHAR_UID and PLAYER_UID
        public long userID;
        public int league;
        public string name;
        public Character.Character character; //all params for the current season is filled

        public PlayerInfo(long userID, int league, string name, Character.Character character)
        {
            this.userID = userID;
            this.league = league;
            this.name = name;
            this.character = character;
        }

        /// <summary>
        /// Copies ID, LeagueUID and Name from the profile when constructed, so later changes to the
        /// profile are not seen here.
        /// </summary>
        public PlayerInfo(UserProfile profile, Character.Character character)
        {
            this.userID = profile.ID;
            this.league = profile.LeagueUID;
            this.name = profile.Name;
            this.character = character;
        }

        /// <summary>
        /// Reads character.UID, so a null character makes ToString throw.
        /// </summary>
        public override string ToString()
        {
            return string.Format("PlayerInfo: userID: {0}, league: {1}, name: {2}, character: {3}", userID, league, name, character.UID);
        }
    }
}
