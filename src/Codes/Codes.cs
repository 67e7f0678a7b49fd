/*
 * Defines the numeric codes for operations, request parameters, response parameters and event
 * parameters, along with small enums for stickers, gacha entries, ad rewards and resource types.
 * Combat contracts sit alongside them. The combat interfaces refer to each other: ICombat exposes
 * an ICombatRules and an IEffectsCTR, ICombatRules points back to its ICombat and to an IRound,
 * and IEffectsCTR exposes the shared CombatStateInfo. The using directive supplies Guid and
 * IDisposable for those interfaces.
 */
using System;

namespace TypeDefs.Codes {
    /// <summary>
    /// The TEST, GAME and COMBAT names parallel the TEST_CODES, GAME_CODES and COMBAT_CODES markers
    /// in OperationCode, but the shown code does not link the two enums. NONE = 0 is what
    /// default(OperationCodeType) yields.
    /// </summary>
    public enum OperationCodeType {
        NONE = 0,
        TEST = 1,
        GAME = 2,
        COMBAT = 3
    }

    /// <summary>
    /// Every value is explicit and the values run 0 to 120 without gaps, so all of them fit in the
    /// byte base type. C# accepts duplicate enum values, so a new member given a number already in
    /// use silently aliases the older code instead of failing to compile.
    /// </summary>
    public enum OperationCode : byte {
        /// <summary>
        /// Codes 0 to 7 come before any group marker. Because UpdateSettings is 0, an OperationCode
        /// that was never assigned reads as UpdateSettings.
        /// </summary>
        UpdateSettings = 0,
        GetServersInfo = 1,
        PrepareGameServerToTearDown = 2,
        ForceLogOffUser = 3,
        InitServerSettings = 4,
        DeleteUser = 5,
        UpdateSale = 6,
        RemoveSale = 7,

        /// <summary>
        /// The markers bracket the groups. For example, TEST_CODE_1 and TEST_CODE_2 (9 and 10) lie
        /// strictly between TEST_CODES (8) and GAME_CODES (11).
        /// </summary>
        TEST_CODES = 8,
        TEST_CODE_1 = 9,
        TEST_CODE_2 = 10,

        /// <summary>
        /// Game codes run from 12 (Login) to 82 (GetClanList), strictly between GAME_CODES (11) and
        /// COMBAT_CODES (83).
        /// </summary>
        GAME_CODES = 11,
        Login = 12,
        ReestablishConnection = 13,
        GetConfigMD5 = 14,
        GetConfig = 15,
        GetGameServerInfo = 16,
        GetClientVersionCode = 17,
        MigrateProfile = 18,

        ChooseCharacter = 19,

        GetTutorialStep = 20,
        GetUserProfile = 21,
        GetCharacterInfo = 22,
        GetCharacterCollection = 23,
        GetInventory = 24,
        SetSpecials = 25,
        SetActiveHandID = 26,
        BuyCharacterSkin = 27,
        ConsumAction = 28,
        SetActiveGears = 29,
        BuyCharacter = 30,
        BuyShopEntry = 31,
        UpgradeSpecial = 32,
        SetActiveCharacter = 33,
        GearAction = 34,
        StartOpenChest = 35,
        GetChestContent = 36,
        SpeedUpChest = 37,

        SetFacebookID = 38,

        GetDailyBonus = 39,
        ClaimDailyBonus = 40,

        ReadNews = 41,
        ClaimNews = 42,
        GetAllNews = 43,

        GetAllUserGifts = 44,
        ClaimUserGift = 45,

        AdView = 46,
        ChangeName = 47,
        ChangeCharacterName = 48,

        AddFriend = 49,
        ConfirmFriendInvite = 50,
        RejectFriendInvite = 51,
        GetFriendList = 52,
        RemoveFriend = 53,

        GetLeagueTop = 54,
        GetFriendsTop = 55,

        GetPlayerInfo = 56,

        Craft = 57,
        GetMissionReward = 58,
        CheckShopEntry = 59,
        GetAvailableSales = 60,
        GetBMOffer = 61,

        GetActiveStory = 62,
        StartStoryQuest = 63,
        ClaimQuestReward = 64,
        GetStoryCharacter = 65,

        CreateClan = 66,
        RefreshClanData = 67,
        JoinLeaveClan = 68,
        InviteUserToClan = 69,
        ProcessJoinClanRequest = 70,
        ProcessClanInvite = 71,
        ChangeMemberRole = 72,
        ClaimClanReward = 73,
        SendMessageToClan = 74,
        RequestSm = 75,
        DonateSm = 76,
        DonateCharToTower = 77,
        SetCharToTowerPoint = 78,
        SetTrapToTowerLevel = 79,
        AttackTowerPoint = 80,
        GetTopClans = 81,

        GetClanList = 82,

        /// <summary>
        /// Every code from 84 to 119 lies above this marker, including the party, chat, achievement
        /// and roulette codes.
        /// </summary>
        COMBAT_CODES = 83,
        BattleLoadingComplete = 84,
        SelectOpponent = 85,
        Turn = 86,
        UseSpecialMove = 87,
        UseConsumable = 88,
        SendSticker = 89,
        GetCombatState = 90,

        CreateParty = 91,
        AddPlayerToParty = 92,
        KickPlayerFromParty = 93,
        ConfirmPartyInvite = 94,
        RejectPartyInvite = 95,
        LeaveParty = 96,
        PlayerReadyToBattle = 97,
        ChangePartyCapacity = 98,
        FindPartyMatch = 99,
        StopSearchPartyMatch = 100,
        ChallengeFriend = 101,
        AcceptChallenge = 102,
        CancelChallenge = 103,
        LoginOnFriendsServer = 104,
        ConnectToChatRoom = 105,
        DisconnectFromChatRoom = 106,
        SendMessageToChatRoom = 107,
        GetActiveChallenge = 108,
        SendPersonalMessage = 109,
        DeletePersonalMessage = 110,
        GetPersonalMessages = 111,
        GetChallengeRatings = 112,
        DonateSmToTrap = 113,
        GetUserAchievements = 114,
        UpdateAchievements = 115,
        GetAchievementReward = 116,
        BanUserInChat = 117,
        SpinRoulette = 118,
        GetCurrentGachaSeason = 119,

        /// <summary>
        /// At 120 this value is one past the last real code, GetCurrentGachaSeason = 119, and it
        /// equals the number of codes before it (0 through 119). A code appended later must come
        /// before it, and this value must then be raised to stay one past the end.
        /// </summary>
        END_OF_OP_CODES = 120
    }

    /// <summary>
    /// Keys run 0 to 43. Several keys (String, Bool, Long, Int, LongArray) name a value type
    /// instead of a meaning. The numbering is independent of the other parameter enums: UserID is 8
    /// here, 45 in EventParameterCode and 50 in ResponseParameterCode. A key therefore means
    /// something only together with the enum it is read as. Default is ConfigName.
    /// </summary>
    public enum RequestParameterCode : byte {
        ConfigName = 0,
        GameServerID = 1,
        HostName = 2,
        TutorialStepNum = 3,
        String = 4,
        Bool = 5,
        Long = 6,
        Int = 7,
        UserID = 8,

        IMEI = 9,
        FacebookID = 10,

        FBAccessToken = 11,
        GPGS_ID = 12,
        GameCenterID = 13,

        DeleteUserID = 14,
        SpecialUIDs = 15,
        ConsumableUIDs = 16,
        GearsUIDs = 17,
        FriendID = 18,
        FriendIDs = 19,
        UserName = 20,
        CharacterName = 21,
        ResourceType = 22,
        NewsID = 23,
        UserGiftID = 24,
        AdRewardType = 25,
        LongArray = 26,
        UserInfo = 27,
        StoreName = 28,
        PurchaseInfo = 29,
        Signature = 30,
        TransactionID = 31,
        ClanBaseData = 32,
        ClanUID = 33,
        CharacterID = 34,
        PlayerTurn = 35,
        SelectOpponent = 36,
        UseMove = 37,
        IntCount = 38,
        ShopEntryID = 39,
        ShopEntryType = 40,
        PartyCapacity = 41,
        StickerType = 42,
        UseGems = 43
    }

    /// <summary>
    /// Keys run 0 to 53 without gaps. The generic slots use different numbers from the request
    /// keys: String is 1 here but 4 in RequestParameterCode, and Long is 3 here against 6.
    /// </summary>
    public enum EventParameterCode : byte {
        Integer = 0,
        String = 1,
        Bool = 2,
        Long = 3,
        CharacterObj = 4,
        LeagueUID = 5,

        Resource = 6,
        ResourceList = 7,
        Reward = 8,

        UserProfile = 9,
        UserInventory = 10,
        UserCollection = 11,

        ChestSlot = 12,
        ChestContent = 13,
        Task = 14,
        ClanUID = 15,

        ClanChat = 16,
        ClanMessage = 17,

        ClanData = 18,
        ClanMember = 19,
        ClanEventProgress = 20,
        ClanTowerData = 21,
        ClanUsers = 22,
        ClanWarData = 23,

        ClanDataCollection = 24,
        ArenaProperties = 25,

        EffectObj = 26,
        EffectAffect = 27,

        TurnResult = 28,

        CombatCharID = 29,
        UseMove = 30,

        SelectOpponentInfo = 31,
        CombatCharacter = 32,
        CombatCharacterState = 33,
        SMBaseObj = 34,
        GearObj = 35,
        StickerType = 36,
        CombatState = 37,
        CombatStateUpdate = 38,
        CombatResult = 39,
        Name = 40,
        PartyInfo = 41,
        MatchInfo = 42,
        Friend = 43,

        CpuUsage = 44,
        UserID = 45,
        UpdatedSettings = 46,
        HostName = 47,
        LongArray = 48,
        Msg = 49,
        Ratings = 50,
        Info = 51,
        Trap = 52,
        ClansTop = 53
    }

    /// <summary>
    /// Error = 0 makes default(ResponseParameterCode) equal Error, so an unset key compares equal
    /// to the error slot. The keys continue without gaps up to GachaSeason = 55.
    /// </summary>
    public enum ResponseParameterCode : byte {
        Error = 0,
        ServersInfo = 1,
        ServerUnavailableReason = 2,
        ServerSettings = 3,
        OnlineUserCollection = 4,
        VersionCode = 5,
        GameServerHostName = 6,
        GameClientPort = 7,
        ConfigMD5List = 8,
        ConfigName = 9,
        ConfigObject = 10,
        BoolData = 11,
        StringData = 12,
        IntData = 13,
        NumberData = 14,

        Gear = 15,
        ChestContent = 16,
        StoryInfo = 17,
        UserProfile = 18,
        UserInventory = 19,
        UseMove = 20,
        CharactersCollection = 21,
        Character = 22,
        Friends = 23,
        ResourceList = 24,
        ConsumList = 25,
        GearsList = 26,
        UserSM = 27,
        Reward = 28,

        BMOffer = 29,

        LeagueTop = 30,
        FriendsTop = 31,

        ModifierList = 32,
        GiftRes = 33,
        GiftConsum = 34,

        DailyBonus = 35,

        NewsList = 36,
        SaleList = 37,
        UserGifts = 38,

        UserAd = 39,

        MigrateInfo = 40,

        ClanData = 41,
        MatchInfo = 42,
        ArenProperties = 43,

        CombatCharacterID = 44,
        CombatCharacter = 45,
        CombatCharacterState = 46,
        CombatState = 47,
        CombatStateUpdate = 48,
        PartyInfo = 49,
        UserID = 50,
        UserInfo = 51,
        Info = 52,
        Messages = 53,
        AchievementList = 54,
        GachaSeason = 55
    }
}

namespace TypeDefs {
    namespace Combat {
        /// <summary>
        /// Eight sticker kinds numbered 0 to 7, stored in a byte.
        /// </summary>
        public enum StickerType : byte {
            JOY = 0,
            SADNESS = 1,
            ANGER = 2,
            MOCKERY = 3,
            GG = 4,
            KISS = 5,
            FRIGHT = 6,
            POO = 7
        }

        namespace Logic {
            /// <summary>
            /// The round contract raises onNextTurn and onSelectOpponent and exposes the
            /// CombatStateInfo it works on. ICombatRules also declares StartCombat and
            /// SelectOpponent(SelectOpponentInfo) with the same signatures, and it reaches this
            /// interface through its Round property. GetRandomOpponent receives the offending
            /// character, so the choice can depend on who is attacking.
            /// </summary>
            public interface IRound {
                event CombatEvents.OnNextTurn onNextTurn;
                event CombatEvents.OnSelectOpponent onSelectOpponent;

                CombatStateInfo CombatInfo { get; }

                void StartCombat();
                void OnTurn();
                void OnTurnEnd();
                void SelectOpponent(SelectOpponentInfo info);
                CombatCharacter GetRandomOpponent(CombatCharacter offender);
            }
        }
    }   //namespace Combat

    namespace Gacha {
        /// <summary>
        /// Six entry kinds numbered 0 to 5. RES = 0 is what default(GachaEntryType) returns.
        /// </summary>
        public enum GachaEntryType {
            RES = 0,
            SM = 1,
            CONSUM = 2,
            GEAR = 3,
            SKIN = 4,
            CHAR = 5
        }

        /// <summary>
        /// Four card colors. GRAY = 0 is the default value.
        /// </summary>
        public enum GachaCardColor {
            GRAY = 0,
            GOLD = 1,
            PURPLE = 2,
            GREEN = 3
        }
    }

    namespace General {
        /// <summary>
        /// Has one member, CHEST_SPEED_UP = 0, which is also the default.
        /// RequestParameterCode.AdRewardType (25) is the request key with the same name.
        /// </summary>
        public enum AdRewardType : byte {
            CHEST_SPEED_UP = 0
        }
    }  //namespace General

    namespace Interfaces {
        /// <summary>
        /// Player actions take a Guid peerID that identifies the caller, while OnDisconnect takes
        /// an int ccID instead. EndTurn, UseSM and UseConsum have the same parameter lists as
        /// ICombatRules.Turn and IEffectsCTR.UseSM and UseConsum.
        /// </summary>
        public interface ICombat {
            Combat.CombatStateInfo Info { get; }
            ICombatRules Rules { get; }
            IEffectsCTR EffectCTR { get; }
            Combat.ArenaProperties Props { get; }

            void EndTurn(Combat.PlayerTurn turn, Guid peerID);
            void UseSM(Character.Specials.UseMove useMove, Guid peerID);
            void UseConsum(Character.Specials.UseMove useMove, Guid peerID);
            void OnDisconnect(int ccID);
        }

        /// <summary>
        /// Extends IDisposable, so implementations are expected to be disposed. AddCharacter and
        /// CheckCombatEnd return bool results that callers can test. Combat points back to the
        /// owning ICombat, which in turn exposes this object as Rules.
        /// </summary>
        public interface ICombatRules : IDisposable {
            event Combat.CombatEvents.OnCombatStart onCombatStart;
            event Combat.CombatEvents.OnTurnResult onTurnResult;
            event Combat.CombatEvents.OnCombatEnd onCombatEnd;

            ICombat Combat { get; }
            Combat.Logic.IRound Round { get; }

            void StartCombat();
            void Init();
            void Turn(Combat.PlayerTurn turn, Guid peerID);
            void SelectOpponent(Combat.Logic.SelectOpponentInfo info);
            bool AddCharacter(Combat.CombatCharacter cc);
            void RemoveCharacter(int ccID);
            void OnOffenderDeath();
            bool CheckCombatEnd();
        }

        /// <summary>
        /// onUseSM and onUseConsum share the OnUseSM delegate type, and onAddSpecials and
        /// onRemoveSpecials share OnAddSpecials, so one handler method can subscribe to either
        /// event of a pair. ApplyEffect and EffectSpawnEffect return bool outcomes. Like
        /// ICombatRules, this interface is IDisposable.
        /// </summary>
        public interface IEffectsCTR : IDisposable {
            event Combat.CombatEvents.OnUseSM onUseSM;
            event Combat.CombatEvents.OnUseSM onUseConsum;
            event Combat.CombatEvents.OnAddEffect onAddEffect;
            event Combat.CombatEvents.OnEffectAffect onEffectAffect;
            event Combat.CombatEvents.OnRemoveEffect onRemoveEffect;
            event Combat.CombatEvents.OnAddSpecials onAddSpecials;
            event Combat.CombatEvents.OnAddSpecials onRemoveSpecials;
            event Combat.CombatEvents.OnManaChange onManaChange;
            event Combat.CombatEvents.OnCCDead onCCDead;

            Combat.CombatStateInfo State { get; }

            void UseSM(Character.Specials.UseMove useMove, Guid peerID);
            void UseConsum(Character.Specials.UseMove useMove, Guid peerID);
            bool ApplyEffect(Character.EVals eValues, Combat.CombatCharacter aim, Combat.CombatCharacter owner);
            void OnCombatStart();
            void OnTurnEnd(Combat.TurnResult result);
            bool EffectSpawnEffect(Combat.SpawnEffectInfo spawnEffectInfo);
        }
    }  //namespace Interfaces

    namespace Resources {
        /// <summary>
        /// NONE = 0 is what default(ResType) yields, so a resource field that was never set reads
        /// as NONE and not as GOLD. Values run 0 to 14 without gaps.
        /// </summary>
        public enum ResType {
            NONE = 0,
            GOLD = 1,
            GEMS = 2,
            REAL = 3,
            EXP = 4,
            RATING = 5,
            TIME = 6,
            TASK = 7,
            STAR = 8,
            SEASON_KEY = 9,
            SUPER_GAME_POINTS = 10,
            SPARES = 11,
            CLAN_POINTS = 12,
            CLAN_XP = 13,
            CHALLENGE_PTS = 14
        }
    }
} //namespace TypeDefs
