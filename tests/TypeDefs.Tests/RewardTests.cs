/*
 * Checks the Reward container: resources merged by type, deep copies, multiplying by a factor, and
 * each kind of content rendered as a delimited string. Full fills every list of a fresh reward
 * with known values so that the string asserts can be exact. Each fact starts from its own reward.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Consumables;
using TypeDefs.General;
using TypeDefs.Resources;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    using Gear = TypeDefs.Craft.Gear;

    public class RewardTests
    {
        static Reward Full()
        {
            Reward reward = new Reward();
            reward.AddRess(new List<Resource>() { new Resource(ResType.GOLD, 10, -1), new Resource(ResType.GEMS, 3, -1), new Resource(ResType.CLAN_POINTS, 5, -1) });
            reward.sms.Add(new StringINTPair("STAB", 2));
            reward.consums.Add(new StringINTPair("POTION", 1));
            reward.consums.Add(new StringINTPair("BOMB", 4));
            reward.gears.Add(new Gear(Guid.NewGuid(), new List<Character.Modifier>(), Gear.Rarity.RARE, "sword", null, null, null));
            reward.characters.Add("ROGUE");
            reward.UpdateChests(new List<ChestInfo.ChestType>() { ChestInfo.ChestType.A, ChestInfo.ChestType.C });
            reward.skins.Add(new StringPair() { first = "ROGUE", second = "shadow" });
            return reward;
        }

        [Fact]
        public void RewardCopiesMultipliesAndMergesResources()
        {
            Reward reward = Full();
            // A second GOLD adds to the existing entry (10+5=15) instead of being appended;
            // SPARES, a new type, becomes the fourth entry.
            reward.AddRes(new Resource(ResType.GOLD, 5, -1));
            Resource silver = new Resource(ResType.SPARES, 1, -1);
            reward.AddRes(silver);
            // Changing the caller's object after AddRes must not alter the reward, so the stored
            // entry is expected to be a copy.
            silver.count = 100;
            Assert.Equal(4, reward.ress.Count);
            Assert.Equal(15, reward.ress[0].count);
            Assert.Equal(1, reward.ress[3].count);

            // The copy owns separate resource, move and consumable objects: zeroing them leaves
            // the source's strings unchanged, and its gear gets new guids.
            Reward copy = new Reward(reward);
            copy.ress[0].count = 0;
            copy.sms[0].weight = 0;
            copy.consums[0].weight = 0;
            Assert.NotEqual(reward.gears[0].guid, copy.gears[0].guid);
            Assert.Equal("GOLD,15|GEMS,3|CLAN_POINTS,5|SPARES,1", reward.GetRessString());
            Assert.Equal("STAB,2", reward.GetSMSString());
            Assert.Equal("POTION,1|BOMB,4", reward.GetConsumsString());

            // UpdateChests replaces the earlier A and C with B and keeps its own list, so the D
            // added afterwards doesn't appear; the copy still holds its two chests.
            List<ChestInfo.ChestType> chests = new List<ChestInfo.ChestType>() { ChestInfo.ChestType.B };
            reward.UpdateChests(chests);
            chests.Add(ChestInfo.ChestType.D);
            Assert.Single(reward.chests);
            Assert.Equal(2, copy.chests.Count);
            // A null sms list stays null through the copy constructor.
            Assert.Null(new Reward(new Reward() { sms = null }).sms);

            // Counts are scaled with halves rounded up (15*1.5=22.5 gives 23, 3*1.5=4.5 gives 5,
            // 1*1.5 gives 2), but CLAN_POINTS stays at 5 and moves are not multiplied.
            reward.Multiply(1.5f);
            Assert.Equal("GOLD,23|GEMS,5|CLAN_POINTS,5|SPARES,2", reward.GetRessString());
            Assert.Equal("STAB,2", reward.GetSMSString());
        }

        [Fact]
        public void RewardStringsListEveryKind()
        {
            Reward reward = Full();
            // Chests are joined with commas, skins as character,skin; resources, as above, are
            // TYPE,count pairs joined by '|'.
            Assert.Equal("A,C", reward.GetChestsString());
            Assert.Equal("sword", reward.GetGearString());
            Assert.Equal("ROGUE", reward.GetCharactersString());
            Assert.Equal("ROGUE,shadow", reward.GetSkinsString());

            string text = reward.ToString();
            // ToString puts Environment.NewLine after a section header and ends the content line
            // with a literal newline character.
            Assert.Contains("CHESTS =====================" + Environment.NewLine + "A,C\n", text);
            Assert.Contains("GOLD,10|GEMS,3|CLAN_POINTS,5", text);
            Assert.Contains("ROGUE,shadow", text);

            // An empty reward returns null strings, and ToString leaves out the empty sections.
            Reward empty = new Reward();
            Assert.Null(empty.GetChestsString());
            Assert.Null(empty.GetRessString());
            Assert.DoesNotContain("CHESTS", empty.ToString());
        }
    }
}
