using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using TypeDefs;
using TypeDefs.Resources;

using TypeDefs.General.User;

using TypeDefs.Activities;
using TypeDefs.Gacha;

namespace TypeDefs.General {

    [Serializable]
    public class UserProfile : Utils.Serializable<UserProfile> {

        /// <summary>
        /// Not serialized; after deserialization it must be set again.
        /// </summary>
        [NonSerialized]
        public TypeDefs.Gacha.GachaUserState GachaState;

        #region Properties

        public long ID { get; set; }

        /// <summary>
        /// Уникальный номер устройства пользователя
        /// </summary>
        public string IMEI { get; set; }

        /// <summary>
        /// Уникальный ID используемого пользователем чара (null если еще пользователь не создал готов игре)
        /// </summary>
        public string ActiveCharID { get; set; }

        /// <summary>
        /// Инвентарь игрока
        /// </summary>
        public UserInventory Inventory { get; set; }

        /// <summary>
        /// Уникальный ID пользователя Facebook
        /// </summary>
        public string FacebookID { get; set; }

        /// <summary>
        /// Уникальный ID пользователя Google Play Game Service
        /// </summary>
        public string GPGS_ID { get; set; }

        /// <summary>
        /// ID пользователя в Game center
        /// </summary>
        public string GameCenterID { get; set; }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ID лиги пользвателя
        /// </summary>
        public int LeagueUID { get; set; }

        /// <summary>
        /// Уровень игрока в игре
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Опыт игрока
        /// </summary>
        public int Experience { get; set; }

        /// <summary>
        /// Максимальное количество консюмаблов для использования в шкатулке
        /// </summary>
        public int MaxConsumables { get; set; }

        public bool TutorialIsDone { get; set; }

        /// <summary>
        /// Слоты выкованных предметов
        /// </summary>
        public List<int> AvailableGearSlots { get; set; }

        /// <summary>
        /// Когда создан аккаунт
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Последний момент, когда заходил в игру
        /// </summary>
        public DateTime LastOnline { get; set; }

        /// <summary>
        /// Активные миссии
        /// </summary>
        public List<Task> ActiveMissions { get; set; }

        /// <summary>
        /// Момент выдачи миссий
        /// </summary>
        public DateTime MissionsDateTime { get; set; }

        /// <summary>
        /// Прогресс по сюжетной кампании
        /// </summary>
        public UserStoryProgress StoryProgress { get; set; }

        /// <summary>
        /// Информация об состоянии пользователя относительно рекламы
        /// </summary>
        public UserAd Ad { get; set; }

        /// <summary>
        /// Статистика пользователя
        /// </summary>
        public UserStats Stats { get; set; }

        /// <summary>
        /// Уникальный ID кланы пользователя
        /// </summary>
        public long clanUID { get; set; }

        /// <summary>
        /// Черный рынок
        /// </summary>
        public UserBlackMarketOffer BMOffer { get; set; }
        
        /// <summary>
        /// Возможные покупки пользователя
        /// </summary>
        public UserPurchasesState PurchasesState { get; set; }

        public TypeDefs.Shop.Sales.SaleOfferCollection ActiveSales { get; set; }
        #endregion Properties

        #region Init
        /// <summary>
        /// Инициализирует экземпляр класса UserProfile
        /// Создает UserProfile нового пользователя
        /// </summary>
        public UserProfile(string IMEI) {
            this.IMEI = IMEI;
            Inventory = new UserInventory();
            Inventory.AddRes(new Resource(ResType.GOLD,  500, -1));
            Inventory.AddRes(new Resource(ResType.GEMS,  150, -1));
            Inventory.AddRes(new Resource(ResType.RATING,  0, -1));
            ActiveCharID = null;
            LeagueUID = -1;
            Level = 1;
            Stats = new UserStats();
            Ad = new UserAd();
            Created = DateTime.UtcNow;
            LastOnline = DateTime.UtcNow;
            
            // Only this constructor creates GachaState and PurchasesState; the full constructor
            // takes whatever is passed in, null included.
            GachaState = new TypeDefs.Gacha.GachaUserState();
            PurchasesState = new UserPurchasesState();
        }

        public UserProfile(long id, string imei, string activeCharID, UserInventory inventory
                , string facebookID, string gpgsID, string gameCenterID, string name, int leagueUID
                , int level, int experience, List<int> availableGearSlots, bool tutIsDone
                , UserStats stats, UserAd ad, List<Task> activeMissions, DateTime missionsDateTime, UserStoryProgress storyProgress
                , long clanUID, DateTime created, DateTime lastOnline
                , TypeDefs.Gacha.GachaUserState gachaUserState, UserPurchasesState purchasesState, TypeDefs.Shop.Sales.SaleOfferCollection userSales) {
            this.ID = id;
            this.IMEI = imei;
            this.ActiveCharID = activeCharID;
            this.Inventory = inventory;
            this.FacebookID = facebookID;
            this.GPGS_ID = gpgsID;
            this.GameCenterID = gameCenterID;
            this.Name = name;
            this.LeagueUID = leagueUID;
            this.Level = level;
            this.Experience = experience;
            this.AvailableGearSlots = availableGearSlots;
            this.TutorialIsDone = tutIsDone;
            this.Stats = stats;
            this.Ad = ad;
            this.ActiveMissions = activeMissions;
            this.MissionsDateTime = missionsDateTime;
            this.StoryProgress = storyProgress;
            this.clanUID = clanUID;
            this.Created = created;
            this.LastOnline = lastOnline;
            this.GachaState = gachaUserState;
            this.PurchasesState = purchasesState;
            this.ActiveSales = userSales;
        }
        #endregion Init

        #region Methods
        /// <summary>
        /// Возвращает информацию о недостающих резурсах относительно инвентаря игрока.
        /// </summary>
        public ResourceList GetMissingResInfo(List<Resource> ress) {
            // Only shortfalls are returned; an empty list means everything is affordable.
            List<Resource> ret = new List<Resource>();
            foreach (Resource res in ress) {
                Resource missRes = GetMissResInfo(res);
                if (missRes != null) ret.Add(missRes);
            }
            ResourceList resList = new ResourceList();
            resList.ress = ret;
            return resList;
        }

        /// <summary>
        /// Возвращает информацию о недостающих резурсах относительно инвентаря игрока.
        /// </summary>
        public ResourceList GetMissingResInfo(Resource res) {
            List<Resource> resList = new List<Resource>(){res};
            return GetMissingResInfo(resList);
        }

        /// <summary>
        /// A default name is "Player" followed by digits only, e.g. "Player123" qualifies; "Player"
        /// alone or "PlayerX1" do not. Name must not be null.
        /// </summary>
        public bool IsFreeNameChange() {
            if (Name.Length > 6 && Name.Substring(0, 6) == "Player") {
                long res;
                if (Int64.TryParse(Name.Substring(6), out res)) {
                    return true;
                }
            }
            return false;
        }

        public bool IsVip() {
            // With no purchase state the player is not VIP.
            return (PurchasesState != null) ? PurchasesState.vipEnd > DateTime.UtcNow : false;
        }
        #endregion Methods

        #region ServiceMethods
        /// <summary>
        /// Returns null when nothing is missing. Needing 100 gold with 30 held gives a resource of
        /// count 70 whose maxCount holds the 30 owned.
        /// </summary>
        private Resource GetMissResInfo(Resource res) {
            Resource missRes = null;
            int resAmount = Inventory.GetResCount(res.type);
            int missAmount = res.count - resAmount;
            if (missAmount > 0) missRes = new Resource(res.type, missAmount, resAmount);
            return missRes;
        }
        #endregion ServiceMethods

        public override string ToString() {
            string outStr = "UserProfile - ID: " + ID + ", IMEI: " + IMEI;
            return outStr;
        }
    }
}
