/*
 * Carries gacha configuration as plain properties: a minimum level, a season list, three roulette
 * setups and a superGame one, and a Reward for newSeasonReward, with no logic.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.General;
using TypeDefs.Utils;

namespace TypeDefs.Gacha
{
    [System.Serializable]
    public class GachaData : Serializable<GachaData>
    {
        public int minUserLevel { get; set; }

        public List<GachaSeason> seasons { get; set; }

        public GachaRouletteInfo roulette_1 { get; set; }
        public GachaRouletteInfo roulette_2 { get; set; }
        public GachaRouletteInfo roulette_3 { get; set; }
        public GachaRouletteInfo superGame { get; set; }

        public Reward newSeasonReward { get; set; }

    }
}
