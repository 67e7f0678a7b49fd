/*
 * Codes for events, one byte each. Members without an explicit value count up from Test = 0 in the
 * order written, across the blank lines, so StartCombat is 25.
 */
namespace TypeDefs.Codes
{
    /// <summary>
    /// Because values follow position, inserting or reordering a member shifts the number of every
    /// member after it, while appending at the end keeps existing numbers. The byte type allows at
    /// most 256 codes.
    /// </summary>
    public enum EventCode : byte
    {
        Test = 0,
        AddFriend,
        ConfirmFriendInvite,
        UserLevelUp,
        OnLeagueUpdate,
        SMUpgradeComplete,
        NotEnoughRess,
        ChestTimerStart,
        ChestTimerElapsed,
        MissionProgressUpdate,
        ClanCreated,
        ClanUpdate,
        NewClanMessage,
        ClanMessageUpdate,
        MemberRelatedEvent,
        ClanEventUpdate,
        ClanRewardEvent,
        ClanTowerUpdate,
        ClanWarUpdate,
        NewSmDonate,
        NewJoinRequest,
        InviteToClan,
        ClansTop,
        ClanListByName,
        RecommendedClans,

        StartCombat,
        OnAddMana,
        OnTurnResult,
        OnSelectOpponent,
        OnNextTurn,
        OnUseSpecialMove,
        OnUseConsumable,
        OnAddEffect,
        OnRemoveEffect,
        OnEffectAffect,
        OnAddSpecials,
        OnRemoveSpecials,
        OnCombatEnd,
        KickFromRoom,
        GearBreak,
        SendSticker,

        PartyUpdate,
        InviteToParty,
        KickedFromParty,

        MatchFound,
        MatchUpdate,
        FriendRoomReady,
        FriendChallenge,
        CancelChallenge,

        UpdateGameServerWorkload,

        UserLogin,
        UpdateSettings,
        ForceLogOff,
        UserLogOff,

        UserCollectionLogin,
        UserCollectionLogoff,

        DeleteUser,

        UpdateSale,
        RemoveSale,

        ConnectedToChatRoom,
        NewChatMessage,
        NewPersonalMessage,

        ChallengeRating,
        ActiveChallenge,

        DonatedToTrap,
        BoostTimerElapsed,

        UserBannedInChat,
        GachaCompensation
    }
}
