/*
 * One gacha entry with a type, card color, numeric uid, name, min and max values and a weight; the
 * setters do not check that min stays at or below max.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.Gacha
{
    [System.Serializable]
    public class GachaEntry : Serializable<GachaEntry>
    {
        public GachaEntryType type { get; set; }
        public GachaCardColor color { get; set; }
        public int uid { get; set; }
        public string name { get; set; }
        public int min { get; set; }
        public int max { get; set; }
        public int weight { get; set; }
    }
}
