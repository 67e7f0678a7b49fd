/*
 * Covers the shop sale types: profit ramped by step for adaptive sales, picking the adaptive sale
 * nearest a target cost, cost lookups by content kind, offers built from sales and searched by
 * kind, and requirement checks. The sales list is sorted before it is handed to AdaptiveSalesInfo;
 * after sorting, S2, S6 and S10 sit at indexes 0, 1 and 2, which is what the index asserts rely
 * on. Each fact builds its own data.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Consumables;
using TypeDefs.General;
using TypeDefs.Resources;
using TypeDefs.Shop.Sales;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    public class ShopTests
    {
        [Fact]
        public void AdaptiveProfitRampsByStepWithinItsRange()
        {
            // Profit climbs from 10 toward 45 over 4 steps. The 26 for step 2 matches a step of 8,
            // which is the 35-point range divided by 4 with the fraction dropped. Step 9 is held
            // at the top of the range (45) and step -3 at the bottom (10).
            AdaptiveSaleSpecificInfo adaptive = new AdaptiveSaleSpecificInfo() { ProfitRange = new IntIntPair(10, 45), Steps = 4, InitialProfit = 10 };
            Assert.Equal(26, adaptive.GetProfitForStep(2));
            Assert.Equal(45, adaptive.GetProfitForStep(9));
            Assert.Equal(10, adaptive.GetProfitForStep(-3));
        }

        static SaleInfo Sale(string uid, float cost)
        {
            return new SaleInfo() { UID = uid, Cost = cost };
        }

        [Fact]
        public void AdaptiveSaleIsTheOneNearestInCost()
        {
            List<SaleInfo> sales = new List<SaleInfo>() { Sale("S6", 6), Sale("S2", 2), Sale("S10", 10) };
            sales.Sort();
            AdaptiveSalesInfo info = new AdaptiveSalesInfo() { sales = sales };
            int index;
            // 4 is 2 away from both S2 and S6, and S6 is chosen; 3 is nearer S2. A cost below all
            // sales gives the first sale, and 50 gives the last.
            Assert.Equal("S6", info.GetInfo(4f, out index).UID);
            Assert.Equal(1, index);
            Assert.Equal("S2", info.GetInfo(3f, out index).UID);
            Assert.Equal(0, index);
            Assert.Equal("S2", info.GetInfo(1f, out index).UID);
            Assert.Equal("S10", info.GetInfo(50f, out index).UID);
            Assert.Equal(2, index);
            // A cost exactly equal to a sale's cost returns that sale and its own index.
            Assert.Equal("S2", info.GetInfo(2f, out index).UID);
            Assert.Equal(0, index);
            Assert.Equal("S6", info.GetInfo(6f, out index).UID);
            Assert.Equal(1, index);
            Assert.Equal("S10", info.GetInfo(10f, out index).UID);
            Assert.Equal(2, index);
            // With a single sale, a cost of 5 above it returns null and sets index to -1, unlike
            // the three-sale list, which returned its last entry for 50.
            Assert.Null(new AdaptiveSalesInfo() { sales = new List<SaleInfo>() { Sale("S2", 2) } }.GetInfo(5f, out index));
            Assert.Equal(-1, index);

            // The one-argument overload is bounded at both ends: -5 gives the first sale, 99 gives
            // the last, and an info with no sales gives null.
            Assert.Equal("S2", info.GetInfo(-5).UID);
            Assert.Equal("S10", info.GetInfo(99).UID);
            Assert.Null(new AdaptiveSalesInfo().GetInfo(0));
        }

        [Fact]
        public void ContentCostsAreLookedUpByKind()
        {
            // The characters list starts with a null entry, and POTION appears twice, so the
            // lookups must skip nulls and settle duplicates.
            SaleContentCostInfo costs = new SaleContentCostInfo() {
                characters = new List<StringINTPair>() { null, new StringINTPair("ROGUE", 900) },
                ress = new List<Resource>() { new Resource(ResType.GOLD, 2, -1) },
                consumables = new List<StringINTPair>() { new StringINTPair("POTION", 30), new StringINTPair("POTION", 99) },
                gear = new List<StringINTPair>() { new StringINTPair("sword", 250) },
                chests = new List<ChestTypeIntPair>() { new ChestTypeIntPair(ChestInfo.ChestType.C, 120) },
                sms = new List<StringINTPair>() { new StringINTPair("STAB", 40) } };
            // Character names are matched case-sensitively: an unknown name costs 0, but an empty
            // name returns -1.
            Assert.Equal(900, costs.GetCharacterCost("ROGUE"));
            Assert.Equal(0, costs.GetCharacterCost("rogue"));
            Assert.Equal(-1, costs.GetCharacterCost(""));
            Assert.Equal(2, costs.GetRessCost(ResType.GOLD));
            // A resource type with no entry costs 0.
            Assert.Equal(0, costs.GetRessCost(ResType.GEMS));
            // With two POTION entries the first, 30, is returned.
            Assert.Equal(30, costs.GetConsumCost("POTION"));
            Assert.Equal(250, costs.GetGearCost("sword"));
            // A null gear uid returns -1, as an empty character name does.
            Assert.Equal(-1, costs.GetGearCost(null));
            Assert.Equal(120, costs.GetChestCost(ChestInfo.ChestType.C));
            Assert.Equal(0, costs.GetChestCost(ChestInfo.ChestType.D));
            Assert.Equal(40, costs.GetSMCost("STAB"));
            // A cost table whose lists were never set returns 0 rather than failing.
            Assert.Equal(0, new SaleContentCostInfo().GetSMCost("STAB"));
        }

        [Fact]
        public void OffersAreMadeFromSalesAndFoundByKind()
        {
            Reward content = new Reward();
            content.AddRes(new Resource(ResType.GEMS, 100, -1));
            SaleInfo pack = new SaleInfo() { UID = "PACK", SKU = "sku.pack", Type = SaleInfo.SaleType.SB, Cost = 4.99f, DurationInSec = 3600, ActualContent = content, PackSpecific = new PackSaleSpecificInfo() { buyPenalty = 3, notBuyPenalty = 1 } };
            // The penalty comes from PackSpecific, buyPenalty when true is passed and
            // notBuyPenalty otherwise; a sale without PackSpecific gives -1.
            Assert.Equal(3, pack.GetPackPenalty(true));
            Assert.Equal(1, pack.GetPackPenalty());
            Assert.Equal(-1, new SaleInfo().GetPackPenalty());

            // An offer spans DurationInSec from its start (3600 s is one hour), and it holds its
            // own copy of the content: changing the sale's gems to 1 afterwards leaves the offer
            // at 100.
            SaleOffer offer = new SaleOffer(pack);
            Assert.Equal(TimeSpan.FromHours(1), offer.end - offer.start);
            content.ress[0].count = 1;
            Assert.Equal(100, offer.reward.ress[0].count);

            SaleOffer adaptive = new SaleOffer(new SaleInfo() { UID = "ADA", DurationInSec = 60 });
            SaleOffer other = new SaleOffer(new SaleInfo() { UID = "OTHER" });
            SaleOfferCollection offers = new SaleOfferCollection() { adaptiveOffers = new List<SaleOffer>() { adaptive }, packs = new List<SaleOffer>() { offer }, others = new List<SaleOffer>() { other } };
            // Without a type, FindOffer finds both the pack and the other offer by UID; with SA it
            // searches only the adaptive offers, so PACK isn't found there.
            Assert.Same(offer, offers.FindOffer("PACK"));
            Assert.Same(other, offers.FindOffer("OTHER"));
            Assert.Same(adaptive, offers.FindOffer("ADA", SaleInfo.SaleType.SA));
            Assert.Null(offers.FindOffer("PACK", SaleInfo.SaleType.SA));
            // With an index, the SB search goes by position in packs and ignores the uid: 0
            // returns the pack, and 1 is past the list's single entry.
            Assert.Same(offer, offers.FindOffer("anything", SaleInfo.SaleType.SB, 0));
            Assert.Null(offers.FindOffer("PACK", SaleInfo.SaleType.SB, 1));
            Assert.Null(offers.FindOffer("OTHER", SaleInfo.SaleType.SC));
            // The end time comes from the adaptive offer; with no offers it is default(DateTime).
            Assert.Equal(adaptive.end, offers.GetEndAdaptiveOfferEndTime());
            Assert.Equal(default(DateTime), new SaleOfferCollection().GetEndAdaptiveOfferEndTime());
        }

        [Fact]
        public void SaleRequirementsActAsUpperLimitsAndRanges()
        {
            // League 1..3 and level 5..10 act as inclusive ranges. GEMS, ROGUE and STAB act as
            // upper limits, so the check passes only while the user holds fewer than 50 gems,
            // lacks ROGUE and has at most 1 STAB.
            SaleRequirements req = new SaleRequirements() {
                LeagueRequirements = new IntIntPair(1, 3), LevelRequirements = new IntIntPair(5, 10),
                RessRequirements = new List<Resource>() { new Resource(ResType.GEMS, 50, -1) },
                MissingCharacters = new List<string>() { "ROGUE" },
                MissingMoves = new List<StringINTPair>() { new StringINTPair("STAB", 1) } };
            List<Resource> poor = new List<Resource>() { new Resource(ResType.GEMS, 49, -1) };
            UserSMSCollection sms = new UserSMSCollection();
            sms.AddSM("STAB", 1);

            // Passes at both range edges (league 3, level 5) with 49 gems, with a character other
            // than ROGUE and with one STAB; nulls skip those checks entirely.
            Assert.True(req.Check(3, 5, poor, new List<string>() { "KNIGHT" }, sms));
            Assert.True(req.Check(1, 10, null, null, null));
            // League 4 and level 11 each fall outside their ranges.
            Assert.False(req.Check(4, 5, poor, null, null));
            Assert.False(req.Check(2, 11, poor, null, null));
            // Holding exactly 50 gems fails, and so does a resource list with no GEMS entry at
            // all.
            Assert.False(req.Check(2, 6, new List<Resource>() { new Resource(ResType.GEMS, 50, -1) }, null, null));
            Assert.False(req.Check(2, 6, new List<Resource>() { new Resource(ResType.GOLD, 1, -1) }, null, null));
            Assert.False(req.Check(2, 6, null, new List<string>() { "ROGUE" }, null));
            // A second STAB raises the amount held to 2, above the allowed 1.
            sms.AddSM("STAB", 1);
            Assert.False(req.Check(2, 6, null, null, sms));
        }
    }
}
