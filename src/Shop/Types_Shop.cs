/*
 * Defines shop entries and the sale system. AdaptiveSalesInfo picks a SaleInfo by the cost nearest
 * to a given value, AdaptiveSaleSpecificInfo steps a profit value across a configured range, and
 * SaleRequirements.Check decides whether a player qualifies for a sale. A SaleOffer is a timed
 * snapshot of a SaleInfo, and SaleOfferCollection keeps offers in three lists and finds them by
 * uid or by position. SaleContentCostInfo looks up configured costs per kind of item, returning -1
 * for an empty uid and 0 for an unknown item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Resources = TypeDefs.Resources;
using Consumables = TypeDefs.Consumables;
using Character = TypeDefs.Character;
using Utils = TypeDefs.Utils;
using General = TypeDefs.General;

#region SHOP
namespace TypeDefs.Shop
{
    /// <summary>
    /// One purchasable shop item; the constructor gives it a non-null, empty Reward.
    /// </summary>
    [Serializable]
    public class ShopEntry : Utils.Serializable<ShopEntry>
    {
        public enum ShopEntryType
        {
            RES, CHEST, GEAR, SM, CONSUM, CHARACTER, SALE, SUBSCRIPTION
        }

        #region Properties
        public string uid { get; set; }
        public ShopEntryType type { get; set; }
        public General.Reward reward { get; set; }

        public Resources.Resource cost { get; set; }
        public string costString { get; set; }
        public string sticker { get; set; }
        public bool sale { get; set; }

        public SubscriptionData subscriptionData { get; set; }
        #endregion
        #region Constructors
        public ShopEntry ()
        {
            reward = new General.Reward ();
        }
        #endregion

        /// <summary>
        /// Debug text listing uid, type, reward and the display cost string.
        /// </summary>
        public override string ToString()
        {
            return string.Format ("ShopEntry: {0} {1} {2} {3}", uid, type, reward, costString);
        }
    }

    [Serializable]
    public class SubscriptionData : Utils.Serializable<SubscriptionData>
    {
        #region Properties
        public bool show { get; set; }
        public int duration { get; set; }
        #endregion
    }
}
#endregion

#region SALES
namespace TypeDefs.Shop.Sales
{
    /// <summary>
    /// Settings for the adaptive sale: ProfitRange bounds the profit and Steps splits that range
    /// into equal integer increments.
    /// </summary>
    [Serializable]
    public class AdaptiveSaleSpecificInfo : Utils.Serializable<AdaptiveSaleSpecificInfo>
    {
        public Utils.IntIntPair ProfitRange { get; set; }
        public int Steps { get; set; }
        public int OneTimeProfitLimit { get; set; }
        public int InitialProfit { get; set; }
        public int ContentChance { get; set; }
        public Utils.IntIntPair ContentCostPercent { get; set; }
        public List<Resources.Resource> RessMinMax { get; set; }
        public Utils.IntIntPair DistractMinMax { get; set; }
        public Utils.IntIntPair DistractMinMaxProfit { get; set; }

        /// <summary>
        /// The step size is the range width divided by Steps using integer division, and the result
        /// is clamped into ProfitRange. Example: range 10..50 with Steps 4 gives a step of 10; with
        /// InitialProfit 10, step 2 yields 30 and step 6 yields 70, clamped to 50. Steps must not
        /// be zero, since integer division by zero throws.
        /// </summary>
        public int GetProfitForStep(int step)
        {
            int difference = Math.Abs (ProfitRange.second - ProfitRange.first) / Steps;
            int profit = InitialProfit + (step * difference);

            if (profit < ProfitRange.first) 
            {
                profit = ProfitRange.first;
            }
            if (profit > ProfitRange.second) 
            {
                profit = ProfitRange.second;
            }

            return profit;
        }
    }

    /// <summary>
    /// Sale tiers plus the pause between offers; GetInfo by value expects sales in ascending Cost
    /// order, the order a sort through SaleInfo.CompareTo gives.
    /// </summary>
    [Serializable]
    public class AdaptiveSalesInfo : Utils.Serializable<AdaptiveSalesInfo>
    {
        public int timeBetweenOffers { get; set; }
        public List<SaleInfo> sales { get; set; }

        /// <summary>
        /// Walks neighbouring pairs and returns the sale whose Cost is nearest to value, with its
        /// position in index. A value above every cost gives the last sale, a value below the first
        /// cost gives the first, and equal distances go to the higher entry. Example with costs 5,
        /// 10, 20: value 14 gives 10 (index 1), 15 gives 20 (index 2), 25 gives 20 and 3 gives 5
        /// (index 0). Fewer than two sales, or a null list, give null with index -1.
        /// </summary>
        public SaleInfo GetInfo(float value, out int index)
        {
            if (this.sales != null)
            {
                int count = sales.Count;
                float a = 0.0f;
                float b = 0.0f;
                for (int i = 0; i < count - 1; ++i)
                {
                    var currentSA = sales[i];
                    var nextSA = sales[i + 1];

                    if (currentSA == null || nextSA == null)
                    {
                        continue;
                    }

                    // Both costs below value: move on, except at the last pair, where the higher
                    // cost is the nearest one left.
                    bool isLess = (currentSA.Cost < value && nextSA.Cost < value);
                    if (true == isLess)
                    {
                        if(i == count - 2)
                        {
                            index = i + 1;
                            return nextSA;
                        }
                        continue;
                    }

                    // Reached only when value is not above both costs; a current cost above value
                    // means value lies below this pair, so current is the nearest remaining.
                    bool abigger = currentSA.Cost > value;
                    if (true == abigger)
                    {
                        index = i;
                        return currentSA;
                    }

                    // A value equal to either cost is at distance 0 from it, so that entry is
                    // returned.
                    bool normal = currentSA.Cost <= value && nextSA.Cost >= value;
                    if (true == normal)
                    {
                        a = (value - currentSA.Cost);
                        b = (nextSA.Cost - value);
                        if (Math.Abs (a) < Math.Abs (b))
                        {
                            index = i;
                            return currentSA;
                        }
                        else
                        {
                            index = i + 1;
                            return nextSA;
                        }
                    }
                }
            }

            index = -1;
            return null;
        }

        /// <summary>
        /// Clamps index into the list instead of failing: with four sales, -3 gives the first and
        /// 99 gives the last. Returns null only for a null or empty list.
        /// </summary>
        public SaleInfo GetInfo(int index)
        {
            if (this.sales != null && this.sales.Count > 0)
            {
                if (index < 0)
                {
                    index = 0;
                }
                if (index >= this.sales.Count)
                {
                    index = this.sales.Count - 1;
                }

                if (index >= 0 && index < this.sales.Count)
                {
                    return this.sales [index];
                }
            } 

            return null;
        }

        private bool SameSign(float a, float b)
        {
            return ((a > 0 && b > 0) || (a < 0 && b < 0));
        }
    }

    /// <summary>
    /// Pack sale penalties, chosen by GetPackPenalty according to whether the pack was bought.
    /// </summary>
    [Serializable]
    public class PackSaleSpecificInfo : Utils.Serializable<PackSaleSpecificInfo>
    {
        public int buyPenalty { get; set; }
        public int notBuyPenalty { get; set; }
    }

    /// <summary>
    /// Cost tables per kind of sale content plus a gemsPerDollar rate.
    /// </summary>
    [Serializable]
    public class SaleContentCostInfo : Utils.Serializable<SaleContentCostInfo>
    {
        public float gemsPerDollar { get; set; }
        public List<Utils.StringINTPair> characters { get; set; }
        public List<Resources.Resource> ress { get; set; }
        public List<Utils.StringINTPair> consumables { get; set; }
        public List<Utils.StringINTPair> gear { get; set; }
        public List<Consumables.ChestTypeIntPair> chests { get; set; }
        public List<Utils.StringINTPair> sms { get; set; }

        #region USER SIDE COMPARER
        /// <summary>
        /// The uid lookups here and in the consumable, gear and SM variants share one rule: -1 for
        /// a null or empty uid, the weight of the first ordinal match, and 0 when the list is null,
        /// empty or has no match.
        /// </summary>
        public int GetCharacterCost(string uid)
        {
            if (string.IsNullOrEmpty (uid)) 
            {
                return -1;
            } 
            else 
            {
                if (characters != null && characters.Count > 0) 
                {
                    foreach (var item in characters) 
                    {
                        if (item != null && uid.Equals (item.uid, StringComparison.Ordinal)) 
                        {
                            return item.weight;
                        }
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Matches on resource type and returns the count of the first match, or 0 if none matches.
        /// </summary>
        public int GetRessCost(Resources.ResType type)
        {
            if (ress != null && ress.Count > 0) 
            {
                foreach (var item in ress) 
                {
                    if (item.type == type) 
                    {
                        return item.count;
                    }
                }
            }

            return 0;
        }
        public int GetConsumCost(string uid)
        {
            if (string.IsNullOrEmpty (uid)) 
            {
                return -1;
            } 
            else 
            {
                if (consumables != null && consumables.Count > 0) 
                {
                    foreach (var item in consumables) 
                    {
                        if (item != null && uid.Equals (item.uid, StringComparison.Ordinal)) 
                        {
                            return item.weight;
                        }
                    }
                }
            }

            return 0;
        }
        public int GetGearCost(string uid)
        {
            if (string.IsNullOrEmpty (uid)) 
            {
                return -1;
            } 
            else 
            {
                if (gear != null && gear.Count > 0) 
                {
                    foreach (var item in gear) 
                    {
                        if (item != null && uid.Equals (item.uid, StringComparison.Ordinal)) 
                        {
                            return item.weight;
                        }
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Same shape as GetRessCost, returning the data value of the first pair with the given
        /// chest type.
        /// </summary>
        public int GetChestCost(Consumables.ChestInfo.ChestType type)
        {
            if (chests != null && chests.Count > 0) 
            {
                foreach (var item in chests) 
                {
                    if (item.chestType == type) 
                    {
                        return item.data;
                    }
                }
            }

            return 0;
        }
        public int GetSMCost(string uid)
        {
            if (string.IsNullOrEmpty (uid)) 
            {
                return -1;
            } 
            else 
            {
                if (sms != null && sms.Count > 0) 
                {
                    foreach (var item in sms) 
                    {
                        if (item != null && uid.Equals (item.uid, StringComparison.Ordinal)) 
                        {
                            return item.weight;
                        }
                    }
                }
            }

            return 0;
        }
        #endregion

        /// <summary>
        /// Summarises only the rate and the number of entries in each list, treating a null list as
        /// 0.
        /// </summary>
        public override string ToString ()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("Gems per dollar: " + gemsPerDollar);
            stringBuilder.AppendLine("Character entries: " + (characters != null ? characters.Count : 0));
            stringBuilder.AppendLine("Ress entries: " + (ress != null ? ress.Count : 0));
            stringBuilder.AppendLine("Consumable entries: " + (consumables != null ? consumables.Count : 0));
            stringBuilder.AppendLine("Gear entries: " + (gear != null ? gear.Count : 0));
            stringBuilder.AppendLine("Chest entries: " + (chests != null ? chests.Count : 0));
            stringBuilder.AppendLine("SM entries: " + (sms != null ? sms.Count : 0));

            return stringBuilder.ToString ();
        }
    }

    /// <summary>
    /// One configured sale; sorting a list of these through CompareTo orders them by ascending
    /// Cost.
    /// </summary>
    [Serializable]
    public class SaleInfo : Utils.Serializable<SaleInfo>, IComparable
    {
        #region Sale type
        public enum SaleType
        {
            NONE,
            SA,
            SB,
            SC,
            SD
        }
        #endregion

        #region Properties
        public string UID { get; set; }
        public string SKU { get; set;}
        public SaleType Type { get ;set ;}
        public bool Enable { get; set; }
        public float Cost { get ;set ;}
        public float ProfitCoef { get; set; }
        public int DurationInSec { get; set; }
        
        public AdaptiveSaleSpecificInfo AdaptiveSpecific { get ;set; }
        public PackSaleSpecificInfo PackSpecific { get ;set ;}

        public SaleRequirements Requirements { get ;set ; }

        public General.Reward ActualContent { get; set; }
        public SalePossibleContent PossibleContent { get; set ;}
        #endregion

        #region Methods
        /// <summary>
        /// Returns buyPenalty when buy is true and notBuyPenalty otherwise; -1 means the sale has
        /// no pack settings.
        /// </summary>
        public int GetPackPenalty(bool buy = false)
        {
            if (this.PackSpecific != null) 
            {
                return buy ? PackSpecific.buyPenalty : PackSpecific.notBuyPenalty;
            }

            return -1;
        }
        #endregion

        public override string ToString()
        {
            return string.Format ("SALE: UID: {0} SKU: {1} SaleType: {2} Enabled: {3} Cost: {4}", UID, SKU, Type, Enable, Cost);
        }

        /// <summary>
        /// Compares only Cost, so two sales with equal cost rank equal when sorted; obj is cast
        /// directly to SaleInfo.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Cost.CompareTo (((SaleInfo)obj).Cost);
        }
    }

    /// <summary>
    /// A running instance of a sale with its own start and end times.
    /// </summary>
    [Serializable]
    public class SaleOffer : Utils.Serializable<SaleOffer>
    {
        public string UID;
        public string SKU;
        public float cost;
        public float profit;
        public SaleInfo.SaleType type;
        public int duration;
        public DateTime start;
        public DateTime end;
        public General.Reward reward;

        public SaleOffer(){}

        /// <summary>
        /// Copies the sale's identity, cost and profit and fixes the time window at creation: start
        /// is now in UTC and end is start plus DurationInSec, so a 3600-second sale ends one hour
        /// after it is created. A null info leaves every field at its default.
        /// </summary>
        public SaleOffer(SaleInfo info)
        {
            if (info != null)
            {
                this.UID = info.UID;
                this.SKU = info.SKU;
                this.type = info.Type;
                this.duration = info.DurationInSec;
                this.start = DateTime.UtcNow;
                this.end = start.AddSeconds(this.duration);
                this.cost = info.Cost;
                this.profit = info.ProfitCoef;
                this.reward = new General.Reward (info.ActualContent);
            }
        }
    }

    /// <summary>
    /// Active offers grouped as adaptive, pack and other offers; FindOffer iterates these lists, so
    /// the ones it searches need to be non-null.
    /// </summary>
    [Serializable]
    public class SaleOfferCollection : Utils.Serializable<SaleOfferCollection>
    {
        public List<SaleOffer> adaptiveOffers;
        public List<SaleOffer> packs;
        public List<SaleOffer> others;
        public int nextPackIn;

        /// <summary>
        /// Uses the end of the first adaptive offer; with none, returns default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime GetEndAdaptiveOfferEndTime()
        {
            if (adaptiveOffers != null && adaptiveOffers.Count > 0)
            {
                return adaptiveOffers [0].end;
            }

            return default(DateTime);
        }

        /// <summary>
        /// With NONE it tries adaptive offers, then packs, then others, returning the first hit. A
        /// non-negative index makes the first two lookups positional and ignores uid, so
        /// FindOffer("x", NONE, 0) returns adaptiveOffers[0] whenever that list is non-empty;
        /// others is always matched by uid. SA searches only adaptive offers, SB only packs, and SC
        /// or SD give null.
        /// </summary>
        public SaleOffer FindOffer(string uid, SaleInfo.SaleType saleType = SaleInfo.SaleType.NONE, int index = -1)
        {
            SaleOffer res = null;

            if (saleType == SaleInfo.SaleType.NONE)
            {
                res = GetAdaptiveOffer(uid, index);
                if (res != null)
                {
                    return res;
                }

                res = GetPackOffer(uid, index);
                if (res != null)
                {
                    return res;
                }

                foreach (var offer in others)
                {
                    if (offer.UID == uid)
                    {
                        res = offer;
                        break;
                    }
                }
                return res;
            }

            if (saleType == SaleInfo.SaleType.SA)
            {
                res = GetAdaptiveOffer (uid, index);
            }
            else if (saleType == SaleInfo.SaleType.SB)
            {
                res = GetPackOffer (uid, index);
            }

            return res;
        }

        /// <summary>
        /// A negative index searches by UID with ordinal string equality; otherwise the uid is
        /// ignored and the offer at that position is returned, or null when out of range.
        /// GetAdaptiveOffer follows the same rule.
        /// </summary>
        private SaleOffer GetPackOffer(string uid, int index = -1)
        {
            if (index < 0)
            {
                foreach (var offer in packs)
                {
                    if (offer.UID == uid)
                    {
                        return offer;
                    }
                }
            } 
            else 
            {
                if (index >= 0 && index < packs.Count) 
                {
                    return packs [index];
                }
            }

            return null;
        }

        private SaleOffer GetAdaptiveOffer(string uid, int index = -1)
        {
            if (index < 0) 
            {
                foreach (var offer in adaptiveOffers)
                {
                    if (offer.UID == uid)
                    {
                        return offer;
                    }
                }
            } 
            else 
            {
                if (index >= 0 && index < adaptiveOffers.Count) 
                {
                    return adaptiveOffers [index];
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Candidate content pools for a sale, grouped by kind.
    /// </summary>
    [Serializable]
    public class SalePossibleContent : Utils.Serializable<SalePossibleContent>
    {
        public List<Utils.StringINTPair> Characters { get; set; }

        public List<Resources.Resource> Ress { get ;set; }

        public List<Utils.StringINTPair> Gears { get; set; }
        public List<Utils.StringINTPair> Consums { get; set; }
        public List<Consumables.ChestTypeIntPair> Chests { get ;set; }
        public List<Utils.StringINTPair> SMS { get ;set; }
    }

    [Serializable]
    public class SaleRequirements : Utils.Serializable<SaleRequirements>
    {
        public Utils.IntIntPair LeagueRequirements { get; set; }
        public Utils.IntIntPair LevelRequirements { get; set; }
        public List<Resources.Resource> RessRequirements { get; set; }

        public List<string> MissingCharacters { get; set; }
        public List<Utils.StringINTPair> MissingMoves { get; set; }

        public string AdditionalRequirements { get; set; }

        /// <summary>
        /// Checks SMs, characters, resources, level and league in that order and returns false at
        /// the first failure. A null user argument or a null requirement list skips that check.
        /// Level and league ranges are inclusive: with LevelRequirements (5, 10), levels 5 and 10
        /// pass and 11 fails.
        /// </summary>
        public bool Check(int league, int level, List<Resources.Resource> userRess, List<string> userCharacters, General.UserSMSCollection userSMS)
        {
            #region SMS
            if (userSMS != null) 
            {
                if (this.MissingMoves != null) 
                {
                    foreach (var item in this.MissingMoves)
                    {
                        string uid = item.uid;
                        int amount = userSMS.GetSmAmount (uid);

                        // The player qualifies only while holding at most weight copies of each
                        // listed SM; a uid not held counts as 0.
                        if (amount > item.weight) 
                        {
                            return false;
                        }
                    }
                }
            }
            #endregion

            #region Characters
            if (userCharacters != null) 
            {
                if (this.MissingCharacters != null) 
                {
                    foreach (var item in this.MissingCharacters) 
                    {
                        // Owning any listed character disqualifies the player.
                        if (userCharacters.Contains (item)) 
                        {
                            return false;
                        }
                    }
                }
            }
            #endregion

            #region Ress
            if (userRess != null) 
            {
                if (RessRequirements != null) 
                {
                    foreach (var item in this.RessRequirements) 
                    {
                        if (!this.ResRequirementsCheck (item, userRess)) 
                        {
                            return false;
                        }
                    }
                }
            }
            #endregion

            #region Level
            if (this.LevelRequirements != null) 
            {
                if (level < this.LevelRequirements.first || level > this.LevelRequirements.second) 
                {
                    return false;
                }
            }
            #endregion

            #region League
            if (this.LeagueRequirements != null) 
            {
                if (league < this.LeagueRequirements.first || league > this.LeagueRequirements.second) 
                {
                    return false;
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Passes only when the user's first resource of that type holds fewer than checkIt.count;
        /// a type absent from userRess fails. Example: with a requirement of 100 gold, owning 60
        /// passes and owning 100 fails.
        /// </summary>
        private bool ResRequirementsCheck(Resources.Resource checkIt, List<Resources.Resource> userRess)
        {
            foreach (var item in userRess) 
            {
                if (item.type == checkIt.type) 
                {
                    return item.count < checkIt.count;
                }
            }

            return false;
        }
    }
}
#endregion
