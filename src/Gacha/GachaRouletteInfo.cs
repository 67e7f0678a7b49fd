/*
 * Describes one roulette as data only: its list of GachaEntry items, an integer scenario list, and
 * cost and profit resources.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Gacha
{
    [System.Serializable]
    public class GachaRouletteInfo : Serializable<GachaRouletteInfo>
    {
        public List<GachaEntry> entries { get; set; }
        public List<int> scenario { set; get; }
        public Resource cost { get; set; }
        public Resource profit { get; set; } // the minimum you can win
    }
}
