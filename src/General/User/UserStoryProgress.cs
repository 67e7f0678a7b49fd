/*
 * Tracks a user's place in a story: the story uid, difficulty, quest index and two reward flags.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.General.User
{
    [System.Serializable]
    public class UserStoryProgress : Serializable<UserStoryProgress>
    {
        public string storyUID { get; set; }
        public int diffuculty { get; set; }
        public int questIndex { get; set; }
        public bool unclaimedQuestReward { get; set; }
        public bool chestClaimed { get; set; }
        
        /// <summary>
        /// Switches to the given story and resets difficulty, quest index and both flags to their
        /// starting values.
        /// </summary>
        public void NewStory(string uid)
        {
            storyUID = uid;
            diffuculty = 0;
            questIndex = 0;
            unclaimedQuestReward = false;
            chestClaimed = false;
        }

        public override string ToString()
        {
            return
                string.Format("Story progress: Story: {0} quest: {1} chestClaimed: {2} claimedReward: {3}", storyUID,
                    questIndex, chestClaimed, unclaimedQuestReward);
        }
    }
}
