/*
 * Pairs a level with the experience it requires and orders instances by level through IComparable,
 * so List.Sort can sort them.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.General.User
{
    [System.Serializable]
    public class UserLevelUpInfo : Serializable<UserLevelUpInfo>, IComparable
    {
        public int level { get; set; }
        public int requiredExp { get; set; }

        /// <summary>
        /// The cast throws for an object of another type, and a null argument throws when level is
        /// read.
        /// </summary>
        public int CompareTo(object obj)
        {
            return level.CompareTo(((UserLevelUpInfo)obj).level);
        }
    }
}
