/*
 * Special move definitions and lookups. SMInfo holds a move's type, league, mana cost and levels,
 * and SMCollection keys SMInfo by uid. SMCollection builds SMBase objects, each pinned to one
 * level of a move, for a character's types or for a UI split into three groups, and it also lists
 * uids by league. A UserSMSCollection, when given, supplies each move's level and whether the
 * player has it.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Combat;
using TypeDefs.Utils;
using TypeDefs.Activities;
using TypeDefs.General;

namespace TypeDefs.Character
{
    /// <summary>
    /// A move fixed at one level, checked for use in combat through CanUse.
    /// </summary>
    [Serializable]
    public class SMBase : Serializable<SMBase>
    {
        public string uid;
        public int manaCost;
        public SMInfo.SMType type;

        public SMLevel lvl;

        public SMBase(SMInfo info, int level)
        {
            uid = info.uid;
            manaCost = info.manaCost;
            type = info.type;

            // Clamps the level to 1..levels.Count: with three levels, 0 reads levels[0] and 7
            // reads levels[2]. The SMLevel is shared with the SMInfo, not copied.
            if (level <= 0) level = 1;
            if (level > info.levels.Count) level = info.levels.Count;
            lvl = info.levels[level - 1];
        }

        /// <summary>
        /// Decided only by the combat character's HasMana check against this move's mana cost.
        /// </summary>
        public bool CanUse(CombatCharacter cc)
        {
            return cc.HasMana(manaCost);
        }

        public override string ToString()
        {
            return string.Format("SM: {0}", uid);
        }
    }

    [Serializable]
    public class EVals : Serializable<EVals>
    {
        public EValsBase eValsBase { get; set; }
        public List<EValsBase> moreEffects { get; set; }

        public EVals() { }

        /// <summary>
        /// Only the spawn effect's values are taken; moreEffects stays unset.
        /// </summary>
        public EVals(SpawnEffectInfo sei)
        {
            eValsBase = sei.values;
        }

        public EVals(EValsBase mev)
        {
            eValsBase = mev;
        }
    }

    [Serializable]
    public class SMInfo : Serializable<SMInfo>
    {
        /// <summary>
        /// NONE is 0 and the rest count up from COMMON = 1, so EPIC is 5 and LEGENDARY is 9.
        /// </summary>
        public enum SMType
        {
            NONE = 0,
            COMMON = 1,
            CRIT,
            TANK,
            DODGE,
            EPIC,
            EPIC_CRIT,
            EPIC_DODGE,
            EPIC_TANK,
            LEGENDARY
        }

        public string uid { get; set; }
        public bool disable { get; set; }
        public SMType type { get; set; }
        public int league { get; set; }
        public int manaCost { get; set; }
        public List<SMLevel> levels { get; set; }

        /// <summary>
        /// False when this move has no levels or the given list is null or empty; otherwise true
        /// when the list holds this move's type.
        /// </summary>
        public bool Available(List<SMType> sms)
        {
            if (null == this.levels || this.levels.Count == 0) return false;
            if (sms == null || sms.Count == 0) return false;
            return sms.Contains(this.type);
        }

        public override string ToString()
        {
            return string.Format("SMInfo: {0} ", this.uid);
        }
    }

    [Serializable]
    public class SMCollection : Serializable<SMCollection>
    {
        public Dictionary<string, SMInfo> collection;

        public SMCollection() {
            collection = new Dictionary<string, SMInfo>();
        }

        /// <summary>
        /// Null when the uid is unknown; otherwise SMBase clamps the level.
        /// </summary>
        public SMBase GetSM(string uid, int level)
        {
            SMInfo info = Get(uid);

            if (info != null)
            {
                return new SMBase(info, level);
            }

            return null;
        }

        public SMInfo Get(string id)
        {
            if (collection.ContainsKey(id))
            {
                return collection[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A key already present is rejected and the stored entry is kept.
        /// </summary>
        public bool Add(string key, SMInfo value)
        {
            if (!collection.ContainsKey(key))
            {
                collection.Add(key, value);
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Contains(string uid)
        {
            return collection.ContainsKey(uid); 
        }

        /// <summary>
        /// Without collectedSM, every move of the listed types comes back at level 1. With it, only
        /// collected moves are kept, each at its collected level. Null or empty types give an empty
        /// list.
        /// </summary>
        public List<SMBase> GetSMSForCharacter(List<SMInfo.SMType> types, UserSMSCollection collectedSM = null)
        {
            List<SMBase> result = new List<SMBase>();

            // Get all available sm for character
            List<SMInfo> classSMs = GetSMSByTypes(types);

            if (classSMs != null && classSMs.Count > 0)
            {
                for(int i = 0; i < classSMs.Count; ++i)
                {
                    var const_info = classSMs[i];
                    if(const_info != null)
                    {
                        int level = 1;
                        if (collectedSM != null)
                        {
                            // The level is read before the Contains check, and any uncollected
                            // move is then skipped.
                            level = collectedSM.GetSMLevel(const_info.uid);
                            if (!collectedSM.Contains(const_info.uid))
                                continue;
                        }
                        SMBase info = new SMBase(const_info, level);
                        result.Add(info);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds an SMBase for every move, then sorts each one. A collected move of a listed type
        /// goes to charSMs, any other collected move goes to otherSMs, and an uncollected move goes
        /// to unavailableSMs. Without collectedSM every move counts as collected, so unavailableSMs
        /// stays empty; with null types, charSMs stays empty.
        /// </summary>
        public SMSForUI GetSMForUI(List<SMInfo.SMType> types, UserSMSCollection collectedSM = null)
        {
            List<SMBase> charSMs = new List<SMBase>();
            List<SMBase> otherSMs = new List<SMBase>();
            List<SMBase> unavailableSMs = new List<SMBase>();
            List<SMBase> tempList = new List<SMBase>();

            if (null != collection && collection.Count > 0)
            {
                foreach (var const_info in collection.Values)
                {

                    if (const_info != null)
                    {
                        int level = collectedSM == null ? 1 : collectedSM.GetSMLevel(const_info.uid);
                        SMBase info = new SMBase(const_info, level);
                        tempList.Add(info);
                    }
                }
            }

            for (int i = 0; i < tempList.Count; i++)
            {
                SMBase sm = tempList[i];
                if (null != sm)
                {
                    bool collected = collectedSM == null || collectedSM.Contains(sm.uid);

                    if (types != null &&types.Contains(sm.type) && collected)
                        {
                            charSMs.Add(sm);
                        }
                        else
                        if (collected)
                        {
                            otherSMs.Add(sm);
                        }
                        else
                        {
                            unavailableSMs.Add(sm);
                        }
                    
                }
            }

            var ui = new SMSForUI();
            ui.charSMs = charSMs;
            ui.otherSMs = otherSMs;
            ui.unavailableSMs = unavailableSMs;

            return ui;
        }


        /// <summary>
        /// Returns uids of moves in exactly the given league, or in it and all lower leagues when
        /// allWayUp is set. With league 3 and moves in leagues 1, 3 and 4, that is the league-3
        /// move, or the league-1 and league-3 moves. Null types allow every type.
        /// </summary>
        public List<string> GetSMForLeague(int leaguNum, bool allWayUp = false, List<SMInfo.SMType> types = null)
        {
            List<string> res = new List<string>();

            if (null == collection) return res;


            foreach (var const_info in collection.Values)
            {
                if (IncludeInList(const_info, leaguNum, allWayUp, types))
                {
                    res.Add(const_info.uid);
                }
            }
            return res;
        }

        private bool IncludeInList(SMInfo info, int leaguNum, bool allWayUp = false, List<SMInfo.SMType> types = null)
        {
            if (null != info)
            {
                if (types == null || types.Contains(info.type))
                {
                    if (allWayUp)
                    {
                        return info.league <= leaguNum;
                    }
                    else
                    {
                        return info.league == leaguNum;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Unlike IncludeInList, null or empty types here match nothing rather than everything.
        /// </summary>
        private List<SMInfo> GetSMSByTypes(List<SMInfo.SMType> types)
        {
            List<SMInfo> res = new List<SMInfo>();

            if (types == null || types.Count == 0) return res;

            
            if (collection != null)
            {
                foreach (var const_info in collection.Values)
                {
                    if (types.Contains(const_info.type))
                    {
                        res.Add(const_info);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Result of GetSMForUI: the three groups it fills.
        /// </summary>
        public class SMSForUI
        {
            public List<SMBase> charSMs;
            public List<SMBase> otherSMs;
            public List<SMBase> unavailableSMs;
        }
    }

}
