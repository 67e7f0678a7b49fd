/*
 * Holds a black-market offer: a time window and a list of ShopEntry items. GetSMS, GetGears and
 * GetConsums each filter entries by ShopEntryType through GetListOfType, and GetEntry finds one
 * entry by uid.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Shop;
using TypeDefs.Utils;

namespace TypeDefs.General.User
{
    [System.Serializable]
    public class UserBlackMarketOffer : Serializable<UserBlackMarketOffer>
    {
        public DateTime start;
        public DateTime end;
        public List<ShopEntry> entries;

        public List<ShopEntry> GetSMS()
        {
            return GetListOfType(ShopEntry.ShopEntryType.SM);
        }

        public List<ShopEntry> GetGears()
        {
            return GetListOfType(ShopEntry.ShopEntryType.GEAR);
        }

        public List<ShopEntry> GetConsums()
        {
            return GetListOfType(ShopEntry.ShopEntryType.CONSUM);
        }

        /// <summary>
        /// Compares ordinally, so the match is case-sensitive, and returns the first matching
        /// entry. A null or empty uid, or a null or empty list, gives null.
        /// </summary>
        public ShopEntry GetEntry(string uid)
        {
            if (String.IsNullOrEmpty(uid))
            {
                return null;
            }

            if (entries != null && entries.Count > 0)
            {
                foreach (ShopEntry se in entries)
                {
                    if (se.uid.Equals(uid, StringComparison.Ordinal))
                    {
                        return se;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new list in the original order, empty when entries is null, so changes to the
        /// result do not touch entries.
        /// </summary>
        private List<ShopEntry> GetListOfType(ShopEntry.ShopEntryType type)
        {
            List<ShopEntry> list = new List<ShopEntry>();
            if (entries != null)
            {
                foreach (ShopEntry se in entries)
                {
                    if (se.type == type)
                    {
                        list.Add(se);
                    }
                }
            }
            return list;
        }
    }
}
