/*
 * Indexes Gear by name in a dictionary that Add creates on first use, so All returns null until
 * something has been added.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Craft
{
    [System.Serializable]
    public class GearDictionary : Serializable<GearDictionary>
    {
        private Dictionary<String, Gear> gears;

        public Dictionary<String, Gear> All
        {
            get { return this.gears; }
        }

        /// <summary>
        /// Returns false and keeps the existing entry when the name is already present, so the
        /// first gear of a name wins. A null name makes the dictionary throw.
        /// </summary>
        public bool Add(Gear gear)
        {
            if (this.gears == null)
            {
                this.gears = new Dictionary<String, Gear>();
            }
            if (this.gears.ContainsKey(gear.name))
            {
                return false;
            }
            else
            {
                this.gears.Add(gear.name, gear);
                return true;
            }
        }

        /// <summary>
        /// Returns null both when nothing has been added yet and when the id is missing.
        /// </summary>
        public Gear Get(String id)
        {
            if (gears != null && this.gears.ContainsKey(id))
            {
                return gears[id];
            }
            return null;
        }
    }
}
