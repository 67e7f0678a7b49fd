/*
 * A battle snapshot: teams maps a team id to that team's fighters keyed by fighter id, with the
 * current opponent-selection info alongside. Lookups scan the teams, and a fighter's allies and
 * opponents are found by whether a team contains its id.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Combat
{
    [Serializable]
    public class CombatStateInfo : Serializable<CombatStateInfo>
    {
        public Dictionary<int, Dictionary<int, CombatCharacter>> teams;
        public Logic.SelectOpponentInfo selectInfo;

        public Dictionary<int, CombatCharacter> GetTeamByID(int teamID)
        {
            if (teams.ContainsKey(teamID))
            {
                return teams[teamID];
            }
            return null;
        }

        public CombatCharacter GetCharacterInTeamByID(int teamID, int playerID)
        {
            if (teams.ContainsKey(teamID))
            {
                if (teams[teamID].ContainsKey(playerID))
                {
                    return teams[teamID][playerID];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the fighter from the first team, in dictionary order, that contains the id, or
        /// null.
        /// </summary>
        public CombatCharacter GetCharacterByID(int id)
        {
            foreach (var item in teams.Values)
            {
                if (item.ContainsKey(id))
                {
                    return item[id];
                }
            }
            return null;
        }

        /// <summary>
        /// The result includes the fighter itself. onlyLive drops fighters with HP at or below 0.
        /// An id found in no team gives an empty list.
        /// </summary>
        public List<CombatCharacter> GetAllAllies (int id, bool onlyLive = false)
        {
            List<CombatCharacter> lst = new List<CombatCharacter>();
            foreach (Dictionary<int, CombatCharacter> team in teams.Values)
            {
                if (team.ContainsKey(id))
                {
                    foreach(CombatCharacter cc in team.Values)
                    {
                        if (onlyLive && !cc.Live)
                            continue;
                        lst.Add(cc);
                    }
                    
                }
            }

            return lst;
        }

        /// <summary>
        /// Collects every team that does not contain the id, so an unknown id returns every
        /// fighter.
        /// </summary>
        public List<CombatCharacter> GetAllOpponents(int id, bool onlyLive = false)
        {
            List<CombatCharacter> lst = new List<CombatCharacter>();
            foreach (Dictionary<int, CombatCharacter> team in teams.Values)
            {
                if (!team.ContainsKey(id))
                {
                    foreach (CombatCharacter cc in team.Values)
                    {
                        if (onlyLive && !cc.Live)
                            continue;
                        lst.Add(cc);
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// Returns the first fighter in OFFENSE or SELECT_OPP phase, or null if none is in either.
        /// </summary>
        public CombatCharacter GetOffender()
        {
            foreach (var items in teams.Values)
            {
                foreach (var item in items.Values)
                {
                    if (item.state.phase == CombatCharacter.Phase.OFFENSE || item.state.phase == CombatCharacter.Phase.SELECT_OPP)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }
}
