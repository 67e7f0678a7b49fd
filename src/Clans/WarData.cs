/*
 * Describes one war: the data of the clans taking part and the event the war belongs to.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Clans
{
    [Serializable]
    public class WarData : Serializable<WarData>
    {
        public List<ClanWarData> clans;
        public ClanData.ClanEventData eventData;
    }
}
