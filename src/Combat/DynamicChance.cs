/*
 * Rolls a percentage chance whose odds shift within a window of _length rolls so that successes
 * track the base rate. The target for each window is _max = base * length / 100 successes. Each
 * miss raises the next roll's odds and each success lowers them, and the counters reset when a new
 * window starts.
 */
using System;

namespace TypeDefs.Combat
{
    public class DynamicChance
    {
        static Random _rnd = new Random();

        private int _baseChance;
        private float _max;
        private int _goods;

        private int _tries;
        private int _turn;

        private float _distributionCoef;
        private float _k = 1f;
        private float _length = 5f;


        /// <summary>
        /// CombatCharacter passes the modifier value, then i as the length and d as k.
        /// </summary>
        public DynamicChance(int b, float length, float k)
        {
            _baseChance = b;
            _length = length;
            if (_length <= 0) { _length = 1; }

            _k = k;
            if (_k <= 0) { _k = 1f; }
            

            _max = _baseChance * _length * 0.01f;
            _goods = 0;
            _tries = 0;

            _turn = 1;
            _distributionCoef = 1f;
        }

        /// <summary>
        /// Example: base 20, length 5 and k 1 give _max 1. The first roll has p = 1 / 5 = 0.2;
        /// after misses, p rises to 1/4, 1/3, 1/2 and finally 1. After a success p is 0 for the
        /// rest of the window. k above 1 boosts p while successes lag. antiChance subtracts
        /// percentage points, and the roll fails outright when it reaches the base.
        /// </summary>
        public bool Chance(int antiChance = 0)
        {
            if (_baseChance - antiChance <= 0)
            {
                return false;
            }

            float rndVal = (float)_rnd.NextDouble();
            // Once past the length, a new window starts.
            if (_turn > _length)
            {
                _goods = _tries = 0;
                _turn = 1;
            }

            _distributionCoef = (float)Math.Pow(_k, (_max - _goods));
            float p = ((_max - _goods) / (_length - _tries)) * _distributionCoef;
            if ( p > 1 )
            {
                p = 1;
            }

            p -= antiChance * 0.01f;
            bool res = rndVal <= p;

            if ( res)
            {
                _goods++;
            }
            _turn++;
            _tries++;
            return res;
        }
    }
}
