/*
 * Holds achievement definitions and a player's achievement state. AchievementsData lists one
 * AchievementInfo per achievement type. Each AchievementInfo holds Achievement levels, picked
 * either by a 1-based level number clamped to the list or by which level's progress range holds a
 * given count. UserAchievements keeps at most one Achievement per type, replacing it on each new
 * add, and looks it up by that type string.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Activities.Achievs
{
    [Serializable]
    public class AchievementsData : Serializable<AchievementsData>
    {
        public List<AchievementInfo> info { get; set; }
    }

    [Serializable]
    public class AchievementInfo : Serializable<AchievementInfo>
    {
        public string type { get; set; }
        public List<Achievement> levels { get; set; }

        /// <summary>
        /// Takes a 1-based level and clamps it to the list. With three levels, 0 becomes index -1
        /// and yields the first, 5 becomes index 4 and yields the last, and 2 yields index 1.
        /// Returns null only when there are no levels.
        /// </summary>
        public Achievement GetLevel(int level)
        {
            --level;
            if (levels == null || levels.Count == 0) {
                return null;
            }
            else if (level < 0)
            {
                return levels[0];
            }
            else if (level >= levels.Count)
            {
                return levels[levels.Count - 1];
            }
            return levels[level];
        }

        /// <summary>
        /// Returns the first level whose progress count is at most the given value and whose
        /// maxCount is above it, a half-open range. With ranges [0,10) and [10,25), progress 12
        /// picks the second, while 30 and -1 match none and fall back to the last level.
        /// </summary>
        public Achievement GetLevelByProgress(int progress)
        {
            if (null != levels && levels.Count > 0)
            {

                foreach (var a in levels)
                {
                    if (a != null && a.progress != null)
                    {
                        if (a.progress.count <= progress && a.progress.maxCount > progress)
                        {
                            return (a);
                        }
                    }
                }
                return levels [levels.Count - 1];
            }
            return null;
        }
    }

    [Serializable]
    public class Achievement : Serializable<Achievement>
    {
        public string type { get; set; }
        public int level { get; set; }
        public List<TypeDefs.Resources.Resource> reward { get; set; }
        public TypeDefs.Resources.Resource progress { get; set; }

        public int consumedReward { get; set; }

        public Achievement() { }

        /// <summary>
        /// Deep copy: each reward Resource and the progress get new instances, so changing the copy
        /// leaves the source's resources untouched.
        /// </summary>
        public Achievement(Achievement other)
        {
            type = other.type;
            level = other.level;
            reward = new List<TypeDefs.Resources.Resource>();
            if (other.reward != null)
            {
                foreach (var item in other.reward)
                {
                    reward.Add(new TypeDefs.Resources.Resource(item));
                }
            }

            progress = new TypeDefs.Resources.Resource(other.progress);
        }

        public override string ToString()
        {
            return string.Format("Achievement: {0} lvl: {1} progress: {2} / {3}  {4}", type, level, progress.count, progress.maxCount, consumedReward);
        }
    }

    [Serializable]
    public class UserAchievements : Serializable<UserAchievements>
    {
        public Dictionary<string, Achievement> achievs;

        /// <summary>
        /// Keyed by type, so adding a second achievement of the same type replaces the first; null
        /// input is ignored.
        /// </summary>
        public void AddAchievement(Achievement a)
        {
            if (a == null) return;
            if (null == achievs)
            {
                achievs = new Dictionary<string, Achievement>();
            }

            if (!achievs.ContainsKey(a.type))
            {
                achievs.Add(a.type, a);
            }
            else
            {
                achievs[a.type] = a;
            }
        }

        public Achievement Get(string UID)
        {
            if (!string.IsNullOrEmpty(UID) && achievs != null && achievs.ContainsKey(UID))
            {
                return (achievs[UID]);
            }
            return null;
        }
    }
}
