/*
 * Indexes GearInfo templates by uid and carries the slot list, inventory sizing and upgrade tables
 * beside them. Add keeps the first template seen for each uid. Get and GetSlotInfo return null
 * when nothing matches.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearInfoCollection : Serializable<GearInfoCollection>
	{
        public Dictionary<string, GearInfo> gears;
	    public List<GearSlot> slots;
        public GearInventoryInfo invInfo;

        /// <summary>
        /// Skipped by binary serialization, so it comes back null after binary deserialization.
        /// </summary>
        [NonSerialized]
        public List<GearTypeUpgradeInfo> upgradeInfo;

        public GearInfoCollection()
        {
	        gears = new Dictionary<string, GearInfo>();
        }

	    /// <summary>
	    /// Returns false for a null info and for a uid already present, leaving the existing
	    /// template. A null uid makes the dictionary throw.
	    /// </summary>
	    public bool Add(GearInfo info)
	    {
            if (info == null)
            {
                return false;
            }
	        
            if (gears != null && !gears.ContainsKey(info.uid))
	        {
                gears.Add(info.uid, info);
	            return true;
	        }
	        return false;
	    }

        public GearInfo Get(string uid)
        {
            // Null or empty uid returns early, since a null key would make ContainsKey throw.
            if (string.IsNullOrEmpty(uid))
            {
                return null;
            }
            
            if (gears != null && gears.ContainsKey(uid))
            {
                return gears[uid];
            }
            return null;
        }

	    /// <summary>
	    /// Linear scan that returns the first slot whose num matches, or null when slots is null,
	    /// empty or lacks that number.
	    /// </summary>
	    public GearSlot GetSlotInfo(int num)
	    {
	        if (slots != null && slots.Count > 0)
	        {
	            foreach (GearSlot slotInfo in slots)
	            {
	                if (slotInfo.num == num)
	                {
	                    return slotInfo;
	                }
	            }
	        }
	        return null;
	    }
	}
}
