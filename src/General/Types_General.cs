/*
 * Holds player-side data types: a per-player collection of SM entries keyed by uid, game-wide
 * settings, localisation tables, profile extracts and ad-view tracking. UserSMSCollection is the
 * only type with real logic: each entry pairs a count (first) with a level (second), and every
 * public member other than the constructors, CollectedSMS and AddSMS takes _lock before touching
 * the dictionary. Locale turns a list of LocaleEntry records into a uid-to-text dictionary for one
 * language, and MigrateUserInfo and MigrateCharacterInfo copy selected fields out of a UserProfile
 * and its characters. The remaining classes hold values with no logic of their own.
 */
using System;
using System.Collections.Generic;

using Random = System.Random;
using User = TypeDefs.General.User;
using TypeDefs.Consumables;
using TypeDefs.Character;
using Resources = TypeDefs.Resources;
using Utils = TypeDefs.Utils;

using TypeDefs.Clans;

namespace TypeDefs.General
{
    /// <summary>
    /// Stores SM holdings as uid -&gt; IntIntPair, where first is the number of copies and second
    /// is the level. The pairs are changed in place, so a count or level update never replaces the
    /// dictionary entry. A new instance starts with a null dictionary unless given a non-empty one,
    /// and AddSM creates it on first use.
    /// </summary>
    [Serializable]
    public class UserSMSCollection : Utils.Serializable<UserSMSCollection>
    {
        /// <summary>
        /// Leaves the collection null; every reader below checks for that null state before
        /// touching the dictionary.
        /// </summary>
        public UserSMSCollection()
        {
            this.collectedSMS = null;
        }

        /// <summary>
        /// An empty dictionary is not kept, so the object ends up in the same null state as the
        /// parameterless constructor; a non-empty one is stored as given, so later changes made
        /// through this object also show up in the caller's dictionary.
        /// </summary>
        public UserSMSCollection(Dictionary<string, Utils.IntIntPair> collectedSMS)
        {
            if (collectedSMS.Count > 0) 
            {
                this.collectedSMS = collectedSMS;
            }
        }

        /// <summary>
        /// Guards collectedSMS for the public members; the private HasSM and RemoveSM take no lock
        /// themselves and are only called while it is held.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Number of distinct SM uids, not the total of copies; entries whose count has dropped to
        /// zero stay in the dictionary and are still counted.
        /// </summary>
        public int Amount
        {
            get
            {
                lock (_lock)
                {
                    if(this.collectedSMS != null)
                    {
                        return this.collectedSMS.Count;
                    }

                    return 0;
                }
            }
        }

        private Dictionary<string, Utils.IntIntPair> collectedSMS;

        /// <summary>
        /// Returns the stored dictionary itself, possibly null, and reads it without taking _lock.
        /// </summary>
        public Dictionary<string, Utils.IntIntPair> CollectedSMS
        {
            get { return collectedSMS; }
        }

        #region OUT DAMN INTERFACE
        /// <summary>
        /// Упгрейд СМ, выдает новый уровень смки или:
        ///     -1, если позникли какие-то ошибки
        ///     
        /// !!! Юзер не проверяет смку на вместимость/не контролирует
        /// Для рандомных СМ максимальный уровень - 10
        /// </summary>
        /// <returns>The SM.</returns>
        /// <param name="uid">Uid.</param>
        /// <param name="cost">SM cost.</param>
        public int UpgradeSM(string uid, int cost, int maxLevel = 10)
        {
            lock (_lock)
            {
                #region EDGE CASES
                if (this.collectedSMS == null)
                {
                    return -1;
                }

                if (!this.collectedSMS.ContainsKey (uid))
                {
                    return -1;
                }
                #endregion

                // The cost is checked and taken before the level changes, and the clamp below does
                // not give it back: with the level already at maxLevel 10, a successful call still
                // spends cost and returns 10. A cost of zero or less fails in HasSM, so the call
                // returns -1.
                if (HasSM (uid, cost))
                {
                    RemoveSM (uid, cost);

                    int level = this.collectedSMS [uid].second + 1;
                    if (level > maxLevel) 
                    {
                        level = maxLevel;
                    }

                    this.collectedSMS [uid].second = level;
                    return level;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Добавляет смку игроку.
        /// </summary>
        /// <param name="uid">Uid.</param>
        /// <param name="amount">Amount.</param>
        public void AddSM(string uid, int amount, int level = 1)
        {
            lock (_lock)
            {
                // An empty uid or a non-positive amount is silently ignored.
                if (!string.IsNullOrEmpty (uid) && amount > 0)
                {
                    if (this.collectedSMS == null)
                    {
                        this.collectedSMS = new Dictionary<string, Utils.IntIntPair> ();
                    }

                    // For a uid already held only the count grows; the level argument is used only
                    // when the entry is created, so adding 3 copies at level 5 to an entry at
                    // level 2 leaves it at level 2.
                    if (this.collectedSMS.ContainsKey (uid)) 
                    {
                        this.collectedSMS [uid].first += amount;
                    } 
                    else
                    {
                        this.collectedSMS.Add (uid, new Utils.IntIntPair (amount, level));
                    }
                }
            }
        }

        /// <summary>
        /// Adds each pair's weight as a copy count at level 1 and skips null pairs; no lock is held
        /// across the loop, since each AddSM call locks on its own, so other callers can interleave
        /// between pairs.
        /// </summary>
        public void AddSMS(List<Utils.StringINTPair> sms)
        {
            if (sms == null) 
            {
                return;
            }

            for(int i = 0; i < sms.Count; i++)
            {
                var smPair = sms [i];
                if (smPair != null)
                {
                    this.AddSM (smPair.uid, smPair.weight, 1);
                }
            }
        }

        /// <summary>
        /// Возвращает УИД смки, количество и уровень, если таковая имеется.
        /// </summary>
        /// <returns>The SMS in UserString.</returns>
        /// <param name="uid">Uid.</param>
        public Utils.StringIntIntPair GetUserSM(string uid)
        {
            lock (_lock)
            {
                if (!string.IsNullOrEmpty (uid) && this.collectedSMS != null && this.collectedSMS.ContainsKey(uid))
                {
                    // Builds a new pair from the current values, so later changes to the
                    // collection don't alter the returned object.
                    return new Utils.StringIntIntPair (uid, this.collectedSMS [uid].first, this.collectedSMS[uid].second);
                }
                return null;
            }
        }

        /// <summary>
        /// Reports 0 for an empty uid, a null collection or an unknown uid, the same as for an
        /// entry whose count has reached zero.
        /// </summary>
        public int GetSmAmount(string uid)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty (uid))
                {
                    return 0;
                }
                if(this.collectedSMS == null)
                {
                    return 0;
                }
                if(!this.collectedSMS.ContainsKey(uid))
                {
                    return 0;
                }

                return this.collectedSMS [uid].first;
            }
        }

        /// <summary>
        /// Unknown entries report level 1, the level AddSM gives new entries by default, and stored
        /// levels of zero or below are raised to 1.
        /// </summary>
        public int GetSMLevel(string uid)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty (uid))
                {
                    return 1;
                }
                if(this.collectedSMS == null)
                {
                    return 1;
                }
                if(!this.collectedSMS.ContainsKey(uid))
                {
                    return 1;
                }

                int level = this.collectedSMS [uid].second;
                if (level <= 0) 
                {
                    level = 1;
                }

                return level;
            }
        }

        /// <summary>
        /// True as soon as the uid has an entry, even one with a count of zero.
        /// </summary>
        public bool Contains(string uid)
        {
            lock (_lock)
            {
                if (this.collectedSMS == null) 
                {
                    return false;
                }

                return this.collectedSMS.ContainsKey (uid);
            }
        }

        /// <summary>
        /// Отдает одну смку. Если смок нет - вернет false
        /// </summary>
        /// <returns><c>true</c>, if SM was donated, <c>false</c> otherwise.</returns>
        /// <param name="uid">Uid.</param>
        public bool Donate(string uid)
        {
            lock (_lock)
            {
                return this.RemoveSM (uid, 1);
            }
        }

        /// <summary>
        /// Хватает ли смок на указанное количество
        /// </summary>
        /// <returns><c>true</c>, if enough SMs are present, <c>false</c> otherwise.</returns>
        /// <param name="uid">Uid.</param>
        /// <param name="amount">Amount.</param>
        private bool HasSM(string uid, int amount)
        {
            if (string.IsNullOrEmpty (uid) || amount <= 0)
            {
                return false;
            } 
            else if (this.collectedSMS == null)
            {
                return false;
            }
            else if (!this.collectedSMS.ContainsKey (uid))
            {
                return false;
            }
            else
            {
                // Example: with 4 copies held, amount 4 passes and amount 5 fails.
                int currentAmount = this.collectedSMS [uid].first;
                return currentAmount >= amount;
            }
        }

        /// <summary>
        /// Отнимает указанное количество смок
        /// Если действие удачно - true, в противном случае(смок не хватает и т.д.) false
        /// </summary>
        /// <returns><c>true</c>, if SM was removed, <c>false</c> otherwise.</returns>
        /// <param name="uid">Uid.</param>
        /// <param name="amount">Amount.</param>
        private bool RemoveSM(string uid, int amount)
        {
            // HasSM has already required count >= amount, so the result can't go negative; the
            // entry is kept at zero rather than removed.
            if (this.HasSM (uid, amount))
            {
                int currentAmount = this.collectedSMS [uid].first;

                currentAmount -= amount;
                if (currentAmount <= 0) 
                {
                    currentAmount = 0;
                } 

                this.collectedSMS [uid].first = currentAmount;
                return true;
            } 
            else
            {
                return false;
            }
        }
        #endregion
    }
    #region General Settings
    /// <summary>
    /// Game-wide configuration values with no behaviour of their own; the nested AdSettings and
    /// FriendSettings group related values.
    /// </summary>
    [Serializable]
    public class GeneralSettingsInfo : Utils.Serializable<GeneralSettingsInfo>
    {
        #region User's stuff
        // тут инфо про то сколько опыта мы даем за уровени [1 -> 2, 2 -> 3 и т.п]
        public List<User.UserLevelUpInfo> userLevelUpInfo { get; set; }
        public int activeDeckSize { get; set; }
        public int storyUnlockLeague { get; set; }
        public int teamPvPUnlockLeague { get; set; }
        public int clansUnlockLeague { get; set; }
        public int missionsTillChest { get; set; }
        public int maxMessagesInChat { get; set; }
        public int leagueTopAmount { get; set; }
        public int leagueUserTopAmount { get; set; }
        public int donatorLastDays { get; set; }

        // циферки за смену имени юзера и перса
        public Resources.Resource userNameChangeCost { get; set; }
        public Resources.Resource charNameChangeCost { get; set; }
        public Resources.Resource facebookConnectReward { get; set; }

        [Serializable]
        public class AdSettings : Utils.Serializable<GeneralSettingsInfo.AdSettings>
        {
            public int chestSpeedUpPerViewMin { get; set; }
            public int maxViewsPerDay { get; set; }
        }

        public AdSettings adSettings { get; set;}

        #endregion
        public List<string> pageURLs { get; set; }

        [Serializable]
        public class FriendSettings : Utils.Serializable<GeneralSettingsInfo.FriendSettings>
        {
            public int waitFriendSec { get ;set; }
            public int maxFriends { get; set; }
            public int maxActiveRequests { get; set; }

            /// <summary>
            /// В секундах
            /// </summary>
            public int requestLifespan { get; set; }
        }

        public FriendSettings friendSettings { get; set; }
    }
    #endregion
}

#region LOCALES
namespace TypeDefs.General
{
    /// <summary>
    /// Основной взаимодействующий с пользователем класс. Его мы и прибинжигаем к UI.
    /// </summary>
    [Serializable]
    public class Locale : Utils.Serializable<Locale>
    {
        /// <summary>
        /// Maps uid to text for the single language in lang.
        /// </summary>
        public Dictionary<string, string> entries;

        /// <summary>
        /// Order matters: lang is set before the loop because GetLangText is passed the field, not
        /// the language parameter. When localeData holds the same UID more than once, only the
        /// first is kept; an entry with no text for the language maps to "empty".
        /// </summary>
        public Locale(List<LocaleEntry> localeData, Lang language)
        {
            this.entries = new Dictionary<string, string> ();
            this.lang = language;
            
            for (int i = 0; i < localeData.Count; ++i)
            {
                if(!this.entries.ContainsKey(localeData[i].UID))
                {
                    this.entries.Add (localeData [i].UID, localeData [i].GetLangText (lang));
                }
            }
        }

        /// <summary>
        /// Each member's numeric value follows its position in this list, so inserting or
        /// reordering members changes the values of every member after it.
        /// </summary>
        public enum Lang
        {
            EN, RU, DE, ES_EU, ES_LATAM, PT_BR, PT_EU, ZH_S, ZH_T, FR, JA, KO, IT, PL, TR, VI, TH, ID, MS
        }

        public Lang lang;
    }

    /// <summary>
    /// Локализованная версия одного текстового блока
    /// </summary>
    public class LocaleEntry
    {
        public string UID { get; set;}
        public List<LocaleString> data { get; set;}

        /// <summary>
        /// Linear scan returning the text of the first LocaleString for the language; with none
        /// found it returns the literal "empty", never null.
        /// </summary>
        public string GetLangText(Locale.Lang lang)
        {
            for (int i = 0; i < this.data.Count; ++i) 
            {
                if (this.data [i].lang == lang) 
                {
                    return this.data [i].text;
                }
            }

            return "empty";
        }
    }

    /// <summary>
    /// Класс для описания языка и его данных.
    /// </summary>
    public class LocaleString
    {
        public Locale.Lang lang { get;set;}
        public string text { get;set;}
    }
}
#endregion

// DO NOT MOVE
#region MIGRATION
namespace TypeDefs.General
{
    /// <summary>
    /// Wrapper around a list of profile extracts; the constructor makes sure the list is non-null
    /// on a fresh instance.
    /// </summary>
    [Serializable]
    public class MigrateInfo : Utils.Serializable<MigrateInfo>
    {
        public List<MigrateUserInfo> profiles { get; set; }

        public MigrateInfo()
        {
            profiles = new List<MigrateUserInfo> ();
        }
    }

    /// <summary>
    /// Выдержка информации из юзера для отправки на клиента
    /// </summary>
    [Serializable]
    public class MigrateUserInfo : Utils.Serializable<MigrateUserInfo>
    {
        public long ID { get; set; }
        public int league { get; set; }
        public int level { get; set; }

        public string name { get; set; }
        
        /// Информация о ресурсах
        public int rating { get; set; }
        public int gold { get; set; }
        public int gems { get; set; }

        /// Является ли юзер вип-персоной
        public bool hasSubscription { get ;set; }

        /// Если есть - фейсбукоид
        public string facebookID { get; set; }

        /// Если уж зашел разговор о кланах... тут оно все.
        public long clanUID { get; set; }
        public string clanName { get; set; }
        public Utils.StringPair clanIcon { get; set; }
        public Clans.ClanData.ClanMember.Role clanRole { get; set; }

        public General.UserStats stats { get; set; }
        public List<MigrateCharacterInfo> characters { get; set; }
        public bool isFriend { get ;set; }

        public MigrateUserInfo()
        {
            characters = new List<MigrateCharacterInfo> ();
        }

        /// <summary>
        /// Copies identity, league, level, rating, gold and gem counts, VIP state, Facebook id,
        /// clan uid and stats from the profile. A null character list leaves characters empty
        /// rather than null.
        /// </summary>
        public MigrateUserInfo(UserProfile user, List<Character.Character> chars, bool isFriend = false)
        {
            this.ID = user.ID;
            this.league = user.LeagueUID;
            
            this.name = user.Name;
            this.level = user.Level;
            this.rating = user.Inventory.GetResCount (Resources.ResType.RATING);
            this.gold = user.Inventory.GetResCount (Resources.ResType.GOLD);
            this.gems = user.Inventory.GetResCount (Resources.ResType.GEMS);
            this.hasSubscription = user.IsVip();
            
            this.facebookID = user.FacebookID;
            this.clanUID = user.clanUID;

            this.stats = user.Stats;

            this.characters = new List<MigrateCharacterInfo> ();
            if (chars != null) 
            {
                foreach (var item in chars) 
                {
                    this.characters.Add (new MigrateCharacterInfo (item));
                }
            }

            this.isFriend = isFriend;
        }
    }

    [Serializable]
    public class MigrateCharacterInfo
    {
        public string UID { get; set; }
        public int level { get; set; }
        public string skin { get; set; }

        public MigrateCharacterInfo()
        {
        }

        /// <summary>
        /// A null character leaves UID, level and skin at their defaults.
        /// </summary>
        public MigrateCharacterInfo(Character.Character character)
        {
            if (character != null) 
            {
                this.UID = character.UID;
                this.level = character.Level;
                this.skin = character.ActiveSkinID;
            }
        }
    }
}
#endregion

// Для всяких аддищний нам нужно инфа про то, когда мы последний раз видели рекламу и скока мы ее уже посмотрели
namespace TypeDefs.General
{
    [Serializable]
    public class UserAd : Utils.Serializable<UserAd>
    {
        public int todayViews { get ;set;}

        public DateTime lastView { get ;set;}
    }
}
