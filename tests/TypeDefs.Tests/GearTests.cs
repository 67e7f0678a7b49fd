/*
 * Exercises the gear types with xunit facts. Gear is built from a GearInfo template at its minimum
 * or maximum bounds, copied deeply and rated by how far each modifier sits between those bounds.
 * Catalogues and owned-gear dictionaries are looked up by uid, inventory size and upgrade tables
 * are read from their settings, and prize-wheel spins are counted per wheel. Each fact builds its
 * own objects, and Sword returns a new template on every call, so changes made in one fact never
 * reach another.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Craft;
using TypeDefs.Gacha;
using TypeDefs.Gear;
using TypeDefs.Utils;
using Xunit;

namespace TypeDefs.Tests
{
    using Gear = TypeDefs.Craft.Gear;

    public class GearTests
    {
        /// <summary>
        /// Template with DMG bounds of 10 and 30 and CRIT fixed at 5 in both bounds; the progress
        /// numbers below are derived from these values.
        /// </summary>
        static GearInfo Sword()
        {
            return new GearInfo() { uid = "sword", rarity = Gear.Rarity.EPIC, effects = new List<string>() { "E_BLEED" }, effectIcon = "bleed",
                min = new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, 10), new Modifier(Modifier.ModifierType.CRIT, 5) },
                max = new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, 30), new Modifier(Modifier.ModifierType.CRIT, 5) } };
        }

        [Fact]
        public void GearIsMadeAtItsBoundsCopiedAndRatedByProgress()
        {
            GearInfo info = Sword();
            // The one-argument constructor takes the min bounds (DMG 10), while passing false
            // takes the max bounds (DMG 30), as the two DMG asserts check.
            Gear weak = new Gear(info);
            Gear strong = new Gear(info, false);
            Assert.Equal("sword", weak.name);
            Assert.Equal(Gear.Rarity.EPIC, weak.rarity);
            Assert.NotEqual(weak.guid, strong.guid);
            Assert.Equal(10f, weak.GetMF(Modifier.ModifierType.DMG).amount);
            Assert.Equal(30f, strong.GetMF(Modifier.ModifierType.DMG).amount);
            // A modifier type the gear doesn't carry yields null, not a zero-valued modifier.
            Assert.Null(weak.GetMF(Modifier.ModifierType.HP));
            // Editing the gear's boost must leave the template's min list at 10, so the
            // constructor is expected to copy modifiers rather than share them.
            weak.boost[0].amount = 25;
            Assert.Equal(10f, info.min[0].amount);

            // The copy constructor gives a new guid and its own boost and effects lists, so edits
            // to the copy leave weak at 25 with one effect.
            Gear copy = new Gear(weak);
            Assert.NotEqual(weak.guid, copy.guid);
            copy.boost[0].amount = 1;
            copy.effects.Add("E_X");
            Assert.Equal(25f, weak.boost[0].amount);
            Assert.Single(weak.effects);

            // Progress is the value's place between min and max as a percentage: DMG 25 in 10..30
            // gives (25-10)/(30-10)*100 = 75.
            Assert.Equal(75f, info.GetMfProgress(weak.GetMF(Modifier.ModifierType.DMG)));
            // CRIT has equal bounds and HP isn't in the template; both rate as 100.
            Assert.Equal(100f, info.GetMfProgress(new Modifier(Modifier.ModifierType.CRIT, 5)));
            Assert.Equal(100f, info.GetMfProgress(new Modifier(Modifier.ModifierType.HP, 1)));
            // Averages weak's modifiers: DMG at 75 and CRIT at 100 give 87.5.
            Assert.Equal(87.5f, info.GetAverageMfProgress(weak));
            // Gear with no modifiers averages to 100, not 0.
            Assert.Equal(100f, info.GetAverageMfProgress(new Gear(Guid.NewGuid(), new List<Modifier>(), Gear.Rarity.COMMON, "x", null, null, null)));
        }

        [Fact]
        public void GearCataloguesRefuseDuplicates()
        {
            // Slots numbered 1 and 2, so GetSlotInfo can be checked for both a hit and a miss.
            GearInfoCollection infos = new GearInfoCollection() { slots = new List<GearSlot>() { new GearSlot() { num = 1 }, new GearSlot() { num = 2 } } };
            // Add reports success as a bool: a second template with the same uid is refused, and
            // so is null.
            Assert.True(infos.Add(Sword()));
            Assert.False(infos.Add(Sword()));
            Assert.False(infos.Add(null));
            Assert.Equal("sword", infos.Get("sword").uid);
            // An empty uid and an unknown uid both return null.
            Assert.Null(infos.Get(""));
            Assert.Null(infos.Get("axe"));
            Assert.Equal(2, infos.GetSlotInfo(2).num);
            Assert.Null(infos.GetSlotInfo(3));

            // Owned gear: a second gear built from the same template is refused even though its
            // guid differs, and Get returns the very instance that was added.
            GearDictionary owned = new GearDictionary();
            Assert.Null(owned.Get("sword"));
            Gear sword = new Gear(Sword());
            Assert.True(owned.Add(sword));
            Assert.False(owned.Add(new Gear(Sword())));
            Assert.Same(sword, owned.Get("sword"));
            Assert.Single(owned.All);
            // GearCollection keeps the given instances, not copies.
            Assert.Same(sword, new GearCollection(new List<Gear>() { sword }).collection[0]);
        }

        [Fact]
        public void InventorySizeAndUpgradeTablesFollowTheirSettings()
        {
            // The expected counts grow with the number of characters and with the VIP coefficient
            // (18 without it, 21 with it); in the third case the small 0.5 share per character
            // leaves the count at 20, its minimum volume.
            GearInventoryInfo inv = new GearInventoryInfo() { gearPerCharacter = 2.5f, minGearInventoryVolume = 10, vipCoef = 1.2f };
            Assert.Equal(18, inv.GetGearsCount(3));
            Assert.Equal(21, inv.GetGearsCount(3, true));
            Assert.Equal(20, new GearInventoryInfo() { gearPerCharacter = 0.5f, minGearInventoryVolume = 20 }.GetGearsCount(1));

            GearUpgradeItem low = new GearUpgradeItem() { range = new IntIntPair(0, 50) };
            GearUpgradeItem high = new GearUpgradeItem() { range = new IntIntPair(50, 100) };
            GearUpgradeInfo good = new GearUpgradeInfo() { type = GearUpgradeInfo.UpgradeType.GOOD, items = new List<GearUpgradeItem>() { low, high } };
            // 50 lies on the edge of both ranges and resolves to the lower item, 50.5 goes to the
            // upper one, and 101 is outside every range and gives null.
            Assert.Same(low, good.GetUpgradeItem(50));
            Assert.Same(high, good.GetUpgradeItem(50.5f));
            Assert.Null(good.GetUpgradeItem(101));

            GearTypeUpgradeInfo epic = new GearTypeUpgradeInfo() { rarity = Gear.Rarity.EPIC, items = new List<GearUpgradeInfo>() { good } };
            // Upgrade entries are found by type; EXCELLENT is absent, so the lookup gives null.
            Assert.Same(good, epic.GetItemByType(GearUpgradeInfo.UpgradeType.GOOD));
            Assert.Null(epic.GetItemByType(GearUpgradeInfo.UpgradeType.EXCELLENT));
        }

        [Fact]
        public void PrizeWheelCountsSpinsPerWheel()
        {
            // Spins are counted per wheel index, and each accepted spin stamps lastUpdate.
            GachaUserState state = new GachaUserState();
            state.AddSpin(0);
            state.AddSpin(2);
            state.AddSpin(2);
            Assert.Equal(1, state.GetSpinCount(0));
            Assert.Equal(0, state.GetSpinCount(1));
            Assert.Equal(2, state.GetSpinCount(2));
            DateTime last = state.lastUpdate;
            Assert.NotEqual(default(DateTime), last);

            // Index 7 changes neither its count nor lastUpdate, while index 3 is still accepted
            // and counted.
            state.AddSpin(7);
            Assert.Equal(last, state.lastUpdate);
            Assert.Equal(0, state.GetSpinCount(7));
            state.AddSpin(3);
            Assert.Equal(1, state.GetSpinCount(3));
        }
    }
}
