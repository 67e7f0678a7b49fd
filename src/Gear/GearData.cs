/*
 * Bundles the gear configuration into one serializable object: all GearInfo templates, slots,
 * per-rarity upgrade tables and inventory sizing.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearData : Serializable<GearData>
    {
        public List<GearInfo> allGears { get; set; }
        public List<GearSlot> slots { get; set; }
        public List<GearTypeUpgradeInfo> upgradeInfo { get; set; }
        public GearInventoryInfo inventoryInfo { get; set; }
    }
}
