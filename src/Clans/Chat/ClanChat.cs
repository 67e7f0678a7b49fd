/*
 * Keeps a clan's chat feed of text messages, notifications, war messages and SM requests behind a
 * single lock. Other clan members donate to SM requests; each donor's totals live in the request's
 * donators map. ClanSmRequest.Update rebuilds the received and unclaimed counts and the state from
 * that map, so DonateSM, ClaimAllDonates, CanRequestSM and the chat's Update call it after reading
 * or changing donations. The chat's Update also drops expired non-request messages.
 */
using System;
using System.Collections.Generic;
using TypeDefs.General;
using TypeDefs.Utils;

namespace TypeDefs.Clans.Chat
{
    [Serializable]
    public class ClanChat : Serializable<ClanChat>
    {
        /// <summary>
        /// Every public method that reads or changes messages or request donations takes this lock.
        /// </summary>
        private object _lock = new object();

        private List<ClanMsgA> messages = new List<ClanMsgA>();

        public List<ClanMsgA> GetMessages()
        {
            lock (_lock)
            {
                return messages;
            }
        }

        public void AddMessage(ClanMsgA message)
        {
            lock (_lock)
            {
                messages.Add(message);
            }
        }

        /// <summary>
        /// Orders messages by creation time, oldest first.
        /// </summary>
        public void SortMessages()
        {
            lock (_lock)
            {
                messages.Sort(delegate (ClanMsgA x, ClanMsgA y) { return x.created.CompareTo(y.created); });
            }
        }

        /// <summary>
        /// Runs under the chat lock, like ClaimAllDonates. The donation is counted, the reward given
        /// and true returned only when the donor's inventory gives the move.
        /// </summary>
        public bool DonateSM(UserProfile user, ClanSmRequest smReq, Resources.Resource reward)
        {
            lock (_lock)
            {
                ClanSmDonate donateData = null;
                // The donators map is created on the first donation.
                if (smReq.donators == null)
                {
                    smReq.donators = new Dictionary<long, ClanSmDonate>();
                }
                if (smReq.donators.ContainsKey(user.ID))
                {
                    donateData = smReq.donators[user.ID];
                    // A donor who has already given maxDonatePerUser (for example 2 of 2) gets
                    // false before their inventory is touched.
                    if (donateData.amount >= smReq.maxDonatePerUser)
                    {
                        return false;
                    }
                }
                else
                {
                    // A first-time donor's record is added before the inventory is asked, so it
                    // stays with amount 0 if the donation then fails.
                    donateData = new ClanSmDonate(user.ID);
                    smReq.donators.Add(donateData.userID, donateData);
                }

                bool donated = user.Inventory.Donate(smReq.smUID);
                if(donated)
                {
                    donateData.Donate();
                    user.Inventory.AddRes(reward);
                }

                // Refreshes recd, unclaimed and state so they include this donation.
                smReq.Update();
                return donated;
            }
        }

        /// <summary>
        /// Returns false while the user has any request that is ACTIVE or FULL after a refresh.
        /// Expired requests, in state DEP or DEP_UNCLAIMED, don't block a new one. It returns true
        /// when the user has no requests.
        /// </summary>
        public bool CanRequestSM(long userID)
        {
            lock (_lock)
            {
                foreach (ClanMsgA msg in messages)
                {
                    if (msg is ClanSmRequest && msg.userID == userID)
                    {
                        ClanSmRequest smReq = (ClanSmRequest)msg;
                        smReq.Update();
                        if (smReq.state != ClanSmRequest.State.DEP && smReq.state != ClanSmRequest.State.DEP_UNCLAIMED)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Rebuilds the list from a snapshot and drops null entries. SM requests are always kept,
        /// after a state refresh, whatever their end time. Every other message is kept only while
        /// the current UTC time is before its end, which by default is one day after creation.
        /// </summary>
        public void Update()
        {
            lock (_lock)
            {
                List<ClanMsgA> smReqNew = new List<ClanMsgA>(messages);
                messages.Clear();

                foreach (ClanMsgA msg in smReqNew)
                {
                    if (msg != null)
                    {
                        if (msg is ClanSmRequest)
                        {
                            ((ClanSmRequest)msg).Update();
                            messages.Add(msg);
                        }
                        else if (DateTime.UtcNow < msg.end)
                        {
                            messages.Add(msg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the user all pending donations across their requests. It returns true when at
        /// least one SM was granted.
        /// </summary>
        public bool ClaimAllDonates(UserProfile user)
        {
            int total = 0;

            lock (_lock)
            {
                foreach (ClanMsgA msg in messages)
                {
                    if (msg is ClanSmRequest && msg.userID == user.ID)
                    {
                        ClanSmRequest smReq = (ClanSmRequest)msg;
                        // Reads the unclaimed count from the request's last Update, which DonateSM
                        // and the chat's Update keep current.
                        if (smReq.unclaimed > 0)
                        {
                            total += smReq.unclaimed;
                            user.Inventory.AddSM(smReq.smUID, smReq.unclaimed);
                            // Resets notClaimed for every donor of this request, so the following
                            // Update sets unclaimed to 0. An expired request then moves from
                            // DEP_UNCLAIMED to DEP.
                            foreach (ClanSmDonate donate in smReq.donators.Values)
                            {
                                donate.Claim();
                            }
                        }
                        smReq.Update();
                    }
                }
                return total > 0;
            }
        }

        /// <summary>
        /// Returns a new list, but its entries are the live request objects held by the chat.
        /// </summary>
        public List<ClanSmRequest> GetSmReqsByUserID(long userID)
        {
            lock (_lock)
            {
                List<ClanSmRequest> foundReqs = new List<ClanSmRequest>();
                foreach (ClanMsgA msg in messages)
                {
                    if (msg is ClanSmRequest && msg.userID == userID)
                    {
                        foundReqs.Add((ClanSmRequest) msg);
                    }
                }
                return foundReqs;
            }
        }
    }

    /// <summary>
    /// Common data for every chat message: id, sender, creation time and expiry.
    /// </summary>
    [Serializable]
    public abstract class ClanMsgA : Serializable<ClanMsgA>
    {
        public Guid Guid { get; set; }
        public long userID { get; set; }
        public string userName { get; set; }
        public DateTime created { get; set; }
        public DateTime end { get; set; }

        /// <summary>
        /// Creates a new id, stamps the current UTC time and expires one day later. userID defaults
        /// to -1.
        /// </summary>
        public ClanMsgA(long userID = -1, string userName = "")
        {
            this.Guid = Guid.NewGuid();
            this.userID = userID;
            this.userName = userName;
            this.created = DateTime.UtcNow;
            this.end = created.AddDays(1);
        }
        /// <summary>
        /// Rebuilds a message with a known id and creation time; end is again one day after that
        /// time.
        /// </summary>
        public ClanMsgA(Guid guid, long userID, DateTime time, string userName = "")
        {
            this.Guid = guid;
            this.userID = userID;
            this.created = time;
            this.end = created.AddDays(1);
            this.userName = userName;
        }
    }

    [Serializable]
    public class ClanNotification : ClanMsgA
    {
        public long subjectUserID { get; set; }
        public Type type { get; set; }

        public ClanNotification(long userID, long subjectUserID, Type type, string userName) : base(userID, userName)
        {
            this.subjectUserID = subjectUserID;
            this.type = type;
        }

        public ClanNotification(Guid Guid, long userID, DateTime created, long subjectUserID, Type type, string userName) : base(Guid, userID, created, userName)
        {
            this.subjectUserID = subjectUserID;
            this.type = type;
        }

        public enum Type
        {
            NEW_MEMBER, LEAVE, KICK, CHANGE_ROLE
        }
    }

    /// <summary>
    /// One donor's totals on a request. amount counts every donation; notClaimed counts those since
    /// the requester last claimed.
    /// </summary>
    [Serializable]
    public class ClanSmDonate : Serializable<ClanSmDonate>
    {
        public long ID { get; set; }
        public long userID { get; set; }
        public int amount { get; set; }
        public int notClaimed { get; set; }

        /// <summary>
        /// ID is not set by either constructor.
        /// </summary>
        public ClanSmDonate() { }

        public ClanSmDonate(long userID)
        {
            this.userID = userID;
        }

        public void Donate()
        {
            amount++;
            notClaimed++;
        }

        public void Claim()
        {
            this.notClaimed = 0;
        }
    }

    /// <summary>
    /// A member's request for an SM, open to donations until end and capped by maxAmount overall
    /// and by maxDonatePerUser per donor.
    /// </summary>
    [Serializable]
    public class ClanSmRequest : ClanMsgA
    {
        public string smUID { get; set; }
        public int maxAmount { get; set; }
        public int maxDonatePerUser { get; set; }
        public State state { get; set; }
        public int recd { get; set; }
        public int unclaimed { get; set; }
        public Dictionary<long, ClanSmDonate> donators { get; set; }

        public ClanSmRequest(long userID, string smUID, int maxAmount, int maxDonatePerUser, int smDurability, string userName) : base(userID, userName)
        {
            this.smUID = smUID;
            this.maxAmount = maxAmount;
            this.maxDonatePerUser = maxDonatePerUser;

            // Replaces the base one-day expiry: for example, smDurability 8 ends the request 8
            // hours after creation.
            this.end = created.AddHours(smDurability);
        }

        public ClanSmRequest(Guid guid, long userID, DateTime created, string smUID, int maxAmount, int maxDonatePerUser, int smDurability, string userName) : base(guid, userID, created, userName)
        {
            this.smUID = smUID;
            this.maxAmount = maxAmount;
            this.maxDonatePerUser = maxDonatePerUser;

            this.end = this.created.AddHours(smDurability);
        }

        /// <summary>
        /// Recomputes the totals from the donators map, then picks the state. Expiry is checked
        /// first, so an expired request is DEP_UNCLAIMED or DEP even when full. Before expiry, recd
        /// of at least maxAmount (for example 10 of 10) gives FULL; otherwise the state is ACTIVE.
        /// </summary>
        public State Update()
        {
            unclaimed = 0;
            recd = 0;

            if (donators != null)
            {
                foreach (ClanSmDonate donate in donators.Values)
                {
                    unclaimed += donate.notClaimed;
                    recd += donate.amount;
                }
            }

            if (DateTime.UtcNow > end)
            {
                if (unclaimed > 0) { state = State.DEP_UNCLAIMED; }
                else { state = State.DEP; }
            }
            else if (recd >= maxAmount)
            {
                state = State.FULL;
            }
            else
            {
                state = State.ACTIVE;
            }
            return state;
        }

        public enum State
        {
            ACTIVE,
            FULL,
            DEP_UNCLAIMED,
            DEP
        }
    } 

    [Serializable]
    public class ClanTextMessage : ClanMsgA
    {
        public string msgText { get; set; }

        public ClanTextMessage(long userID, string message, string userName) : base(userID, userName)
        {
            this.msgText = message;
        }

        public ClanTextMessage(Guid guid, long userID, DateTime created, string message, string userName) : base(guid, userID, created, userName)
        {
            this.msgText = message;
        }
    }

    [Serializable]
    public class ClanWarMsg : ClanMsgA
    {
        public Type type { get; set; }
        public int line { get; set; }
        public int slot { get; set; }
        public long defClanUID { get; set; }

        public ClanWarMsg(long userID, Type type, int line, int slot, long clanUID, string userName) : base(userID, userName)
        {
            this.type = type;
            this.line = line;
            this.slot = slot;
            this.defClanUID = clanUID;
        }

        public ClanWarMsg(Guid Guid, long userID, string userName, DateTime created, Type type, int line, int slot, long clanUID) : base(Guid, userID, created, userName)
        {
            this.type = type;
            this.line = line;
            this.slot = slot;
            this.defClanUID = clanUID;
        }

        public enum Type
        {
            SUCCESS, FAIL
        }
    }

    [Serializable]
    public class ClanWarResultMsg : ClanMsgA
    {
        public TypeDefs.Clans.ClanData.ShortClanInfo homeClan;
        public TypeDefs.Clans.ClanData.ShortClanInfo enemyClan;
        /// <summary>
        /// The sender id is -1. created is replaced with the given time and end recomputed from it,
        /// so the message expires one day after that time.
        /// </summary>
        public ClanWarResultMsg(ClanData.ShortClanInfo homeClan, ClanData.ShortClanInfo enemyClan, DateTime time) : base(-1)
        {
            this.homeClan = homeClan;
            this.enemyClan = enemyClan;
            this.created = time;
            this.end = created.AddDays(1);
        }
    }
}
