/*
 * One upgrade type's table of progress ranges, each mapped to weighted chances through
 * GearUpgradeItem.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearUpgradeInfo : Serializable<GearUpgradeInfo>
    {
        public enum UpgradeType
        {
            RND,
            GOOD,
            EXCELLENT
        }

        public UpgradeType type { get; set; }
        public List<GearUpgradeItem> items { get; set; }

        /// <summary>
        /// Both range ends are inclusive and the first matching item wins, so with ranges 0–50 and
        /// 50–100, progress 50 takes the first. Returns null when no range holds progress; items
        /// must not be null.
        /// </summary>
        public GearUpgradeItem GetUpgradeItem(float progress)
        {
            foreach (GearUpgradeItem item in items)
            {
                if (progress >= item.range.first && progress <= item.range.second)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
