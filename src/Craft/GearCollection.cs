/*
 * Wraps a list of Gear so it serializes as one object; the parameterless constructor starts it
 * empty, and the other stores the given list itself, not a copy.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.Craft
{
    [System.Serializable]
    public class GearCollection : Serializable<GearCollection>
    {
        public List<Gear> collection { get; set; }

        public GearCollection()
        {
            collection = new List<Gear>();
        }

        public GearCollection(List<Gear> items)
        {
            collection = items;
        }
    }
}
