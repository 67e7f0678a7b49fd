/*
 * Checks the activity types: a Task's progress toward its goal and its one-time reward,
 * Achievement levels found by index or by progress, and the per-type store in UserAchievements. It
 * also checks weekly challenge windows. Those expectations are computed from DateTime.UtcNow, so
 * they follow the day of the run.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Activities;
using TypeDefs.Activities.Achievs;
using TypeDefs.Challenge;
using TypeDefs.Resources;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    public class ActivitiesTests
    {
        /// <summary>
        /// The goal is the progress Resource's maxCount, with counting starting from 0.
        /// </summary>
        static Task NewTask(int goal)
        {
            return new Task() { uid = "WIN_3", progress = new Resource(ResType.TASK, 0, goal), reward = new List<Resource>() { new Resource(ResType.GOLD, 50, -1) } };
        }

        [Fact]
        public void TaskProgressesToDoneAndPaysItsRewardOnce()
        {
            Task task = NewTask(3);
            Assert.Null(task.GetReward());
            // Adding 0 reports no change. 0 + 2 stays below 3, and one more reaches 3 and marks
            // the task done.
            Assert.False(task.UpdateProgress(0));
            Assert.True(task.UpdateProgress(2));
            Assert.False(task.done);
            Assert.True(task.UpdateProgress(1));
            Assert.True(task.done);

            List<Resource> reward = task.GetReward();
            Assert.Equal(50, Assert.Single(reward).count);
            // A second claim returns null, so the reward is paid once.
            Assert.Null(task.GetReward());
        }

        [Fact]
        public void TaskRefusesProgressAfterDone()
        {
            Task task = NewTask(5);
            // SetProgress sets the count outright, so it can drop from 4 to 1. 7 passes the goal
            // of 5, and after that both setters refuse and the count stays 7.
            Assert.True(task.SetProgress(4));
            Assert.True(task.SetProgress(1));
            Assert.Equal(1, task.progress.count);
            Assert.True(task.SetProgress(7));
            Assert.True(task.done);
            Assert.False(task.SetProgress(0));
            Assert.False(task.UpdateProgress(1));
            Assert.Equal(7, task.progress.count);
        }

        static Achievement Level(int level, int from, int to)
        {
            return new Achievement() { type = "WINS", level = level, progress = new Resource(ResType.TASK, from, to), reward = new List<Resource>() { new Resource(ResType.GEMS, level * 10, -1) } };
        }

        [Fact]
        public void AchievementLevelsAreFoundByNumberAndProgress()
        {
            AchievementInfo info = new AchievementInfo() { type = "WINS", levels = new List<Achievement>() { Level(1, 0, 10), Level(2, 10, 50), Level(3, 50, 100) } };

            // Indexes past the end give the last level (5 gives level 3), and an empty info gives
            // null.
            Assert.Equal(1, info.GetLevel(0).level);
            Assert.Equal(2, info.GetLevel(2).level);
            Assert.Equal(3, info.GetLevel(5).level);
            Assert.Null(new AchievementInfo().GetLevel(1));

            // A range starts at its progress count, so 10 is already level 2; values beyond the
            // last range stay on level 3.
            Assert.Equal(1, info.GetLevelByProgress(9).level);
            Assert.Equal(2, info.GetLevelByProgress(10).level);
            Assert.Equal(3, info.GetLevelByProgress(500).level);

            // The copy gets its own progress and reward objects, so edits leave the catalogue's
            // level 2 at 10 and 20.
            Achievement copy = new Achievement(info.GetLevel(2));
            copy.progress.count = 99;
            copy.reward[0].count = 1;
            Assert.Equal(10, info.GetLevel(2).progress.count);
            Assert.Equal(20, info.GetLevel(2).reward[0].count);

            UserAchievements user = new UserAchievements();
            // Null is ignored, and a later achievement of the same type replaces the earlier one.
            user.AddAchievement(null);
            Assert.Null(user.Get("WINS"));
            user.AddAchievement(info.GetLevel(1));
            user.AddAchievement(copy);
            Assert.Same(copy, user.Get("WINS"));
            Assert.Null(user.Get("LOSSES"));
        }

        static ChallengeEventInfo Weekly(params IntIntPair[] startDuration)
        {
            return new ChallengeEventInfo() { type = ChallengeInfo.ChallengeType.BRAWL, startDuration = new List<IntIntPair>(startDuration) };
        }

        [Fact]
        public void ChallengeWindowsFollowTheWeekday()
        {
            DateTime today = DateTime.UtcNow.Date;
            int weekday = (int)today.DayOfWeek;
            // DayOfWeek gives Sunday as 0. Adding 6 modulo 7 steps back one day, so Sunday's
            // yesterday is 6.
            int yesterday = (weekday + 6) % 7;

            ChallengeInfo current = Weekly(new IntIntPair(weekday, 24)).GetChallengeInfo();
            Assert.Equal(today, current.starTime);
            Assert.Equal(today.AddDays(1), current.endTime);

            // Each pair is a weekday and a length in hours. The 1-hour window from yesterday is
            // over, but the 48-hour one runs until tomorrow's midnight.
            ChallengeInfo running = Weekly(new IntIntPair(yesterday, 1), new IntIntPair(yesterday, 48)).GetChallengeInfo();
            Assert.Equal(today.AddDays(-1), running.starTime);
            Assert.Equal(today.AddDays(1), running.endTime);

            // A 24-hour window from yesterday ends at today's midnight and counts as finished.
            Assert.Null(Weekly(new IntIntPair(yesterday, 24)).GetChallengeInfo());
        }

        [Fact]
        public void NextChallengeOnTodaysWeekdayIsAWeekAway()
        {
            DateTime today = DateTime.UtcNow.Date;
            int weekday = (int)today.DayOfWeek;

            // Even while today's window runs, the next start on today's weekday is seven days
            // away. Of starts 2 and 5 days ahead, the earlier one is returned.
            Assert.Equal(today.AddDays(7), Weekly(new IntIntPair(weekday, 24)).GetNextChallenge().starTime);
            Assert.Equal(today.AddDays(2), Weekly(new IntIntPair((weekday + 2) % 7, 24), new IntIntPair((weekday + 5) % 7, 24)).GetNextChallenge().starTime);
            Assert.Null(Weekly().GetNextChallenge());

            BrawlSettingsInfo brawl = BrawlSettingsInfo.GetDefaultBrawlSettingsInfo();
            Assert.Equal(6, brawl.brawlSize);
            Assert.Empty(brawl.battleRewardList);
        }
    }
}
