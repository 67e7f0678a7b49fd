/*
 * Works out weekly challenge windows and holds challenge settings. Each ChallengeEventInfo lists
 * start days paired with a duration in hours. GetChallengeInfo returns the window running now in
 * UTC, and GetNextChallenge returns the next start date. ChallengesData gathers the three event
 * configurations, brawl settings, and the win, draw and lose rewards.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Resources;
using TypeDefs.Utils;
using TypeDefs.General;

namespace TypeDefs.Challenge
{
    [Serializable]
    public class ChallengeEventInfo
    {
        public ChallengeInfo.ChallengeType type { get; set; }
        /// <summary>
        /// Each pair is a DayOfWeek number (Sunday is 0) and a duration in hours counted from that
        /// day's UTC midnight.
        /// </summary>
        public List<IntIntPair> startDuration { get; set; }
        public List<ChallengeRewardInfo> rewards { get; set; }

        /// <summary>
        /// Tries entries in order and returns the first window that contains the current UTC time,
        /// or null. A weekday matching today is checked from today's midnight. Otherwise it walks
        /// back to the latest past occurrence of that weekday, so windows longer than 24 hours are
        /// found. For (5, 48) on Saturday 10:00 UTC, it steps back to Friday 00:00, the end is
        /// Sunday 00:00, and that window is returned.
        /// </summary>
        public ChallengeInfo GetChallengeInfo()
        {
            ChallengeInfo info = new ChallengeInfo();
            info.type = type;

            DateTime curTime = DateTime.UtcNow;

            foreach (var dur in startDuration)
            {
                if ((int)curTime.DayOfWeek == dur.first)
                {
                    if (curTime < curTime.Date.AddHours(dur.second))
                    {
                        info.starTime = DateTime.UtcNow.Date;
                        info.endTime = info.starTime.AddHours(dur.second);

                        return info;
                    }
                }
                else
                {
                    info.starTime = curTime.Date;
                    while ((int)info.starTime.DayOfWeek != dur.first)
                    {
                        info.starTime = info.starTime.AddDays(-1);
                    }
                    if (curTime < info.starTime.AddHours(dur.second))
                    {
                        info.endTime = info.starTime.AddHours(dur.second);

                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks at the next seven days and sets just the start date, never the end time. The
        /// current day is not checked.
        /// </summary>
        public ChallengeInfo GetNextChallenge()
        {
            ChallengeInfo info = new ChallengeInfo();
            info.type = type;


            info.starTime = DateTime.UtcNow.Date;

            // Seven days reach every weekday once, so null comes back only when no entry holds a
            // weekday number from 0 to 6, including when the list is empty.
            for (int i = 0; i < 7; ++i)
            {
                info.starTime = info.starTime.AddDays(1);

                foreach (var dur in startDuration)
                {
                    if (dur.first == (int)info.starTime.DayOfWeek)
                    {
                        return info;
                    }
                }
            }

            return null;
        }
    }

    [Serializable]
    public class ChallengeInfo : Serializable<ChallengeInfo>
    {
        public enum ChallengeType
        {
            TEAM = 0
            , BRAWL
            , TEST_TOUR_LUCK
        }
        public ChallengeType type;
        public DateTime starTime;
        public DateTime endTime;
    }

    [Serializable]
    public class ChallengeRating : Serializable<ChallengeRating>
    {
        public List<UserInfo> top;
        public List<UserInfo> near;

        /// <summary>
        /// Starts both lists empty, so readers need no null check after construction.
        /// </summary>
        public ChallengeRating()
        {
            top = new List<UserInfo>();
            near = new List<UserInfo>();
        }
    }

    [Serializable]
    public class ChallengeRewardInfo : Serializable<ChallengeRewardInfo>
    {
        public IntIntPair range { get; set; }        // [from, to]
        public Reward reward { get; set; }
    }

    [Serializable]
    public class ChallengesData : Serializable<ChallengesData>
    {
        public BrawlSettingsInfo brawlInfo { get; set; }

        public ChallengeEventInfo teamEventInfo { get; set; }
        public ChallengeEventInfo brawlEventInfo { get; set; }
        public ChallengeEventInfo testYourLuckEventInfo { get; set; }
        public Reward win { get; set; }
        public Reward draw { get; set; }
        public Reward lose { get; set; }
    }

    [Serializable]
    public class BrawlSettingsInfo : Serializable<BrawlSettingsInfo>
    {
        public int brawlSearchTime { get; set; }
        public int brawlSize { get; set; }
        public int charLvl { get; set; }
        public int commonSMLvl { get; set; }
        public int classSMLvl { get; set; }
        public int epicSMLvl { get; set; }
        public int gemsCost { get; set; }

        public List<Reward> battleRewardList { get; set; } // battle reward multipliers

        /// <summary>
        /// brawlSearchTime is not set and stays 0; battleRewardList starts empty.
        /// </summary>
        public static BrawlSettingsInfo GetDefaultBrawlSettingsInfo()
        {
            return new BrawlSettingsInfo() { brawlSize = 6, charLvl = 5, commonSMLvl = 7, classSMLvl = 5, epicSMLvl = 2, gemsCost = 1, battleRewardList = new List<Reward>() };
        }

    }
}
