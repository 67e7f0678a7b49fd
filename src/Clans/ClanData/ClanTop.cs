/*
 * Pairs a short clan summary with its leaderboard position; the collection starts empty.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [Serializable]
    public class ClanTop : Serializable<ClanTop>
    {
        public ShortClanInfo data;
        public int position;

        public ClanTop(ShortClanInfo data, int position)
        {
            this.data = data;
            this.position = position;
        }
    }

    [Serializable]
    public class ClanTopCollection : Serializable<ClanTopCollection>
    {
        public List<ClanTop> collection;

        public ClanTopCollection()
        {
            collection = new List<ClanTop>();
        }
    }
}
