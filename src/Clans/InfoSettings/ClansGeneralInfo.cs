/*
 * Global clan configuration: creation requirements, request rewards, icons, allowed types,
 * per-level settings, the chest and war event schedules, tower NPCs and trap settings. Both
 * methods read trapSettings. GetClanTrapInfo finds one trap definition by uid. GetAvailableTraps
 * lists the traps allowed at a given level, each paired with the clan's own level for that trap,
 * taken from a TrapCollection.
 */
using System.Collections.Generic;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Clans.InfoSettings
{
    [System.Serializable]
    public class ClansGeneralInfo : Serializable<ClansGeneralInfo>
    {
        /// <summary>
        /// The numbers are explicit. ClanBaseData.type holds one of these values.
        /// </summary>
        public enum ClanType
        {
            OPEN        = 0,
            CLOSED      = 1,
            BY_REQUEST  = 2
        }

        [System.Serializable]
        public class CreateRequirements : Serializable<CreateRequirements>
        {
            public int minLeague { get; set; }
            public Resource cost { get; set; }
        }

        [System.Serializable]
        public class GeneralSmRequestSettings : Serializable<GeneralSmRequestSettings>
        {
            public int durationHour { get; set; }

            public Resource commonReward { get; set; }
            public Resource classReward { get; set; }
            public Resource epicReward { get; set; }
        }

        [System.Serializable]
        public class ClanTrapSettings : Serializable<ClanTrapSettings>
        {
            /// <summary>
            /// Both methods below scan this list in order and accept it being null.
            /// </summary>
            public List<Character.SMInfo> avaialbleTraps { get; set; }
            public int maxSmDonate { get; set; }
            public int donateTimeout { get; set; }
        }

        public CreateRequirements createRequirements { get; set; }
        public GeneralSmRequestSettings generalSmRequestSettings { get; set; }
        public List<string> availableIcons { get; set; }
        public List<ClanType> types { get; set; }
        public List<ClanInfo> clanLevels { get; set; }

        /// <summary>
        /// Информация об эвенте для сундука
        /// </summary>
        public ClanEventInfo chestEventInfo { get; set; }

        /// <summary>
        /// Информация об эвенте для войны кланов
        /// </summary>
        public ClanEventInfo warEventInfo { get; set; }

        public List<Character.NPCCharacter> towerDrons { get; set; }

        public ClanTrapSettings trapSettings { get; set; }

        public int topAmount { get; set; }
        public int memberInactivityDays { get; set; }

        /// <summary>
        /// A linear search that returns the first trap whose uid equals the given one, using the
        /// case-sensitive string Equals. A null or empty uid, a missing trapSettings or list, or no
        /// match all give null. List entries must not be null.
        /// </summary>
        public Character.SMInfo GetClanTrapInfo(string uid)
        {
            if(!string.IsNullOrEmpty(uid))
            {
                if(trapSettings != null && trapSettings.avaialbleTraps != null && trapSettings.avaialbleTraps.Count > 0)
                {
                    for (int i = 0; i < trapSettings.avaialbleTraps.Count; i++)
                    {
                        if(trapSettings.avaialbleTraps[i].uid.Equals(uid))
                        {
                            return trapSettings.avaialbleTraps[i];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new list, which is empty rather than null when trapSettings or its list is
        /// missing. A trap qualifies when its league is at most lvl, so lvl 3 admits traps of
        /// league 0 to 3. Null entries are skipped.
        /// </summary>
        public List<StringINTPair> GetAvailableTraps(int lvl, ClanData.TrapCollection clanTrapLevels)
        {
            List<StringINTPair> availableTraps = new List<StringINTPair>();

            if(trapSettings != null && trapSettings.avaialbleTraps != null)
            {                
                for (int i = 0; i < trapSettings.avaialbleTraps.Count; i++)
                {
                    Character.SMInfo trap = trapSettings.avaialbleTraps[i];
                    if(trap != null)
                    {
                        if(trap.league <= lvl)
                        {
                            // This default is used when no collection is passed or the collection
                            // has no entry for this uid. Otherwise the entry's second value
                            // replaces it.
                            int trapLevel = 1;

                            if(clanTrapLevels != null)
                            {
                                IntIntPair trapInfo = clanTrapLevels.GetTrap(trap.uid);

                                if(trapInfo != null)
                                {
                                    trapLevel = trapInfo.second;
                                }
                            }

                            availableTraps.Add(new StringINTPair(trap.uid, trapLevel));
                        }
                    }                                        
                }                
            }

            return availableTraps;
        }
    }
}
