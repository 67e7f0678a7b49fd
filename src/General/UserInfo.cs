/*
 * Holds a small serializable snapshot of one player for leaderboard lists. It can be filled from a
 * loaded UserProfile, or from plain values supplied by the caller when no profile object is at
 * hand.
 */
using System;
using System.Xml.Serialization;

using TypeDefs;
using TypeDefs.General;

namespace TypeDefs.General {
    /// <summary>
    /// Краткая информация о игроке (для лидерборду)
    /// </summary>
    [Serializable]
    public class UserInfo : Utils.Serializable<UserInfo> {
        public long UserID;
        public string Name;
        public string FacebookID;
        public int League;
        public int Rating;
        public bool IsOnline;
        public DateTime LastOnline;
        public int Position;
        public bool HasSubscription;
        /// <summary>
        /// Write-only. Assigning a subscription end time sets HasSubscription to whether that time
        /// is later than the current UTC time. An hour ahead gives true, any past moment gives
        /// false. The time itself is not kept.
        /// </summary>
        public DateTime SetSubscription { set { HasSubscription = value > DateTime.UtcNow; } }
        public UserInfo() { }

        /// <summary>
        /// Инициализирует экземпляр класса UserInfo из UserProfile
        /// </summary>
        public UserInfo(UserProfile onlineUser) {
            UserID = onlineUser.ID;
            Name = onlineUser.Name;
            FacebookID = onlineUser.FacebookID;
            League = onlineUser.LeagueUID;
            // The rating is the count of the RATING resource in the profile's inventory.
            // GetResCount yields 0 when the player holds none, and Inventory must not be null
            // here.
            Rating = onlineUser.Inventory.GetResCount(Resources.ResType.RATING);
            // A snapshot built from a profile in memory is always marked online.
            IsOnline = true;
            LastOnline = onlineUser.LastOnline;
            HasSubscription = onlineUser.IsVip();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса UserInfo
        /// </summary>
        public UserInfo(long userID, string name, string facebookID, int league, int rating, bool isOnline, DateTime lastOnline, bool hasSubscription) {
            UserID = userID;
            Name = name;
            FacebookID = facebookID;
            League = league;
            Rating = rating;
            IsOnline = isOnline;
            LastOnline = lastOnline;
            HasSubscription = hasSubscription;
        }


        /// <summary>
        /// Unlike the other value constructor, this one fills Position and leaves IsOnline false
        /// and LastOnline at its default value.
        /// </summary>
        public UserInfo(long userID, string name, string facebookID, int league, int rating, int position, bool hasSubscription) {
            UserID = userID;
            Name = name;
            FacebookID = facebookID;
            League = league;
            Rating = rating;
            Position = position;
            HasSubscription = hasSubscription;
        }
    }
}
