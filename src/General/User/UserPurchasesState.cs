/*
 * Keeps the user's recent payment amounts and prices an adaptive offer from them. AddPayment keeps
 * up to the newest ten amounts in a queue, and GetADOfferCost picks a price according to
 * adaptiveProfitLevel from the most frequent, newest or largest amount. The helpers truncate each
 * amount to a whole number before using it and return -1 when no payments are held. The queue and
 * level are NonSerialized, so binary serialization keeps only the two dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TypeDefs.Utils;

namespace TypeDefs.General.User
{
    [System.Serializable]
    public class UserPurchasesState : Serializable<UserPurchasesState>
    {
        public DateTime lastPurchase;
        public DateTime vipEnd;

        /// <summary>
        /// Not restored by binary deserialization, which leaves it null; the helpers check for null
        /// for this reason.
        /// </summary>
        [NonSerialized]
        public Queue<float> paymentsInDollars;
        [NonSerialized]
        public int adaptiveProfitLevel;

        public UserPurchasesState()
        {
            paymentsInDollars = new Queue<float>();
            adaptiveProfitLevel = 1;
        }

        /// <summary>
        /// When ten amounts are already held, the oldest is dropped first, so this method never
        /// grows the queue past ten.
        /// </summary>
        public void AddPayment(float amount)
        {
            if (paymentsInDollars.Count >= 10)
            {
                paymentsInDollars.Dequeue();
            }
            paymentsInDollars.Enqueue(amount);
        }

        /// <summary>
        /// The level is clamped to 1–10 first. Level 1 takes the smaller of Frequent and Last,
        /// level 2 the larger, and every higher level takes Max. For example, payments 4.99, 4.99
        /// and 9.99 truncate to 4, 4 and 9, giving 4 at level 1 and 9 at levels 2 and above. With
        /// no payments, every level returns -1.
        /// </summary>
        public float GetADOfferCost()
        {
            ClampProfitLevel();

            switch (adaptiveProfitLevel)
            {
                case 1:
                    {
                        float f = Frequent();
                        float l = Last();
                        return Math.Min(f, l);
                    }
                case 2:
                    {
                        float f = Frequent();
                        float l = Last();
                        return Math.Max(f, l);
                    }
                case 3:
                    {
                        return Max();
                    }
                default:
                    {
                        return Max();
                    }
            }
        }

        /// <summary>
        /// A lastPurchase still at default(DateTime), which is DateTime.MinValue, means no recorded
        /// purchase.
        /// </summary>
        public bool IsPayingUser()
        {
            return lastPurchase != default(DateTime);
        }

        private void ClampProfitLevel()
        {
            if (adaptiveProfitLevel > 10)
            {
                adaptiveProfitLevel = 10;
            } 
            if (adaptiveProfitLevel < 1)
            {
                adaptiveProfitLevel = 1;
            }
        }

        /// <summary>
        /// Averages the truncated amounts, so 4.99 and 9.99 give (4 + 9) / 2 = 6.5.
        /// </summary>
        private float Average()
        {
            if (paymentsInDollars != null && paymentsInDollars.Count > 0)
            {
                float sum = 0f;
                foreach (float paym in paymentsInDollars)
                {
                    int pay = (int)paym;
                    sum += pay;
                }
                float avrg = sum/paymentsInDollars.Count;
                return avrg;
            }
            return -1;
        }

        /// <summary>
        /// Returns the largest truncated amount, starting from 0.
        /// </summary>
        private float Max()
        {
            if (paymentsInDollars != null && paymentsInDollars.Count > 0)
            {
                float max = 0f;
                foreach (float paym in paymentsInDollars)
                {
                    int pay = (int)paym;
                    if (pay > max)
                    {
                        max = pay;
                    }
                }
                return max;
            }
            return -1;
        }

        /// <summary>
        /// The newest kept payment, at the back of the queue, truncated like Average.
        /// </summary>
        private float Last()
        {
            if (paymentsInDollars != null && paymentsInDollars.Count > 0)
            {
                return (int)paymentsInDollars.Last();
            }
            return -1;
        }

        /// <summary>
        /// Counts each truncated amount and returns the one seen most often; for example, 4, 9 and
        /// 4 give 4. Because the comparison is strict, a tie goes to whichever tied value the
        /// dictionary enumerates first.
        /// </summary>
        private float Frequent()
        {
            if (paymentsInDollars != null && paymentsInDollars.Count > 0)
            {
                Dictionary<float, int> dict = new Dictionary<float, int>();
                foreach (float paym in paymentsInDollars)
                {
                    int pay = (int)paym;
                    if (dict.ContainsKey(pay))
                    {
                        dict[pay] = dict[pay] + 1;
                    }
                    else
                    {
                        dict.Add(pay, 1);
                    }
                }

                float frequentValue = 0;
                int maxWeight = 0;
                foreach (KeyValuePair<float, int> pair in dict)
                {
                    if (pair.Value > maxWeight)
                    {
                        maxWeight = pair.Value;
                        frequentValue = pair.Key;
                    }
                }

                return frequentValue;
            }
            return -1;
        }
    }
}
