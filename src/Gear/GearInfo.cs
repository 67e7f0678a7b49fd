/*
 * Describes a kind of gear as a template: the min and max modifier sets a Gear can be built from,
 * rarity, effects, prices and a vip flag. GetMinMF and GetMaxMF find the bound for a modifier
 * type. GetMfProgress places one modifier's amount between those bounds as a percentage, and
 * GetAverageMfProgress averages that over every modifier of a Gear.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Craft;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Gear
{
    [System.Serializable]
    public class GearInfo : Serializable<GearInfo>
    {
        public string uid { get; set; } // unique ID
        public List<Modifier> min { get; set; } // min parameters
        public List<Modifier> max { get; set; } // maximum parameters
        public Craft.Gear.Rarity rarity { get; set; }
        public List<string> effects { get; set; }
        public string effectIcon { get; set; }
        public Resource cost { get; set; }
        public Resource sellCost { get; set; }
        public List<Resource> upgradeCosts { get; set; }
        public bool vip { get; set; }

        /// <summary>
        /// Returns the first max modifier of the type, or null when max is null or has none of that
        /// type; GetMinMF does the same over min.
        /// </summary>
        public Modifier GetMaxMF(Modifier.ModifierType type)
        {
            if (max != null)
            {
                foreach (Modifier mf in max)
                {
                    if (mf.type == type)
                    {
                        return mf;
                    }
                }
            }
            return null;
        }

        public Modifier GetMinMF(Modifier.ModifierType type)
        {
            if (min != null)
            {
                foreach (Modifier mf in min)
                {
                    if (mf.type == type)
                    {
                        return mf;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Computes (amount - min) / ((max - min) / 100). With min 10, max 30 and amount 20 that is
        /// 10 / 0.2 = 50. The result is not clamped, so an amount above max gives more than 100. It
        /// returns 100 when either bound is missing or max does not exceed min.
        /// </summary>
        public float GetMfProgress(Modifier mf)
        {
            Modifier minMF = GetMinMF(mf.type);
            Modifier maxMF = GetMaxMF(mf.type);

            if (minMF != null && maxMF != null)
            {
                float dif = maxMF.amount - minMF.amount;
                if (dif > 0)
                {
                    return (mf.amount - minMF.amount) / (dif/100f);
                }
            }

            return 100f; // 100%
        }

        /// <summary>
        /// Averages GetMfProgress over the gear's modifiers; for example, modifiers at 50 and 100
        /// give 75. An empty boost list counts as 100, and a null one throws.
        /// </summary>
        public float GetAverageMfProgress(Craft.Gear gear)
        {
            if (gear.boost.Count == 0)
            {
                return 100f;
            }

            float progress = 0f;
            foreach (Modifier mf in gear.boost)
            {
                progress += GetMfProgress(mf);
            }

            return progress/gear.boost.Count;
        }

        public override string ToString()
        {
            return string.Format("GearInfo: {0} {1} {2}", uid, rarity, cost);
        }
    }
}
