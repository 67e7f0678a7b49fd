/*
 * One weighted min–max float band in a GearUpgradeItem's chances list.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearUpgradeChance : Serializable<GearUpgradeChance>
    {
        public float min { get; set; }
        public float max { get; set; }
        public int weight { get; set; }
    }
}
