/*
 * Pairs a slot number with the Resource it costs; GearInfoCollection.GetSlotInfo finds slots by
 * num.
 */
using System;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearSlot : Serializable<GearSlot>
    {
        public int num { get; set; }
        public Resource cost { get; set; }
    }
}
