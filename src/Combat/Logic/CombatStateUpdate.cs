/*
 * Builds a smaller snapshot of a combat from a full CombatStateInfo. It keeps only each
 * character's state, grouped by team ID and keyed by character ID, plus the opponent-selection
 * info.
 */
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Combat.Logic
{
    [System.Serializable]
    public class CombatStateUpdate : Serializable<CombatStateUpdate>
    {
        public Dictionary<int, Dictionary<int,CombatCharacterState>> teams;
        public SelectOpponentInfo selectInfo;

        /// <summary>
        /// A null fullInfo leaves teams and selectInfo null. selectInfo is the same object as in
        /// fullInfo. Character IDs must be unique within a team, or Dictionary.Add throws.
        /// </summary>
        public CombatStateUpdate(CombatStateInfo fullInfo)
        {
            if(fullInfo != null)
            {
                // create collection with states
                teams = new Dictionary<int, Dictionary<int, CombatCharacterState>>(fullInfo.teams.Count);

                foreach(var team  in fullInfo.teams)
                {
                    var ccStates = new Dictionary<int, CombatCharacterState>();

                    foreach(var cc in team.Value.Values)
                    {
                        ccStates.Add(cc.ID, cc.state);
                    }
                    teams.Add(team.Key, ccStates);
                }

                selectInfo = fullInfo.selectInfo;
            }
        }

        /// <summary>
        /// Searches every team in turn and matches on the id stored inside each state, not on the
        /// dictionary key. Returns null when teams is null or nothing matches.
        /// </summary>
        public CombatCharacterState GetCharacterStateByID(int id)
        {
            if(teams != null)
            {
                foreach(var team in teams.Values)
                {
                    foreach(var ccState in team.Values)
                    {
                        if(ccState != null && ccState.id == id)
                        {
                            return ccState;
                        }
                    }
                }
            }

            return null;
        }
    }
}
