/*
 * Links an inclusive progress range to the weighted chances that apply within it.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearUpgradeItem : Serializable<GearUpgradeItem>
    {
        public IntIntPair range { get; set; }
        public List<GearUpgradeChance> chances { get; set; }
    }
}
