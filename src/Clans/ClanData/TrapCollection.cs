/*
 * Stores, per trap uid, a stock amount and a level behind a lock. Traps can be added to stock and
 * upgraded by spending stock.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    /// <summary>
    /// Key is uID of the trap. For the pair, first - stored amount, second - level.
    /// </summary>
    [Serializable]
    public class TrapCollection : Serializable<TrapCollection>
    {
        private Dictionary<string, IntIntPair> _traps;
        /// <summary>
        /// Returns the live map, read without the lock. When no trap was ever added, it returns a
        /// new empty map each time, so changes made to that map are not kept.
        /// </summary>
        public Dictionary<string, IntIntPair> Traps
        {
            get
            {
                if(_traps == null)
                {
                    return new Dictionary<string, IntIntPair>();
                }
                return _traps;
            }
        }
        private object _lock = new object();

        /// <summary>
        /// Ignores an empty or null uid and a negative amount. For an existing trap it adds to the
        /// stored amount and ignores level; a new trap gets the given level, 1 by default.
        /// </summary>
        public void AddTrap(string uid, int amount, int level = 1)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(uid) || amount < 0)
                    return;

                if (_traps == null)
                {
                    _traps = new Dictionary<string, IntIntPair>();
                }

                if (_traps.ContainsKey(uid))
                {
                    _traps[uid].first += amount;
                }
                else
                {
                    _traps.Add(uid, new IntIntPair(amount, level));
                }
            }
        }

        /// <summary>
        /// Returns the stored pair itself, so changes to it affect the collection; returns null for
        /// an unknown uid.
        /// </summary>
        public IntIntPair GetTrap(string uid)
        {
            lock (_lock)
            {
                if (_traps != null && _traps.ContainsKey(uid))
                {
                    return _traps[uid];
                }

                return null;
            }
        }

        /// <summary>
        /// Subtracts the cost, floors the amount at 0 and raises the level by one. For example,
        /// amount 3 and cost 5 give amount 0 and level 2. An unknown uid changes nothing.
        /// </summary>
        public void Upgrade(string uid, int nexLevelAmount)
        {
            lock (_lock)
            {
                if (_traps != null && _traps.ContainsKey(uid))
                {
                    _traps[uid].first -= nexLevelAmount;
                    if (_traps[uid].first < 0)
                    {
                        _traps[uid].first = 0;
                    }
                    _traps[uid].second++;
                }
            }
        }
    }
}
