/*
 * Groups the upgrade options for one rarity, one GearUpgradeInfo per UpgradeType.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Craft;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearTypeUpgradeInfo : Serializable<GearTypeUpgradeInfo>
    {
        public Craft.Gear.Rarity rarity { get; set; }
        public List<GearUpgradeInfo> items { get; set; }

        /// <summary>
        /// Returns the first entry of the type, or null; items must not be null, because foreach
        /// over null throws.
        /// </summary>
        public GearUpgradeInfo GetItemByType(GearUpgradeInfo.UpgradeType type)
        {
            foreach (GearUpgradeInfo ui in items)
            {
                if (ui.type == type)
                {
                    return ui;
                }
            }
            return null;
        }
    }
}
