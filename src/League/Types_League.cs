/*
 * Defines league data: chat messages stamped with their UTC creation time, and a table of leagues
 * keyed by uid that maps a player rating to a league. Each LeagueInfo carries its rating
 * threshold, reward and the matchmaking and SM-request settings for that league.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = System.Random;
using Utils = TypeDefs.Utils;
using General = TypeDefs.General;

#region LEAGUE
namespace TypeDefs.League
{
    #region Messages
    [Serializable]
    public class LeagueMessage : Utils.Serializable<LeagueMessage>
    {
        public virtual DateTime time {get;set;}
        public virtual string text {get;set;}
        public virtual long userID {get;set;}
        public virtual string userName {get;set;}

        public LeagueMessage(string text, long userID, string userName)
        {
            this.text = text;
            this.userID = userID;
            this.userName = userName;
            this.time = DateTime.UtcNow;
        }
    }

    [Serializable]
    public class LeagueMessageCollection : Utils.Serializable<LeagueMessageCollection>
    {
        public List<LeagueMessage> collection = new List<LeagueMessage>();
        public LeagueMessageCollection()
        {
            collection = new List<LeagueMessage>();
        }
    }
    #endregion

    #region Leagues
    [Serializable]
    public class LeagueCollection : Utils.Serializable<LeagueCollection>
    {
        public Dictionary<int, LeagueInfo> collection;

        public LeagueCollection()
        {
            collection = new Dictionary<int, LeagueInfo>();
        }

        /// <summary>
        /// Returns null for an unknown uid instead of throwing.
        /// </summary>
        public LeagueInfo Get(int uid)
        {
            if(collection.ContainsKey(uid))
            {
                return collection[uid];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the league with the highest ratingReq that is still at or below rating. The
        /// search starts from the first entry the dictionary enumerates, and the last condition
        /// replaces that seed when its requirement is above rating. Example: requirements 0, 100
        /// and 300 with rating 250 give the league at 100. If no league qualifies, that first entry
        /// is returned; an empty collection throws from First().
        /// </summary>
        public LeagueInfo GetByRating(int rating)
        {
            LeagueInfo result = this.collection.First ().Value;

            foreach (var item in collection) 
            {
                if (item.Value.ratingReq <= rating) 
                {
                    if(result == null || item.Value.ratingReq > result.ratingReq || result.ratingReq > rating)
                    {
                        result = item.Value;
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// One league definition; ratingReq is the minimum rating GetByRating compares against.
    /// </summary>
    [Serializable]
    public class LeagueInfo : Utils.Serializable<LeagueInfo>
    {
        #region Properties
        public int uid{get;set;}
        public string name{get;set;}
        public int ratingReq{get;set;}
        public General.Reward reward{get;set;}

        public MatchmakingSettings matchmakingSettings { get; set; }
        public SmRequestSettings smReqSettings { get; set; }
        #endregion
    }

    /// <summary>
    /// Matchmaking parameters for one league; plain values with no logic.
    /// </summary>
    [Serializable]
    public class MatchmakingSettings : Utils.Serializable<MatchmakingSettings>
    {
        public bool aiOnly { get; set; }
        public bool onlyThisLeague { get; set; }
        public int maxMMR { get; set; }
        public int startGate { get; set; }
        public int maxGate { get; set; }
        public int expGate { get; set; }
        public int timeExpGateSec { get; set; }
    }

    [Serializable]
    public class SmRequestSettings : Utils.Serializable<SmRequestSettings>
    {
        public int commonReqAmount { get; set; }
        public int classReqAmount { get; set; }
        public int epicReqAmount { get ;set; }

        public int commonDonateMax { get; set; }
        public int classDonateMax { get; set; }
        public int epicDonateMax { get; set; }
    }

    #endregion
}
#endregion
