/*
 * Bot configuration: battle count, difficulty coefficients, timers and three AIType profiles
 * (easy, normal and hard). Each profile lists character templates. AICharacterInfo is the only
 * class here with behaviour: it draws random consumable uids from its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TypeDefs.Utils;

namespace TypeDefs.Combat.AI
{
    [System.Serializable]
    public class AIInfo : Serializable<AIInfo>
    {
        public int easyBattleAmount { get; set; }
        public float difficulty_k1  { get; set; }
        public float difficulty_k2  { get; set; }
        public float easyBot_k      { get; set; }

        public AITimers timers { get; set; }

        public AIType easyAI    { get; set; }
        public AIType normalAI  { get; set; }
        public AIType hardAI    { get; set; }
    }

    [System.Serializable]
    public class AITimers : Serializable<AITimers>
    {
        public double startTimeSec          { get; set; }
        public double selectOpponentTimeSec { get; set; }
        public double actionTimeMinSec      { get; set; }
        public double actionTimeMaxSec      { get; set; }
    }


    [System.Serializable]
    public class AIType : Serializable<AIType>
    {
        public int minMovesPerTurn { get; set; }
        public int maxMovesPerTurn { get; set; }
        public double specialsLvlCoef { get; set; }
        public int consumAmount { get; set; }
        public string playerNames { get; set; }
        public List<AICharacterInfo> characters { get; set; }
    }


    [System.Serializable]
    public class AICharacterInfo : Serializable<AICharacterInfo>
    {
        [NonSerialized]
        private readonly System.Random _rnd = new System.Random();

        public string uid { get; set; } = null;
        public List<string> skins { get; set; } = null;

        public List<string> sms { get; set; } = null;
        public List<string> consumables { get; set; } = null;
        public List<string> gears { get; set; } = null;

        /// <summary>
        /// Draws amount uids with replacement, so the same consumable can appear more than once:
        /// amount 3 from [a, b] might give [b, b, a]. Returns an empty list when consumables is
        /// null or empty, or when amount is zero or negative.
        /// </summary>
        public List<string> GetRandomConsumables(int amount)
        {
            List<string> result = new List<string>();

            if(consumables != null && consumables.Count > 0)
            {
                for (int i = 0; i < amount; i++)
                {
                    int index = _rnd.Next(consumables.Count);
                    result.Add(consumables[index]);
                }
            }

            return result;
        }
    }
}
