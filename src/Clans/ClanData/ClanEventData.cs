/*
 * Describes clan events and progress in them. ClanEventData holds one event's type and UTC time
 * window. GetNextOrCurrentEvent turns the weekly schedule in ClanEventInfo into one candidate
 * event per entry and returns the earliest, and UpdateRemainedTime caches the seconds left until
 * end. ClanEventProgress maps a raw event-type number onto the enum and picks the resource type
 * its progress counts. ClanMember records one member's role, rating, trap donations and last
 * results.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Clans.InfoSettings;
using TypeDefs.Consumables;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [Serializable]
    public class ClanEventData : Serializable<ClanEventData>
    {
        /// <summary>
        /// ClanEventProgress converts raw ints to these values. Changing a number therefore changes
        /// which type an incoming int maps to, and ints that match no value fall back to NONE.
        /// </summary>
        public enum EventType
        {
            NONE        = 0,

            CHEST_WAIT  = 1,
            CHEST       = 2,
            WAR_WAIT    = 3,
            WAR         = 4,            
        }

        public long ID { get; set; }
        public EventType type { get; set; }
        public DateTime start { get; set; }
        public DateTime end   { get; set; }

        /// <summary>
        /// Seconds from now until end. It is refreshed only by UpdateRemainedTime and goes negative
        /// once end has passed.
        /// </summary>
        public int remainedTime { get; set; }

        public ClanEventData() { }

        /// <summary>
        /// ID and remainedTime keep their default of 0.
        /// </summary>
        public ClanEventData(EventType type, DateTime start, DateTime end)
        {
            this.type = type;
            this.start = start;
            this.end = end;
        }



        /// <summary>
        /// Each startDuration pair is read as (day of week, hours): the event starts at midnight
        /// UTC on that day and ends that many hours later. info and info.startDuration must not be
        /// null, and first must be 0 (Sunday) to 6 (Saturday) for the day search to stop. If two
        /// entries give the same start, either may be returned.
        /// </summary>
        public static ClanEventData GetNextOrCurrentEvent(ClanEventInfo info)
        {
            List<ClanEventData> clanEventCollection = new List<ClanEventData>();
            DateTime now = DateTime.UtcNow;

            foreach (var interval in info.startDuration)
            {
                ClanEventData ed = new ClanEventData();

                ed.type = info.type;

                // Today is the scheduled day. Example: pair (3, 12) on a Wednesday at 10:00 gives
                // start today at 00:00 and end at 12:00, so the event is running now. At 13:00 it
                // moves to next Wednesday.
                if((int)now.DayOfWeek == interval.first)
                {
                    ed.start = DateTime.UtcNow.Date;

                    if(now > ed.start.AddHours(interval.second))
                    {
                        // значит, что текущий день, но уже прошло время старта события ... значит будет стартовать в следующую неделю
                        ed.start = ed.start.AddDays(7);
                    }
                }
                else
                {
                    // Steps back to the latest matching day, at most six days. If that day's
                    // window is still open (possible when hours exceed 24), the event is current.
                    // Otherwise it steps forward to the next matching day. Example: pair (5, 24)
                    // on a Wednesday steps back to last Friday, finds that the window closed on
                    // Saturday at 00:00, and moves forward to this coming Friday.
                    ed.start = DateTime.UtcNow.Date;
                    // ищем день недели первый раз
                    while (ed.start.DayOfWeek != (DayOfWeek)interval.first)
                    {
                        ed.start = ed.start.AddDays(-1);
                    }

                    // проверим, не прошло ли уже время старта в этот день:
                    if (ed.start.AddHours(interval.second) < now)
                    {
                        do
                        {
                            ed.start = ed.start.AddDays(1);
                        }
                        while (ed.start.DayOfWeek != (DayOfWeek)interval.first);
                    }
                }

                

                // end is derived from the same hours value that decided whether the window had
                // already closed.
                ed.end = ed.start.AddHours(interval.second);

                clanEventCollection.Add(ed);
            }

            // The list is never null here. It is empty only when startDuration has no entries, and
            // then the method returns null.
            if (clanEventCollection == null || clanEventCollection.Count == 0)
            {
                return null;
            }

            clanEventCollection.Sort(delegate (ClanEventData x, ClanEventData y)
            {
                return x.start.CompareTo(y.start);
            });

            return clanEventCollection[0];
        }

        /// <summary>
        /// The fraction is truncated: 90.7 seconds left gives 90.
        /// </summary>
        public void UpdateRemainedTime()
        {
            remainedTime = (int)(end - DateTime.UtcNow).TotalSeconds;
        }

    }

    [Serializable]
    public class ClanEventProgress : Serializable<ClanEventProgress>
    {
        public ClanEventData.EventType type;
        public Resource progress;

        [NonSerialized]
        public DateTime progressUpdate;

        public ClanEventProgress() { }

        /// <summary>
        /// An undefined eventType, such as 7, becomes NONE. Only CHEST and WAR set progress.type
        /// (to CLAN_POINTS and CLAN_XP). For NONE and the WAIT types, progress keeps the default
        /// type of a new Resource. amount is stored unchanged.
        /// </summary>
        public ClanEventProgress(int eventType, int amount, DateTime lastUpdate)
        {
            if(Enum.IsDefined(typeof(ClanEventData.EventType), eventType))
            {
                type = (ClanEventData.EventType)eventType;
            }
            else
            {
                type = ClanEventData.EventType.NONE;
            }

            progress = new Resource();

            switch(type)
            {
                case ClanEventData.EventType.CHEST:
                    progress.type = ResType.CLAN_POINTS;
                    break;
                case ClanEventData.EventType.WAR:
                    progress.type = ResType.CLAN_XP;
                    break;
            }

            progress.count = amount;

            progressUpdate = lastUpdate;
        }
    }

    [Serializable]
    public class ClanMember : Serializable<ClanMember>
    {
        /// <summary>
        /// NONE is 0 and the rest count up from it: LEADER 1, CO_LEADER 2, MEMBER 3.
        /// </summary>
        public enum Role
        {
            NONE = 0,
            LEADER,
            CO_LEADER,
            MEMBER
        }

        public long userID;
        public long clanUID;
        public Role role;

        public Resource internalRating;

        public int trapDonated;
        public DateTime lastTrapDonate;

        public int  lastChestResult;
        public int  lastWarResult;

        [NonSerialized]
        public DateTime lastOnline;

        /// <summary>
        /// clanRating is stored as internalRating. lastChestResult and lastWarResult default to 0
        /// when omitted.
        /// </summary>
        public ClanMember(long clanUID, Role role, long userID, Resource clanRating, int trapDonated, DateTime lastTrapDonate, DateTime lastOnline, int lastChestResult = 0, int lastWarResult = 0)
        {
            this.clanUID    = clanUID;
            this.role       = role;
            this.userID     = userID;

            this.internalRating = clanRating;

            this.trapDonated    = trapDonated;
            this.lastTrapDonate = lastTrapDonate;
            this.lastOnline     = lastOnline;

            this.lastChestResult = lastChestResult;
            this.lastWarResult = lastWarResult;
        }

    }
}
