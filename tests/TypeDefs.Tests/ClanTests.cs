/*
 * Checks the clan types with xUnit facts: the chat and its move requests, donating and claiming
 * moves, the member roster, weekly events and event progress, chest rewards, traps, and the
 * summaries built from clan data. Each fact builds its own chat, clan or settings, so no fact
 * depends on another or on the order they run in. User and Member make profiles and roster entries
 * whose names and points come from the ID alone. RoundTrip passes a value through
 * DataContractSerializer so a fact can check what survives storage, and the combat facts use it
 * too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using TypeDefs.Character;
using TypeDefs.Clans;
using TypeDefs.Clans.Chat;
using TypeDefs.Clans.ClanData;
using TypeDefs.Clans.InfoSettings;
using TypeDefs.Consumables;
using TypeDefs.General;
using TypeDefs.Resources;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    public class ClanTests
    {
        /// <summary>
        /// Builds a profile whose name and constructor string both come from id, so a fact can make
        /// many distinct users from numbers alone. The gold checks below expect a new profile to
        /// start with 500 gold.
        /// </summary>
        static UserProfile User(long id)
        {
            return new UserProfile("imei-" + id) { ID = id, Name = "Player" + id };
        }

        /// <summary>
        /// Stores a value and reads it back as a stored or sent one is: [NonSerialized] fields are
        /// left out and no constructor runs.
        /// </summary>
        internal static T RoundTrip<T>(T value)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, value);
            // Rewinds to the start of what was just written; without this, ReadObject would start
            // at the end of the stream and find nothing to read.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }

        [Fact]
        public void ChatSortsMessagesAndDropsExpiredOnesButKeepsRequests()
        {
            // The chat gets one text two hours old, one three days old, a move request five days
            // old, and a null, which must be accepted without adding an entry.
            ClanChat chat = new ClanChat();
            DateTime now = DateTime.UtcNow;
            chat.AddMessage(new ClanTextMessage(Guid.NewGuid(), 1, now.AddHours(-2), "later", "A"));
            chat.AddMessage(new ClanTextMessage(Guid.NewGuid(), 1, now.AddDays(-3), "old", "A"));
            chat.AddMessage(new ClanSmRequest(Guid.NewGuid(), 2, now.AddDays(-5), "STAB", 5, 2, 8, "B"));
            chat.AddMessage(null);

            // Update drops the three-day-old text but keeps the older request, so age alone does
            // not remove requests, and two entries remain.
            chat.Update();
            List<ClanMsgA> messages = chat.GetMessages();
            Assert.Equal(2, messages.Count);
            // The asserts read the list fetched before sorting, so they rely on that list showing
            // the new order, with the request first.
            chat.SortMessages();
            Assert.IsType<ClanSmRequest>(messages[0]);
            Assert.Equal("later", ((ClanTextMessage)messages[1]).msgText);
            Assert.Equal(ClanSmRequest.State.DEP, ((ClanSmRequest)messages[0]).state);
        }

        [Fact]
        public void DonatedMovesReachTheRequesterOnce()
        {
            ClanChat chat = new ClanChat();
            UserProfile requester = User(1);
            UserProfile donor = User(2);
            // The donor holds 5 STAB moves, and each accepted gift takes one of them.
            donor.Inventory.AddSM("STAB", 5);
            Assert.True(chat.CanRequestSM(requester.ID));
            ClanSmRequest req = new ClanSmRequest(requester.ID, "STAB", 3, 2, 8, "A");
            chat.AddMessage(req);
            // Once req is open, CanRequestSM turns false for its owner. The lookup by user finds
            // only req, and nothing for the donor.
            Assert.False(chat.CanRequestSM(requester.ID));
            Assert.Same(req, Assert.Single(chat.GetSmReqsByUserID(requester.ID)));
            Assert.Empty(chat.GetSmReqsByUserID(donor.ID));

            // The donor is paid this reward for each accepted gift: 500 starting gold plus 2 × 10
            // gives the 520 checked below.
            Resource reward = new Resource(ResType.GOLD, 10, -1);
            // This donor's first two gifts are accepted and the third is refused. The state stays
            // ACTIVE with 2 received, so the refusal does not come from the request being full.
            // The donor's stock falls from 5 to 3.
            Assert.True(chat.DonateSM(donor, req, reward));
            Assert.True(chat.DonateSM(donor, req, reward));
            Assert.False(chat.DonateSM(donor, req, reward));
            Assert.Equal(3, donor.Inventory.GetSmAmount("STAB"));
            Assert.Equal(520, donor.Inventory.GetResCount(ResType.GOLD));
            Assert.Equal(2, req.recd);
            Assert.Equal(ClanSmRequest.State.ACTIVE, req.state);

            // Claiming hands the 2 received moves to the requester and sets unclaimed to 0. A
            // second claim has nothing left and returns false.
            Assert.True(chat.ClaimAllDonates(requester));
            Assert.Equal(2, requester.Inventory.GetSmAmount("STAB"));
            Assert.Equal(0, req.unclaimed);
            Assert.False(chat.ClaimAllDonates(requester));

            // Two donors' threads give while the requester claims: every donation is claimed once.
            ClanSmRequest busy = new ClanSmRequest(requester.ID, "SLASH", 100000, 5, 8, "A");
            // Givers with IDs 10 to 1009 each hold 5 SLASH and give all 5, so 1000 × 5 = 5000
            // moves are given in all.
            chat.AddMessage(busy);
            List<UserProfile> givers = new List<UserProfile>();
            for (int id = 10; id < 1010; id++)
            {
                givers.Add(User(id));
                givers[givers.Count - 1].Inventory.AddSM("SLASH", 5);
            }
            // Each task takes every second giver from its start index: task 0 takes the even
            // indices and task 1 the odd ones, so no giver is used twice. Every single gift must
            // be accepted.
            Action<int> donate = first =>
            {
                for (int i = first; i < givers.Count; i += 2)
                    for (int k = 0; k < 5; k++) Assert.True(chat.DonateSM(givers[i], busy, reward));
            };
            // LongRunning gives each donor its own thread, so both really run alongside the
            // claiming loop below.
            Task[] donors = { Task.Factory.StartNew(() => donate(0), TaskCreationOptions.LongRunning),
                Task.Factory.StartNew(() => donate(1), TaskCreationOptions.LongRunning) };
            while (!Task.WhenAll(donors).IsCompleted) chat.ClaimAllDonates(requester);
            // After both tasks finish, one last claim collects any gifts made after the loop's
            // final pass. WaitAll also rethrows an assert that failed inside a task.
            Task.WaitAll(donors);
            chat.ClaimAllDonates(requester);
            // 5000 means every gift was claimed exactly once; a gift lost or counted twice during
            // the concurrent claims would change the total.
            Assert.Equal(5000, requester.Inventory.GetSmAmount("SLASH"));
        }

        [Fact]
        public void DonorWithoutTheMoveAddsNothingToTheRequest()
        {
            ClanChat chat = new ClanChat();
            UserProfile requester = User(1);
            UserProfile donor = User(2);
            ClanSmRequest req = new ClanSmRequest(requester.ID, "STAB", 3, 2, 8, "A");
            chat.AddMessage(req);

            // A donor without STAB is refused and nothing moves: the received count stays 0, gold
            // stays at the starting 500, and the requester has nothing to claim.
            Assert.False(chat.DonateSM(donor, req, new Resource(ResType.GOLD, 10, -1)));
            Assert.Equal(0, req.recd);
            Assert.Equal(500, donor.Inventory.GetResCount(ResType.GOLD));
            Assert.False(chat.ClaimAllDonates(requester));
            Assert.Equal(0, requester.Inventory.GetSmAmount("STAB"));
        }

        [Fact]
        public void RequestStateFollowsFullnessThenExpiry()
        {
            // The donator table is set by hand so that Update can be checked without a chat. With
            // a first count of 2, two gifts from user 2 take the state from ACTIVE to FULL.
            ClanSmRequest req = new ClanSmRequest(1, "STAB", 2, 5, 8, "A");
            req.donators = new Dictionary<long, ClanSmDonate>() { { 2, new ClanSmDonate(2) } };
            req.donators[2].Donate();
            Assert.Equal(ClanSmRequest.State.ACTIVE, req.Update());
            req.donators[2].Donate();
            Assert.Equal(ClanSmRequest.State.FULL, req.Update());

            // Moving the end into the past makes Update report DEP_UNCLAIMED, because the two
            // gifts are still unclaimed.
            req.end = DateTime.UtcNow.AddMinutes(-1);
            Assert.Equal(ClanSmRequest.State.DEP_UNCLAIMED, req.Update());
            ClanChat chat = new ClanChat();
            chat.AddMessage(req);
            // The expired request does not block a new one, even before its gifts are claimed.
            // Claiming the gifts then moves it to DEP.
            Assert.True(chat.CanRequestSM(1));
            Assert.True(chat.ClaimAllDonates(new UserProfile("imei") { ID = 1 }));
            Assert.Equal(ClanSmRequest.State.DEP, req.state);
        }

        /// <summary>
        /// A roster entry for clan 7 whose CLAN_POINTS are ten times the user ID, so user 2 holds
        /// 20.
        /// </summary>
        static ClanMember Member(long userID, ClanMember.Role role)
        {
            return new ClanMember(7, role, userID, new Resource(ResType.CLAN_POINTS, (int)userID * 10, -1), 0, DateTime.MinValue, DateTime.UtcNow);
        }

        [Fact]
        public void RosterFilesMembersByRoleAndMovesThemOnRoleChange()
        {
            // IsUserInClan works on a clan whose roster has not been set and returns false.
            ClanData clan = new ClanData(new ClanInfo() { level = 1, maxMembers = 20 });
            Assert.False(clan.IsUserInClan(1));
            // The null entry is skipped: three real members give a MemberAmount of 3.
            clan.members = new ClanMembers(new List<ClanMember>() { Member(1, ClanMember.Role.LEADER), null, Member(2, ClanMember.Role.MEMBER), Member(3, ClanMember.Role.MEMBER) });

            Assert.True(clan.IsUserInClan(2));
            Assert.False(clan.IsUserInClan(9));
            Assert.Equal(3, clan.members.MemberAmount);
            Assert.Equal(1, clan.members.LeadersAmount);
            // GetMember with a role searches only among members of that role, so the ordinary
            // member 2 is not found among the leaders.
            Assert.Null(clan.members.GetMember((int)ClanMember.Role.LEADER, 2));

            // ChangeMemberRole returns the moved entry. Afterwards user 2 is found under CO_LEADER
            // and no longer under MEMBER, and a member not on the roster gives null.
            ClanMember promoted = clan.members.ChangeMemberRole(clan.members.GetMember(2), ClanMember.Role.CO_LEADER);
            Assert.Equal(ClanMember.Role.CO_LEADER, promoted.role);
            Assert.Same(promoted, clan.members.GetMember((int)ClanMember.Role.CO_LEADER, 2));
            Assert.Null(clan.members.GetMember((int)ClanMember.Role.MEMBER, 2));
            Assert.Null(clan.members.ChangeMemberRole(Member(9, ClanMember.Role.MEMBER), ClanMember.Role.LEADER));

            // Changing the role to NONE takes the user out of the clan, so a later RemoveMember
            // for that user finds nothing and returns null.
            ClanMember left = clan.members.ChangeMemberRole(clan.members.GetMember(3), ClanMember.Role.NONE);
            Assert.Equal(ClanMember.Role.NONE, left.role);
            Assert.False(clan.IsUserInClan(3));
            Assert.Null(clan.members.RemoveMember(Member(3, ClanMember.Role.MEMBER)));

            clan.members.AddMember(Member(2, ClanMember.Role.MEMBER));
            Assert.Equal(3, clan.members.AllMembers.Count);

            // A WAR update writes each member's points into lastWarResult, so user 2's 20 points
            // appear there. Leader 1's chest result stays 0, since only the war result is written.
            clan.members.UpdateStats(ClanEventData.EventType.WAR);
            Assert.Equal(20, clan.members.GetMember((int)ClanMember.Role.CO_LEADER, 2).lastWarResult);
            Assert.Equal(0, clan.members.GetMember(1).lastChestResult);
        }

        [Fact]
        public void ClanEventIsCurrentOrNextForItsWeekday()
        {
            // Event days are set relative to today's weekday, so the expected dates hold on
            // whatever day the fact runs. (weekday + 6) % 7 is yesterday and (weekday + 3) % 7 is
            // three days ahead. Each pair holds a weekday and a length in hours.
            DateTime today = DateTime.UtcNow.Date;
            int weekday = (int)today.DayOfWeek;
            ClanEventInfo info = new ClanEventInfo() { type = ClanEventData.EventType.CHEST, startDuration = new List<IntIntPair>() { new IntIntPair((weekday + 6) % 7, 48), new IntIntPair((weekday + 3) % 7, 24) } };

            // Yesterday's event starts at midnight and lasts 48 hours, so it runs until tomorrow's
            // midnight and covers now. It is returned as current instead of the later one.
            ClanEventData current = ClanEventData.GetNextOrCurrentEvent(info);
            Assert.Equal(ClanEventData.EventType.CHEST, current.type);
            Assert.Equal(today.AddDays(-1), current.start);
            Assert.Equal(today.AddDays(1), current.end);
            // The remaining time is in seconds up to tomorrow's midnight, so it lies between 1 and
            // 86400.
            current.UpdateRemainedTime();
            Assert.InRange(current.remainedTime, 1, 86400);

            // Cut to 12 hours, yesterday's event has ended, so the event three days ahead is
            // chosen.
            info.startDuration = new List<IntIntPair>() { new IntIntPair((weekday + 6) % 7, 12), new IntIntPair((weekday + 3) % 7, 24) };
            Assert.Equal(today.AddDays(3), ClanEventData.GetNextOrCurrentEvent(info).start);
            // A zero-hour event on today's weekday has already ended, so the same weekday next
            // week is returned.
            info.startDuration = new List<IntIntPair>() { new IntIntPair(weekday, 0) };
            Assert.Equal(today.AddDays(7), ClanEventData.GetNextOrCurrentEvent(info).start);
            // An empty schedule gives null, not a default event.
            info.startDuration.Clear();
            Assert.Null(ClanEventData.GetNextOrCurrentEvent(info));

            // An event that ended 30 seconds ago gets a negative remaining time; the range leaves
            // a few seconds for the run itself.
            ClanEventData past = new ClanEventData(ClanEventData.EventType.WAR, today.AddDays(-2), DateTime.UtcNow.AddSeconds(-30));
            past.UpdateRemainedTime();
            Assert.InRange(past.remainedTime, -40, -30);
        }

        [Fact]
        public void EventProgressCountsInTheEventsCurrency()
        {
            DateTime when = DateTime.UtcNow;
            // The event type is passed as its integer value. A CHEST event counts progress in
            // CLAN_POINTS and keeps the given update time.
            ClanEventProgress chest = new ClanEventProgress((int)ClanEventData.EventType.CHEST, 40, when);
            Assert.Equal(ResType.CLAN_POINTS, chest.progress.type);
            Assert.Equal(40, chest.progress.count);
            Assert.Equal(when, chest.progressUpdate);
            Assert.Equal(ResType.CLAN_XP, new ClanEventProgress((int)ClanEventData.EventType.WAR, 1, when).progress.type);
            // An integer that matches no event type gives NONE for both the type and the currency,
            // with no exception.
            ClanEventProgress unknown = new ClanEventProgress(99, 5, when);
            Assert.Equal(ClanEventData.EventType.NONE, unknown.type);
            Assert.Equal(ResType.NONE, unknown.progress.type);
        }

        [Fact]
        public void ClanChestRewardIsClaimedOncePerMember()
        {
            ClanRewardData reward = new ClanRewardData(ChestInfo.ChestType.K_2, 2, new List<long>() { 1, 2 });
            Assert.True(reward.CanClaimReward(1));
            // A claim removes that user, so user 1 cannot claim again while user 2 still can. User
            // 3 was never listed, and a default reward lets no one claim.
            reward.Claim(1);
            Assert.False(reward.CanClaimReward(1));
            Assert.True(reward.CanClaimReward(2));
            Assert.False(reward.CanClaimReward(3));
            Assert.False(new ClanRewardData().CanClaimReward(2));

            // The list of who may still claim survives being stored and read back.
            ClanRewardData stored = RoundTrip(reward);
            // After the round trip user 2 may still claim and user 1 may not, so the stored data
            // keeps who has already claimed.
            Assert.True(stored.CanClaimReward(2));
            Assert.False(stored.CanClaimReward(1));
        }

        [Fact]
        public void TrapsStackUpgradeAndListByLeague()
        {
            TrapCollection traps = new TrapCollection();
            // Writing into the dictionary that Traps returns leaves the collection unchanged, as
            // the Empty check shows; traps must be added through AddTrap.
            traps.Traps.Add("ghost", new IntIntPair(1, 1));
            Assert.Empty(traps.Traps);

            // Adding SPIKES twice stacks 3 + 4 into a count of 7, and the level stays 1 even
            // though the second call passes 5. An empty uid and a negative count add nothing, so
            // SPIKES is the only trap held.
            traps.AddTrap("SPIKES", 3);
            traps.AddTrap("SPIKES", 4, 5);
            traps.AddTrap("", 3);
            traps.AddTrap("NET", -1);
            Assert.Single(traps.Traps);
            Assert.Equal(7, traps.GetTrap("SPIKES").first);
            Assert.Equal(1, traps.GetTrap("SPIKES").second);

            // An upgrade by 5 takes 7 to a count of 2 at level 2. The next one, with only 2 left,
            // still gives level 3 and leaves the count at 0.
            traps.Upgrade("SPIKES", 5);
            Assert.Equal(2, traps.GetTrap("SPIKES").first);
            Assert.Equal(2, traps.GetTrap("SPIKES").second);
            traps.Upgrade("SPIKES", 5);
            Assert.Equal(0, traps.GetTrap("SPIKES").first);
            Assert.Equal(3, traps.GetTrap("SPIKES").second);
            Assert.Null(traps.GetTrap("NET"));

            // League requirements are SPIKES 1, NET 2 and FIRE 4, plus a null entry that the
            // lookups must skip.
            ClansGeneralInfo settings = new ClansGeneralInfo() { trapSettings = new ClansGeneralInfo.ClanTrapSettings() { avaialbleTraps = new List<SMInfo>() {
                new SMInfo() { uid = "SPIKES", league = 1 }, new SMInfo() { uid = "NET", league = 2 }, new SMInfo() { uid = "FIRE", league = 4 }, null } } };
            // Default settings have no trap list, and an empty uid matches nothing; both give
            // null.
            Assert.Null(new ClansGeneralInfo().GetClanTrapInfo("NET"));
            Assert.Null(settings.GetClanTrapInfo(""));
            Assert.Equal(2, settings.GetClanTrapInfo("NET").league);

            // League 2 admits SPIKES and NET but not FIRE. SPIKES is weighted 3, the level it
            // reached above, and NET, which is not held, is weighted 1.
            List<StringINTPair> available = settings.GetAvailableTraps(2, traps);
            Assert.Equal(2, available.Count);
            Assert.Equal("SPIKES", available[0].uid);
            Assert.Equal(3, available[0].weight);
            Assert.Equal("NET", available[1].uid);
            Assert.Equal(1, available[1].weight);
            // With league 5 and no trap collection, all three real entries are listed and the null
            // one is skipped.
            Assert.Equal(3, settings.GetAvailableTraps(5, null).Count);
        }

        [Fact]
        public void ClanSummariesComeFromTheClanData()
        {
            ClanData clan = new ClanData(new ClanInfo());
            clan.baseData = new ClanBaseData() { uid = 7, name = "Wolves", level = 3, icon = new StringPair() { first = "wolf", second = "red" }, clanXP = new Resource(ResType.CLAN_XP, 900, -1) };
            clan.eventProgress = new ClanEventProgress((int)ClanEventData.EventType.CHEST, 55, DateTime.UtcNow);
            clan.members.AddMember(Member(1, ClanMember.Role.LEADER));
            clan.members.AddMember(Member(2, ClanMember.Role.MEMBER));

            // The summary takes uid, name and XP from baseData, progress from the event progress
            // count, and the member count from the roster.
            ShortClanInfo summary = new ShortClanInfo(clan);
            Assert.Equal(7, summary.uid);
            Assert.Equal("Wolves", summary.name);
            Assert.Equal(55, summary.progress);
            Assert.Equal(2, summary.members);
            Assert.Equal(900, summary.clanXP.count);

            // A new clan with no event progress set gives a progress of 0 instead of failing.
            ClanData newClan = new ClanData(new ClanInfo());
            newClan.members.AddMember(Member(3, ClanMember.Role.LEADER));
            ShortClanInfo newSummary = new ShortClanInfo(newClan);
            Assert.Equal(1, newSummary.members);
            Assert.Equal(0, newSummary.progress);

            // Edit takes the description, type, required rating and icon from the passed data but
            // keeps the clan's own uid and name.
            clan.baseData.Edit(new ClanBaseData() { uid = 99, name = "Bears", description = "open to all", type = ClansGeneralInfo.ClanType.BY_REQUEST, reqRating = 300, icon = new StringPair() { first = "bear", second = "blue" } });
            Assert.Equal(7, clan.baseData.uid);
            Assert.Equal("Wolves", clan.baseData.name);
            Assert.Equal("open to all", clan.baseData.description);
            Assert.Equal(ClansGeneralInfo.ClanType.BY_REQUEST, clan.baseData.type);
            Assert.Equal(300, clan.baseData.reqRating);
            Assert.Equal("bear", clan.baseData.icon.first);

            // The chest line prints its two numbers as given. After a war, the war line and the
            // enemy line follow, joined by Environment.NewLine, with the two parts of the icon
            // joined by a hyphen.
            clan.stats.UpdateLastChestResult(120, 3);
            Assert.Equal("CHEST: 120/3", clan.stats.ToString());
            clan.stats.UpdateLastWarResult(2, new ShortClanInfo(8, "Bears", new StringPair() { first = "bear", second = "blue" }, 4, 77));
            Assert.Equal("CHEST: 120/3" + Environment.NewLine + "WAR: 2 - 77" + Environment.NewLine + "ENEMY: 8 | Bears | bear-blue | 4", clan.stats.ToString());

            // The short data copies the character's type uid, skin, level, owner and name.
            Character.Character knight = new Character.Character("KNIGHT", "Arthur", 5, new Modifiers(), null, 0, "gold") { ownerID = 1 };
            CharacterShortData shortData = new CharacterShortData(knight);
            Assert.Equal("KNIGHT", shortData.characterUID);
            Assert.Equal("gold", shortData.skinID);
            Assert.Equal(5, shortData.level);
            Assert.Equal(1, shortData.ownerID);
            Assert.Equal("Arthur", shortData.charName);
        }
    }
}
