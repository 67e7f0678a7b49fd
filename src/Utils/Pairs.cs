/*
 * Small serializable pairs used as list entries across the library: weekday and hour windows,
 * string pairs such as character and skin, and uid/weight entries that containers pick from and
 * chest rewards add up.
 */
using System;

namespace TypeDefs.Utils
{
    [Serializable]
    public class IntIntPair : Serializable<IntIntPair>
    {
        public int first;
        public int second;

        public IntIntPair(int first, int second)
        {
            this.first = first;
            this.second = second;
        }
    }

    [Serializable]
    public class StringPair : Serializable<StringPair>
    {
        public string first;
        public string second;
    }

    [Serializable]
    public class StringINTPair : Serializable<StringINTPair>
    {
        public string uid;
        /// <summary>
        /// In a RandomContainer's list this is a pick weight, and weight 0 is never chosen. In
        /// chest rewards it is an amount that is summed per uid.
        /// </summary>
        public int weight;

        public StringINTPair(string uid, int weight)
        {
            this.uid = uid;
            this.weight = weight;
        }

        public StringINTPair(StringINTPair other)
        {
            uid = other.uid;
            weight = other.weight;
        }
    }

    /// <summary>
    /// A move uid with two numbers: the owned count (first) and the level (second).
    /// </summary>
    [Serializable]
    public class StringIntIntPair : Serializable<StringIntIntPair>
    {
        public string uid;
        public int first;
        public int second;

        public StringIntIntPair(string uid, int first, int second)
        {
            this.uid = uid;
            this.first = first;
            this.second = second;
        }
    }
}
