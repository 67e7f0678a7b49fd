/*
 * Tests the user-side types: the move collection, the inventory and the change events it raises,
 * starting profile values, naming and VIP checks, summaries built from a profile, localisation,
 * battle stats, offer pricing from payment history, black-market entries, story progress, leagues
 * and matchmaking records. Each fact creates its own profile or collection. Where events are
 * checked, a handler records each one as a string in the order it fires, and the whole list is
 * compared at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TypeDefs.Combat;
using TypeDefs.Combat.Logic;
using TypeDefs.Consumables;
using TypeDefs.General;
using TypeDefs.General.Matchmaking;
using TypeDefs.General.User;
using TypeDefs.League;
using TypeDefs.Resources;
using TypeDefs.Shop;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    using Gear = TypeDefs.Craft.Gear;

    public class UserTests
    {
        [Fact]
        public void UserSMSCollectionAddsUpgradesAndDonates()
        {
            UserSMSCollection sms = new UserSMSCollection();
            // Upgrading a move the collection doesn't hold returns -1.
            Assert.Equal(-1, sms.UpgradeSM("STAB", 1));
            // The null pair and the empty uid are skipped. WALL, added with 0, isn't counted in
            // Amount, yet GetSMLevel still reports level 1 for it.
            sms.AddSMS(new List<StringINTPair>() { new StringINTPair("STAB", 5), null, new StringINTPair("WALL", 0) });
            // Adds 2 to the existing STAB (5+2=7); because STAB already exists, its level stays 1.
            sms.AddSM("STAB", 2, 4);
            sms.AddSM("", 2);
            Assert.Equal(1, sms.Amount);
            Assert.Equal(7, sms.GetSmAmount("STAB"));
            Assert.Equal(1, sms.GetSMLevel("STAB"));
            Assert.Equal(1, sms.GetSMLevel("WALL"));

            // UpgradeSM spends the given amount and returns the new level: spending 3 of 7 leaves
            // 4 at level 2.
            Assert.Equal(2, sms.UpgradeSM("STAB", 3));
            Assert.Equal(4, sms.GetSmAmount("STAB"));
            // Spending more than is held (5 > 4) or spending 0 fails with -1, as does upgrading
            // WALL, which has no copies.
            Assert.Equal(-1, sms.UpgradeSM("STAB", 5));
            Assert.Equal(-1, sms.UpgradeSM("STAB", 0));
            Assert.Equal(-1, sms.UpgradeSM("WALL", 1));
            // The three-argument form spends 2 more (4-2=2) and returns level 2.
            Assert.Equal(2, sms.UpgradeSM("STAB", 2, 2));
            Assert.Equal(2, sms.GetSmAmount("STAB"));

            // Each Donate takes one copy: two succeed from 2 and the third fails at 0. GetUserSM
            // then shows first as the amount (0) and second as the level (2).
            Assert.True(sms.Donate("STAB"));
            Assert.True(sms.Donate("STAB"));
            Assert.False(sms.Donate("STAB"));
            StringIntIntPair stab = sms.GetUserSM("STAB");
            Assert.Equal(0, stab.first);
            Assert.Equal(2, stab.second);
            Assert.Null(sms.GetUserSM("WALL"));
            // Built from an empty dictionary, CollectedSMS reads as null.
            Assert.Null(new UserSMSCollection(new Dictionary<string, IntIntPair>()).CollectedSMS);
        }

        [Fact]
        public void InventoryHoldsResourcesAndRaisesItsEvents()
        {
            UserInventory inv = new UserInventory();
            List<string> events = new List<string>();
            // Events are recorded as '+' or '-', then the resource type, then the count.
            inv.onRessChange += (added, res) => events.Add((added ? "+" : "-") + res.type + res.count);
            Resource gold = new Resource(ResType.GOLD, 100, -1);
            // Changing gold after adding it doesn't touch the inventory, which still counts
            // 100+20=120.
            inv.AddRes(gold);
            gold.count = 1;
            inv.AddRess(new List<Resource>() { new Resource(ResType.GOLD, 20, -1), new Resource(ResType.GEMS, 5, -1) });
            Assert.Equal(120, inv.GetResCount(ResType.GOLD));
            Assert.True(inv.HasRess(new List<Resource>() { new Resource(ResType.GOLD, 120, -1), new Resource(ResType.GEMS, 5, -1) }));
            Assert.False(inv.HasRes(new Resource(ResType.GEMS, 6, -1)));
            // A type the inventory doesn't hold fails HasRes even when the count asked for is 0.
            Assert.False(inv.HasRes(new Resource(ResType.STAR, 0, -1)));

            // GEMS 5 minus 9 stops at 0 rather than going negative, and its event carries the
            // requested 9; STAR, never held, raises no event.
            inv.PayRess(new List<Resource>() { new Resource(ResType.GOLD, 30, -1), new Resource(ResType.GEMS, 9, -1), new Resource(ResType.STAR, 1, -1) });
            Assert.Equal(90, inv.GetResCount(ResType.GOLD));
            Assert.Equal(0, inv.GetResCount(ResType.GEMS));
            Assert.Equal(new[] { "+GOLD100", "+GOLD20", "+GEMS5", "-GOLD30", "-GEMS9" }, events);

            // SetRes replaces the whole entry, including its maxCount of 50.
            Assert.True(inv.SetRes(new Resource(ResType.GOLD, 7, 50)));
            Assert.Equal(50, inv.GetRes(ResType.GOLD).maxCount);
            Assert.Equal(2, inv.GetAllRess().Count);
            Assert.Null(inv.GetRes(ResType.STAR));
        }

        [Fact]
        public void InventoryTreatsNoConsumablesOrGearAsNull()
        {
            UserInventory inv = new UserInventory();
            ConsumableData potion = new ConsumableData() { uid = "POTION" };
            // A fresh inventory has no consumables, so SetConsum, which changes an existing entry,
            // fails, and so does RemoveConsumable.
            Assert.False(inv.SetConsum(new Consumable(potion, 2)));
            Assert.False(inv.RemoveConsumable("POTION"));
            Assert.Empty(inv.GetAllConsumables());

            List<int> removed = new List<int>();
            inv.onConsumChange += (added, cs) => { if (!added) removed.Add(cs.amount); };
            // Two POTION stacks merge into one of 5.
            inv.AddConsumables(new List<Consumable>() { new Consumable(potion, 2), new Consumable(potion, 3) });
            Assert.Equal(5, inv.GetConsumable("POTION").amount);
            // Asking to remove more than is held fails and leaves the amount unchanged.
            Assert.False(inv.RemoveConsumable("POTION", 6));
            Assert.True(inv.RemoveConsumable("POTION", 2));
            Assert.Equal(3, inv.GetConsumable("POTION").amount);
            Assert.True(inv.SetConsum(new Consumable(potion, 1)));
            // Without a count the whole entry is removed, and its event reports the 1 that
            // remained; afterwards SetConsum fails again. The removal events carry 2 and then 1.
            Assert.True(inv.RemoveConsumable("POTION"));
            Assert.False(inv.HasConsumable("POTION"));
            Assert.Equal(0, inv.ConsumableAmount);
            Assert.False(inv.SetConsum(new Consumable(potion, 1)));
            Assert.Equal(new[] { 2, 1 }, removed);

            Gear sword = new Gear(Guid.NewGuid(), new List<Character.Modifier>(), Gear.Rarity.RARE, "sword", null, null, null);
            // The gear list is null rather than empty while no gear is held. AddGears skips the
            // null and the repeated guid, leaving one gear.
            Assert.Null(inv.GetAllGearsList());
            inv.AddGears(new List<Gear>() { sword, null, sword });
            Assert.Equal(1, inv.GearsAmount);
            Assert.Same(sword, inv.GetGear(sword.guid));
            // RemoveGear returns the removed instance, and null on the second try.
            Assert.Same(sword, inv.RemoveGear(sword.guid));
            Assert.Null(inv.RemoveGear(sword.guid));
            // Once the last gear is gone the dictionary reads as null again.
            Assert.Null(inv.GetAllGearsDict());
        }

        [Fact]
        public void InventoryMovesAndChestSlotsGoThroughTheCollection()
        {
            UserInventory inv = new UserInventory();
            List<string> events = new List<string>();
            // Each event is recorded as the uid, the amount and the donate flag run together.
            inv.onSMSChange += (added, uid, amount, donate) => events.Add(uid + amount + donate);
            inv.AddSMS(new List<StringINTPair>() { new StringINTPair("STAB", 3) });
            // WALL is new, so the third argument sets its level to 2, unlike the existing STAB
            // earlier.
            inv.AddSM("WALL", 1, 2);
            Assert.True(inv.Donate("STAB"));
            Assert.False(inv.Donate("KICK"));
            Assert.Equal(2, inv.GetSmAmount("STAB"));
            Assert.Equal(2, inv.GetSMLevel("WALL"));
            Assert.Equal(2, inv.SMSAmount());
            // Spends the 2 STAB left after the donation; the final event list shows that UpgradeSM
            // raises no onSMSChange event.
            Assert.Equal(2, inv.UpgradeSM("STAB", 2));
            Assert.True(inv.HasSM("STAB"));
            Assert.Equal(2, inv.GetUserSM("STAB").second);
            Assert.Equal(2, inv.GetSMSCollection().Count);
            Assert.Equal(new[] { "STAB3False", "WALL1False", "STAB1True" }, events);

            // With the collection set to null, SMSAmount and GetSMLevel return -1 and Donate
            // fails.
            inv.SetCollectedSMS(null);
            Assert.Equal(-1, inv.SMSAmount());
            Assert.Equal(-1, inv.GetSMLevel("STAB"));
            Assert.False(inv.Donate("STAB"));

            ChestSlot slot = new ChestSlot(0, ChestInfo.ChestType.B) { startTime = DateTime.UtcNow, endTime = DateTime.UtcNow.AddMinutes(10) };
            // An empty gear dictionary passed in also reads as null.
            UserInventory full = new UserInventory(new Dictionary<int, Resource>(), new UserSMSCollection(), new Dictionary<string, Consumable>(), new Dictionary<Guid, Gear>(), null, new List<ChestSlot>() { slot });
            Assert.Null(full.GetAllGearsDict());
            // UpdateChestSlots recomputes remainedTime from endTime. Ten minutes out gives about
            // 600 seconds, and the range allows for time passing during the test.
            full.UpdateChestSlots();
            Assert.InRange(slot.remainedTime, 590, 600);
        }

        [Fact]
        public void NewUserHoldsStartingResourcesAndListsShortfalls()
        {
            // A new profile starts with 500 gold, 150 gems and a RATING entry of 0.
            UserProfile user = new UserProfile("imei");
            Assert.Equal(500, user.Inventory.GetResCount(ResType.GOLD));
            Assert.Equal(150, user.Inventory.GetResCount(ResType.GEMS));
            Assert.NotNull(user.Inventory.GetRes(ResType.RATING));
            Assert.Equal(0, user.Inventory.GetResCount(ResType.RATING));

            // Only the shortfall is listed: 700 wanted minus 500 held leaves 200, with maxCount
            // carrying the 500 held.
            Resource missing = Assert.Single(user.GetMissingResInfo(new Resource(ResType.GOLD, 700, 0)).ress);
            Assert.Equal(ResType.GOLD, missing.type);
            Assert.Equal(200, missing.count);
            Assert.Equal(500, missing.maxCount);
            // Requests the inventory already covers give an empty list, and for STAR, which isn't
            // held, the whole 3 is missing.
            Assert.Empty(user.GetMissingResInfo(new List<Resource>() { new Resource(ResType.GOLD, 500, 0), new Resource(ResType.GEMS, 1, 0) }).ress);
            Assert.Equal(3, user.GetMissingResInfo(new Resource(ResType.STAR, 3, 0)).ress[0].count);
        }

        [Fact]
        public void ProfileNamesVipAndSummaries()
        {
            UserProfile user = new UserProfile("imei") { ID = 42, Name = "Player123", LeagueUID = 3, FacebookID = "fb", clanUID = 7 };
            // A free change is expected for Player123 only; Player and PlayerX1 both fail.
            Assert.True(user.IsFreeNameChange());
            user.Name = "Player";
            Assert.False(user.IsFreeNameChange());
            user.Name = "PlayerX1";
            Assert.False(user.IsFreeNameChange());
            user.Name = "Ann";
            Assert.False(user.IsVip());
            // VIP holds while vipEnd lies in the future.
            user.PurchasesState.vipEnd = DateTime.UtcNow.AddDays(1);
            Assert.True(user.IsVip());
            user.Inventory.AddRes(new Resource(ResType.RATING, 250, -1));

            // The 250 added to the starting 0 RATING shows up as the summary's Rating.
            // HasSubscription turns false once SetSubscription is set to a past time.
            UserInfo info = new UserInfo(user);
            Assert.Equal(42, info.UserID);
            Assert.Equal(250, info.Rating);
            Assert.True(info.HasSubscription);
            info.SetSubscription = DateTime.UtcNow.AddMinutes(-1);
            Assert.False(info.HasSubscription);

            // The null character still produces an entry, with a null UID, rather than being
            // dropped.
            MigrateUserInfo migrate = new MigrateUserInfo(user, new List<Character.Character>() { new Character.Character("ROGUE", "Rex", 4, new Character.Modifiers(), null, 0, "shadow"), null });
            Assert.Equal(500, migrate.gold);
            Assert.Equal(250, migrate.rating);
            Assert.True(migrate.hasSubscription);
            Assert.Equal(7, migrate.clanUID);
            Assert.Equal("shadow", migrate.characters[0].skin);
            Assert.Null(migrate.characters[1].UID);

            // Requested in DE: the first HELLO entry's German text wins over the duplicate's, and
            // BYE, which has only English, maps to "empty".
            Locale locale = new Locale(new List<LocaleEntry>() {
                new LocaleEntry() { UID = "HELLO", data = new List<LocaleString>() { new LocaleString() { lang = Locale.Lang.EN, text = "Hello" }, new LocaleString() { lang = Locale.Lang.DE, text = "Hallo" } } },
                new LocaleEntry() { UID = "HELLO", data = new List<LocaleString>() { new LocaleString() { lang = Locale.Lang.DE, text = "Servus" } } },
                new LocaleEntry() { UID = "BYE", data = new List<LocaleString>() { new LocaleString() { lang = Locale.Lang.EN, text = "Bye" } } } }, Locale.Lang.DE);
            Assert.Equal("Hallo", locale.entries["HELLO"]);
            Assert.Equal("empty", locale.entries["BYE"]);
        }

        [Fact]
        public void BattleStatsCountByCombatType()
        {
            UserStats stats = new UserStats();
            ArenaProperties pvp = ArenaProperties.GetPropsForPVP();
            // A PVP win and a tutorial win make a streak of 2, and a draw resets it to 0.
            stats.Update(CombatResult.Result.WIN, pvp);
            stats.Update(CombatResult.Result.WIN, new ArenaProperties() { combatSubType = ArenaProperties.CombatSubType.TUTORIAL });
            Assert.Equal(2, stats.winStreak);
            stats.Update(CombatResult.Result.DRAW, pvp);
            Assert.Equal(0, stats.winStreak);
            stats.Update(CombatResult.Result.WIN, pvp);
            stats.Update(CombatResult.Result.LOSE, pvp);
            stats.Update(CombatResult.Result.WIN, new ArenaProperties() { combatSubType = ArenaProperties.CombatSubType.STORY });
            stats.Update(CombatResult.Result.LOSE, new ArenaProperties() { combatSubType = ArenaProperties.CombatSubType.CHALLENGE });
            stats.Update(CombatResult.Result.WIN, new ArenaProperties() { combatSubType = ArenaProperties.CombatSubType.CHALLENGE });
            stats.Update(CombatResult.Result.WIN, new ArenaProperties() { combatSubType = ArenaProperties.CombatSubType.FRIEND });

            // Nine results give 3 wins, 1 draw and 1 defeat, so not every sub-type feeds the main
            // counters; story and challenge wins are also counted apart.
            Assert.Equal(3, stats.wins);
            Assert.Equal(1, stats.draws);
            Assert.Equal(1, stats.defeats);
            Assert.Equal(0, stats.winStreak);
            Assert.Equal(1, stats.storyWins);
            Assert.Equal(1, stats.challengeWins);
            // Returns 1 for arguments (1, 1) and 0 when the arguments add up to more than the 3
            // wins.
            Assert.Equal(1, stats.GetWinsWithoutEasyAndTutor(1, 1));
            Assert.Equal(0, stats.GetWinsWithoutEasyAndTutor(3, 4));

            // The preset 5 is discarded on the next win, which starts the count again at 1; a loss
            // leaves it unchanged.
            stats.todayWins = 5;
            stats.UpdateTodayWins(CombatResult.Result.WIN);
            Assert.Equal(1, stats.todayWins);
            stats.UpdateTodayWins(CombatResult.Result.WIN);
            stats.UpdateTodayWins(CombatResult.Result.LOSE);
            Assert.Equal(2, stats.todayWins);
        }

        [Fact]
        public void OfferPriceFollowsThePaymentHistory()
        {
            UserPurchasesState state = new UserPurchasesState();
            // With no payment history the price is -1.
            Assert.Equal(-1f, state.GetADOfferCost());
            Assert.False(state.IsPayingUser());
            foreach (float pay in new[] { 9.99f, 4.99f, 19.99f, 19.99f, 5.5f }) state.AddPayment(pay);

            // Prices appear with the fraction dropped, such as 19 for a 19.99 payment, and the
            // profit level decides which payment is used.
            Assert.Equal(5f, state.GetADOfferCost());
            state.adaptiveProfitLevel = 2;
            Assert.Equal(19f, state.GetADOfferCost());
            state.AddPayment(4.99f);
            state.AddPayment(4.5f);
            state.adaptiveProfitLevel = 1;
            Assert.Equal(4f, state.GetADOfferCost());
            // Level 7 still gives 19, and GetADOfferCost itself resets a negative level to 1.
            state.adaptiveProfitLevel = 7;
            Assert.Equal(19f, state.GetADOfferCost());
            state.adaptiveProfitLevel = -3;
            state.GetADOfferCost();
            Assert.Equal(1, state.adaptiveProfitLevel);

            // The history keeps only 10 entries, and once all of them are 1.5 the price at level 3
            // is 1.
            for (int i = 0; i < 10; i++) state.AddPayment(1.5f);
            Assert.Equal(10, state.paymentsInDollars.Count);
            state.adaptiveProfitLevel = 3;
            Assert.Equal(1f, state.GetADOfferCost());
            // With lastPurchase set to now, the user counts as paying.
            state.lastPurchase = DateTime.UtcNow;
            Assert.True(state.IsPayingUser());
        }

        [Fact]
        public void BlackMarketOfferAndStoryProgress()
        {
            UserBlackMarketOffer offer = new UserBlackMarketOffer();
            // An offer with no entries set gives an empty list.
            Assert.Empty(offer.GetSMS());
            offer.entries = new List<ShopEntry>() { new ShopEntry() { uid = "STAB", type = ShopEntry.ShopEntryType.SM }, new ShopEntry() { uid = "sword", type = ShopEntry.ShopEntryType.GEAR },
                new ShopEntry() { uid = "WALL", type = ShopEntry.ShopEntryType.SM }, new ShopEntry() { uid = "POTION", type = ShopEntry.ShopEntryType.CONSUM } };
            // Filters entries by type and keeps their order.
            Assert.Equal(new[] { "STAB", "WALL" }, offer.GetSMS().Select(e => e.uid));
            Assert.Equal("sword", offer.GetGears().Single().uid);
            Assert.Equal("POTION", offer.GetConsums().Single().uid);
            // Matches uids case-sensitively; a null uid returns null.
            Assert.Same(offer.entries[2], offer.GetEntry("WALL"));
            Assert.Null(offer.GetEntry("wall"));
            Assert.Null(offer.GetEntry(null));

            UserStoryProgress story = new UserStoryProgress() { storyUID = "OLD", diffuculty = 2, questIndex = 5, unclaimedQuestReward = true, chestClaimed = true };
            // NewStory sets the new uid and clears the quest index, difficulty and both flags.
            story.NewStory("CASTLE");
            Assert.Equal("Story progress: Story: CASTLE quest: 0 chestClaimed: False claimedReward: False", story.ToString());
            Assert.Equal(0, story.diffuculty);
        }

        [Fact]
        public void LeagueIsTheHighestReachedByRating()
        {
            // Leagues are inserted out of order. GetByRating returns the league with the highest
            // ratingReq not above the rating: 250 gives league 2, exactly 300 gives league 3, and
            // 0 gives league 1.
            LeagueCollection leagues = new LeagueCollection();
            leagues.collection.Add(2, new LeagueInfo() { uid = 2, ratingReq = 100 });
            leagues.collection.Add(1, new LeagueInfo() { uid = 1, ratingReq = 0 });
            leagues.collection.Add(3, new LeagueInfo() { uid = 3, ratingReq = 300 });
            Assert.Equal(2, leagues.GetByRating(250).uid);
            Assert.Equal(3, leagues.GetByRating(300).uid);
            Assert.Equal(1, leagues.GetByRating(0).uid);
            Assert.Equal(300, leagues.Get(3).ratingReq);
            Assert.Null(leagues.Get(4));
        }

        [Fact]
        public void MatchesPartiesAndPlayersAreBuiltFromProfiles()
        {
            // A GROUP match with 2 creates teams keyed 1 and 2; a SINGLE match creates none, and
            // every match gets its own guid.
            MatchInfo match = new MatchInfo(ArenaProperties.CombatType.GROUP, ArenaProperties.CombatSubType.PVP, 2);
            Assert.Equal(new[] { 1, 2 }, match.teams.Keys);
            Assert.NotEqual(match.guid, new MatchInfo(ArenaProperties.CombatType.GROUP, ArenaProperties.CombatSubType.PVP, 0).guid);
            Assert.Empty(new MatchInfo(ArenaProperties.CombatType.SINGLE, ArenaProperties.CombatSubType.PVP, 0).teams);

            UserProfile user = new UserProfile("imei") { ID = 5, Name = "Ann", LeagueUID = 2 };
            Character.Character rogue = new Character.Character("ROGUE", "Rex", 3, new Character.Modifiers(), null);
            // ToString reports the user id, league, name and character uid.
            PlayerInfo player = new PlayerInfo(user, rogue);
            Assert.Equal("PlayerInfo: userID: 5, league: 2, name: Ann, character: ROGUE", player.ToString());

            // A party starts as CREATED and a new member as NONE. The same member object can sit
            // in the party and in a team, and it still points to the original character.
            PartyInfo party = new PartyInfo(ArenaProperties.CombatType.GROUP, ArenaProperties.CombatSubType.PVP, 3);
            Assert.Equal(PartyInfo.Status.CREATED, party.status);
            PartyPlayerInfo member = new PartyPlayerInfo(player);
            party.players.Add(member);
            match.teams[1].Add(member);
            Assert.Equal(PartyPlayerInfo.Status.NONE, member.status);
            Assert.Same(rogue, match.teams[1][0].pInfo.character);
        }
    }
}
