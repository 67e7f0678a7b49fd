/*
 * Holds a typed amount with a second bound and serializes it as plain properties. Resource(other)
 * copies all three values into a new instance, and ResourceList wraps a list of them.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Resources
{
    [Serializable]
    public class Resource : Serializable<Resource>
    {
        public ResType type { get; set; }
        public int count { get; set; }
        public int maxCount { get; set; }

        public Resource() { }

        public Resource(Resource other)
        {
            type = other.type;
            count = other.count;
            maxCount = other.maxCount;
        }

        /// <summary>
        /// Rewards in the tests pass -1 as maxCount. Chest entries use count and maxCount as the
        /// rolled range, and tasks use maxCount as the goal.
        /// </summary>
        public Resource(ResType type, int count, int maxCount)
        {
            this.type = type;
            this.count = count;
            this.maxCount = maxCount;
        }
    }

    [Serializable]
    public class ResourceList : Serializable<ResourceList>
    {
        public List<Resource> ress;
    }
}
