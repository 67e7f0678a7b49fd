/*
 * Computes how many gear items an inventory holds from a per-character amount, a base volume and a
 * multiplier applied to VIP users.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearInventoryInfo : Serializable<GearInventoryInfo>
    {
        public float gearPerCharacter { get; set; }
        public float minGearInventoryVolume { get; set; }
        public float vipCoef { get; set; }

        /// <summary>
        /// Returns round(coef × (gearPerCharacter × charCount + minGearInventoryVolume)), where
        /// coef is vipCoef only for VIP. For example, 1.5 per character, 3 characters, base 10 and
        /// vipCoef 1.2 give 1.2 × 14.5 = 17.4, which rounds to 17. Math.Round sends .5 to the even
        /// neighbour.
        /// </summary>
        public int GetGearsCount(int charCount, bool vip = false)
        {
            float finalVipCoef = vip ? vipCoef : 1f;
            return (int) Math.Round(finalVipCoef*((gearPerCharacter*charCount) + minGearInventoryVolume));
        }

        public override string ToString()
        {
            return string.Format("[GearInventoryInfo] gearPerChar: {0}  minGearInveVolume: {1} vipCoef: {2}",gearPerCharacter,minGearInventoryVolume,vipCoef);
        }
    }
}
