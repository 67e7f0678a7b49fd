/*
 * Bundles one clan's side of a war: its base profile, its event progress and its tower.
 */
using System;
using TypeDefs.Clans.ClanData;
using TypeDefs.Utils;

namespace TypeDefs.Clans
{
    [Serializable]
    public class ClanWarData : Serializable<ClanWarData>
    {
        public ClanBaseData clanBase;
        public ClanEventProgress eventProgress;
        public ClanTowerData tower;
    }
}
