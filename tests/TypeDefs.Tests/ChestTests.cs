/*
 * Checks the chest types. Unbox rolls resources and copies fixed lists, RandomContainer picks
 * distinct weighted entries and splits a total among them, and ChestContent merges rewards list by
 * list. ChestInfoCollection keeps per-league tables with fallback, timers and base weights.
 * ChestSlot's open and timer state and the consumables catalogue are checked as well. Random
 * results are drawn many times and checked against bounds rather than exact values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TypeDefs.Consumables;
using TypeDefs.Resources;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    using Gear = TypeDefs.Craft.Gear;

    public class ChestTests
    {
        [Fact]
        public void UnboxedResourcesStayInRangeAndReachBothEnds()
        {
            // Gold is rolled from 2 to 4 inclusive. GEMS, with both bounds 0, does not appear,
            // since the reward holds a single entry.
            ChestInfo chest = new ChestInfo() { type = ChestInfo.ChestType.C, ress = new List<Resource>() { new Resource(ResType.GOLD, 2, 4), new Resource(ResType.GEMS, 0, 0) }, characters = new List<string>() { "ROGUE" }, skinChance = 15 };
            HashSet<int> seen = new HashSet<int>();
            for (int i = 0; i < 200; i++)
            {
                ChestContent content = chest.Unbox();
                Resource gold = content.reward.ress.Single();
                Assert.Equal(ResType.GOLD, gold.type);
                Assert.InRange(gold.count, 2, 4);
                seen.Add(gold.count);
            }
            // Over 200 rolls, both ends and the middle are expected to come up.
            Assert.Equal(new HashSet<int>() { 2, 3, 4 }, seen);

            ChestContent last = chest.Unbox();
            Assert.Equal(ChestInfo.ChestType.C, last.type);
            Assert.Equal(new List<string>() { "ROGUE" }, last.reward.characters);
            Assert.Equal(15, last.skinChance);
            // Characters and skinChance are copied as given, and lists the chest does not define
            // stay null.
            Assert.Null(last.reward.sms);
            Assert.Null(last.reward.consums);
        }

        [Fact]
        public void RandomContainerSplitsItsTotalAmongDistinctPicks()
        {
            // Z has weight 0 and is never chosen.
            List<StringINTPair> from = new List<StringINTPair>() { new StringINTPair("A", 1), new StringINTPair("B", 3), new StringINTPair("C", 2), new StringINTPair("Z", 0) };
            RandomContainer container = new RandomContainer() { min = 2, max = 3, totalMin = 7, totalMax = 10, chooseFrom = from };
            for (int i = 0; i < 100; i++)
            {
                // Each run picks 2 or 3 distinct uids whose weights sum to 7 to 10. The first pick
                // may carry more than the rest, which all share one value.
                List<StringINTPair> content = container.GetContent();
                Assert.InRange(content.Count, 2, 3);
                Assert.Equal(content.Count, content.Select(p => p.uid).Distinct().Count());
                Assert.DoesNotContain(content, p => p.uid == "Z");
                Assert.InRange(content.Sum(p => p.weight), 7, 10);
                Assert.True(content[0].weight >= content[content.Count - 1].weight);
                Assert.True(content.Skip(1).All(p => p.weight == content[1].weight));
            }
            // Picking leaves the source list with its four entries.
            Assert.Equal(4, from.Count);

            RandomContainer small = new RandomContainer() { min = 3, max = 3, totalMin = 0, totalMax = 1, chooseFrom = new List<StringINTPair>() { new StringINTPair("A", 1), new StringINTPair("B", 1) } };
            // Three picks are asked for but only two entries exist, so two come back. Each gets
            // weight 1 even though the total is 0 or 1.
            List<StringINTPair> two = small.GetContent();
            Assert.Equal(2, two.Count);
            Assert.All(two, p => Assert.Equal(1, p.weight));
            // Without a chooseFrom list the result is empty.
            Assert.Empty(new RandomContainer() { min = 1, max = 1 }.GetContent());

            ChestInfo chest = new ChestInfo() { sms = new List<RandomContainer>() { small, null, small }, consums = container };
            // The null container is skipped. The two runs of small are appended without merging,
            // giving 4 entries, and a chest with no resources yields an empty list.
            ChestContent boxed = chest.Unbox();
            Assert.Equal(4, boxed.reward.sms.Count);
            Assert.InRange(boxed.reward.consums.Count, 2, 3);
            Assert.Empty(boxed.reward.ress);
        }

        [Fact]
        public void ChestContentMergesEachListByItsOwnRule()
        {
            Gear sword = new Gear(Guid.NewGuid(), new List<Character.Modifier>(), Gear.Rarity.RARE, "sword", null, null, null);
            ChestContent content = new ChestContent();
            content.AddRess(new List<Resource>() { new Resource(ResType.GOLD, 10, -1) });
            content.AddSms(new List<StringINTPair>() { new StringINTPair("STAB", 1) });
            content.AddConsums(new List<StringINTPair>() { new StringINTPair("POTION", 2) });
            content.AddGears(new List<Gear>() { sword });
            content.AddCharacters(new List<string>() { "ROGUE" });
            content.AddChests(new List<ChestInfo.ChestType>() { ChestInfo.ChestType.A });
            content.AddSkins(new List<StringPair>() { new StringPair() { first = "ROGUE", second = "shadow" } });

            ChestContent other = new ChestContent();
            other.AddRess(new List<Resource>() { new Resource(ResType.GOLD, 5, -1), new Resource(ResType.GEMS, 1, -1) });
            other.AddSms(new List<StringINTPair>() { new StringINTPair("STAB", 2), new StringINTPair("stab", 1) });
            other.AddConsums(new List<StringINTPair>() { new StringINTPair("POTION", 3) });
            other.AddGears(new List<Gear>() { sword, new Gear(sword) });
            other.AddCharacters(new List<string>() { "ROGUE", "KNIGHT" });
            other.AddChests(new List<ChestInfo.ChestType>() { ChestInfo.ChestType.A });
            other.AddSkins(new List<StringPair>() { new StringPair() { first = "ROGUE", second = "shadow" }, new StringPair() { first = "ROGUE", second = "gold" } });

            content.Add(other);
            content.Add(null);
            // Resources add up by type: gold 10 + 5 = 15, and gems join at 1. Moves and
            // consumables add weights by exact uid, so STAB and stab stay apart.
            Assert.Equal(new[] { 15, 1 }, content.reward.ress.Select(r => r.count));
            Assert.Equal(new[] { "STAB,3", "stab,1" }, content.reward.sms.Select(p => p.uid + "," + p.weight));
            Assert.Equal(5, content.reward.consums.Single().weight);
            // Characters and skins drop repeats, but chest types do not (A twice gives 2). Gears
            // end with 2 entries, and merging null changes nothing.
            Assert.Equal(2, content.reward.gears.Count);
            Assert.Equal(new[] { "ROGUE", "KNIGHT" }, content.reward.characters);
            Assert.Equal(2, content.reward.chests.Count);
            Assert.Equal(2, content.reward.skins.Count);
        }

        static ChestInfoCollection Collection()
        {
            // There are two timers for B, 3600 then 60, and a base cycle that contains a null
            // entry.
            List<ChestTypeIntPair> timers = new List<ChestTypeIntPair>() { new ChestTypeIntPair(ChestInfo.ChestType.B, 3600), new ChestTypeIntPair(ChestInfo.ChestType.B, 60) };
            List<ChestTypeIntPair> cycle = new List<ChestTypeIntPair>() { new ChestTypeIntPair(ChestInfo.ChestType.B, 3), null, new ChestTypeIntPair(ChestInfo.ChestType.C, 1) };
            return new ChestInfoCollection(cycle, new List<ChestTypeIntPair>(), null, null, timers, ChestInfo.ChestType.A, 2, 0.5f);
        }

        [Fact]
        public void ChestTablesFallBackToLowerLeagues()
        {
            ChestInfoCollection chests = Collection();
            ChestInfo bronzeB = new ChestInfo() { type = ChestInfo.ChestType.B };
            Assert.True(chests.AddChestInfoLeague(new ChestInfoLeague() { leagueID = 0, chests = new List<ChestInfo>() { bronzeB, new ChestInfo() { type = ChestInfo.ChestType.B }, new ChestInfo() { type = ChestInfo.ChestType.C } } }));
            Assert.True(chests.AddChestInfoLeague(new ChestInfoLeague() { leagueID = 2, chests = new List<ChestInfo>() { new ChestInfo() { type = ChestInfo.ChestType.C } } }));
            Assert.False(chests.AddChestInfoLeague(new ChestInfoLeague() { leagueID = 2, chests = new List<ChestInfo>() }));
            Assert.False(new ChestInfoCollection().AddChestInfoLeague(new ChestInfoLeague() { leagueID = 0, chests = new List<ChestInfo>() }));

            // League 3 has no table and league 2 has no B, so the lookup falls back to league 0.
            // There, the first B added is the one kept, and X exists in no league.
            Assert.Same(bronzeB, chests.GetInfoLeagueType(3, ChestInfo.ChestType.B));
            // GetInfoLeague's table is indexed by the chest type's number.
            Assert.Same(chests.GetInfoLeague(2)[(int)ChestInfo.ChestType.C], chests.GetInfoLeagueType(2, ChestInfo.ChestType.C));
            Assert.Null(chests.GetInfoLeagueType(3, ChestInfo.ChestType.X));
            // League 0 gives 2 chests from three entries because both B entries share one slot.
            // League 1 was never added and gives null, with no fallback.
            Assert.Equal(2, chests.GetChestsLeague(0).Count);
            Assert.Null(chests.GetChestsLeague(1));

            // The first timer for a type wins, so B reads 3600; a type without a timer gives null.
            Assert.Equal(3600, chests.GetTimerForType(ChestInfo.ChestType.B).data);
            Assert.Null(chests.GetTimerForType(ChestInfo.ChestType.C));

            // The clone drops the null entry and copies the pairs, so changing it leaves the
            // stored weight at 3. Passing true gives null here.
            List<ChestTypeIntPair> cycle = chests.CloneBaseWeights(false);
            Assert.Equal(2, cycle.Count);
            cycle[0].data = 99;
            Assert.Equal(3, chests.CloneBaseWeights(false)[0].data);
            Assert.Null(chests.CloneBaseWeights(true));
        }

        [Fact]
        public void ChestSlotsTellWhatCanBeOpenedAndTimeDown()
        {
            ChestSlot free = new ChestSlot(0, ChestInfo.ChestType.A);
            // Type A is the free chest. It opens once its stack count reaches 1 and does not
            // report an unopened chest.
            Assert.True(ChestSlot.IsFreeChest(free));
            Assert.False(free.CanGetContent);
            free.stacks.data = 1;
            Assert.True(free.CanGetContent);
            Assert.False(free.HasUnoppenedChest);

            ChestSlot stack = new ChestSlot(1, ChestInfo.ChestType.S_2);
            stack.stacks.data = 3;
            stack.openedChests = 2;
            // S_2 is cumulative. With 3 stacks, 2 opened leaves one unopened and blocks the
            // content, while 3 opened allows it.
            Assert.True(ChestSlot.IsCummulativeChest(stack));
            Assert.False(stack.CanGetContent);
            Assert.True(stack.HasUnoppenedChest);
            stack.openedChests = 3;
            Assert.True(stack.CanGetContent);
            Assert.False(stack.HasUnoppenedChest);

            ChestSlot plain = new ChestSlot(2, ChestInfo.ChestType.C);
            // A plain chest can be opened once openedChests is 1.
            Assert.False(plain.CanGetContent);
            plain.openedChests = 1;
            Assert.True(plain.CanGetContent);
            Assert.False(ChestSlot.IsCummulativeChest((ChestSlot)null));

            // With no times set, remainedTime is -1. With a one-hour window it reads about 3600
            // seconds, and SpeedUp(600) takes 600 off while startTime and endTime stay one hour
            // apart.
            plain.UpdateRemainedTime();
            Assert.Equal(-1, plain.remainedTime);
            plain.startTime = DateTime.UtcNow;
            plain.endTime = plain.startTime.AddHours(1);
            plain.UpdateRemainedTime();
            Assert.InRange(plain.remainedTime, 3590, 3600);
            plain.SpeedUp(600);
            Assert.InRange(plain.remainedTime, 2990, 3000);
            Assert.Equal(TimeSpan.FromHours(1), plain.endTime - plain.startTime);
        }

        [Fact]
        public void ConsumableCatalogueKeepsTheFirstEntryAndListsByLeague()
        {
            ConsumablesCollection consums = new ConsumablesCollection();
            ConsumableInfo potion = new ConsumableInfo() { data = new ConsumableData() { uid = "POTION" }, league = 1 };
            // Add keeps the first entry for a uid and returns false for a repeat.
            Assert.True(consums.Add("POTION", potion));
            Assert.False(consums.Add("POTION", new ConsumableInfo() { data = new ConsumableData() { uid = "POTION" }, league = 2 }));
            consums.Add("BOMB", new ConsumableInfo() { data = new ConsumableData() { uid = "BOMB" }, league = 2 });
            consums.Add("BROKEN", new ConsumableInfo() { league = 1 });

            Assert.Same(potion, consums.Get("POTION"));
            Assert.Null(consums.Get(""));
            Assert.Null(consums.Get("SCROLL"));
            Assert.True(consums.Contains("BOMB"));
            // League lists match the league exactly and leave out an entry without data.
            Assert.Equal(new List<string>() { "POTION" }, consums.GetConsForLeague(1));
            Assert.Equal(new List<string>() { "BOMB" }, consums.GetConsForLeague(2));
        }
    }
}
