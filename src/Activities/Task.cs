/*
 * A mission task that tracks a progress resource toward its maxCount, marks itself done once that
 * is reached, and then hands out its reward once.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Activities
{
    [Serializable]
    public class Task : Serializable<Task>
    {
        public string uid { get; set; }
        public Resource progress { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public List<Resource> reward { get; set; }

        public bool done { get; set; }

        /// <summary>
        /// Adds delta, which may be negative; a zero delta or a done task returns false and changes
        /// nothing. From count 8 of 10, delta 3 gives 11 and sets done, after which further updates
        /// are refused.
        /// </summary>
        public bool UpdateProgress(int delta)
        {
            if (done) return false;

            if (delta == 0)
            {
                return false;
            }

            progress.count += delta;
            
            if(progress.count >= progress.maxCount)
            {
                done = true;
            }

            return true;
        }

        public bool SetProgress(int newProgress)
        {
            if (done) return false;

            progress.count = newProgress;
            if (progress.count >= progress.maxCount)
            {
                done = true;
            }

            return true;
        }

        /// <summary>
        /// Clears reward as it returns it, so a second call on a done task returns null.
        /// </summary>
        public List<Resource> GetReward()
        {
            if (done)
            {
                List<Resource> tmp = reward;
                reward = null;
                return tmp;
            }
            else { return null; }
        }

        public override string ToString()
        {
            return string.Format("Task [{0}, progress: {1} / {2}, reward: {3}]", uid, progress.count, progress.maxCount, reward);
        }
    }
}
