using System;

namespace TypeDefs.Utils
{
    public static class Utils
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// A uniformly random whole number from min to max, both included.
        /// </summary>
        public static int GetRandomBetween(int min, int max)
        {
            return _random.Next(min, max + 1);
        }
    }
}
