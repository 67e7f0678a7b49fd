/*
 * Checks the character types against fixed numbers: hands of special moves, gear and the boosts it
 * adds up, and the copying done by Character and CharacterBase. It also covers the uid-keyed
 * CharactersCollection and buyable entries with per-level modifiers. XML reading of definitions is
 * checked too, along with the special-move catalogue as it filters by type, owned moves and
 * league. Helpers build the modifiers, gear and moves, so each test states only the numbers it
 * checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TypeDefs.Character;
using TypeDefs.Combat;
using TypeDefs.General;
using TypeDefs.Resources;
using Xunit;

namespace TypeDefs.Tests
{
    using Gear = TypeDefs.Craft.Gear;

    public class CharacterTests
    {
        /// <summary>
        /// Only DMG and HP are set; other types read as 0 in these tests.
        /// </summary>
        static Modifiers Mfs(float dmg, float hp)
        {
            return new Modifiers(new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, dmg), new Modifier(Modifier.ModifierType.HP, hp) });
        }

        static Gear NewGear(string name, Modifier.ModifierType type, float amount)
        {
            // Each gear gets a fresh Guid, which UpdateGear and RemoveGear match on. The three
            // trailing arguments are null.
            return new Gear(Guid.NewGuid(), new List<Modifier>() { new Modifier(type, amount) }, Gear.Rarity.RARE, name, null, null, null);
        }

        [Fact]
        public void CharacterKeepsLoadoutsGearSkinLevelAndName()
        {
            Character.Character knight = new Character.Character("KNIGHT", "Arthur", 2, Mfs(10.5f, 100), new List<SMInfo.SMType>() { SMInfo.SMType.TANK }, 1, "gold");

            // A new character has three hands. ActiveSpecials returns the list given to hand 1,
            // the hand number passed to the constructor.
            Assert.Equal(3, knight.SpecialHands.Count);
            knight.SetSpecials(new List<string>() { "SM_A", "SM_B" }, 1);
            knight.SetSpecials(new List<string>() { "SM_X" }, 3);
            Assert.Equal(new List<string>() { "SM_A", "SM_B" }, knight.ActiveSpecials);
            // Setting hand 3 is not taken, so the active hand stays 1.
            knight.ActiveHandID = 3;
            Assert.Equal(1, knight.ActiveHandID);

            Gear sword = NewGear("sword", Modifier.ModifierType.DMG, 5);
            knight.SetGears(new List<Gear>() { sword, NewGear("ring", Modifier.ModifierType.DMG, 2.5f), NewGear("helm", Modifier.ModifierType.HP, 20) });
            // Null leaves the three gears in place.
            knight.SetGears(null);
            Assert.Equal(3, knight.Gears.Count);
            // Boosts add up per type across gears: DMG 5 + 2.5 = 7.5 and HP 20. The sword's own
            // modifier stays 5, so summing leaves the gear as it was.
            Modifiers boost = knight.GetBoostMFs();
            Assert.Equal(7.5f, boost.GetMF(Modifier.ModifierType.DMG).amount);
            Assert.Equal(20f, boost.GetMF(Modifier.ModifierType.HP).amount);
            Assert.Equal(5f, sword.boost[0].amount);

            // This gear shares the sword's guid, so UpdateGear finds it. After RemoveGear, both
            // lookups by that guid fail.
            Gear better = new Gear(sword.guid, new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, 9) }, Gear.Rarity.EPIC, "sword", null, null, null);
            Assert.True(knight.UpdateGear(better));
            Assert.True(knight.RemoveGear(sword.guid));
            Assert.False(knight.RemoveGear(sword.guid));
            Assert.False(knight.UpdateGear(better));

            // Starting from level 2, LvlUp(3) leaves Level at 3.
            knight.LvlUp(3);
            knight.SetName("Lancelot");
            Assert.Equal(3, knight.Level);
            Assert.Equal("Lancelot", knight.Name);
            Assert.Equal("gold", knight.ActiveSkinID);
            // Base skins hold only "default", while the active skin is the "gold" given to the
            // constructor.
            Assert.Equal(new List<string>() { "default" }, knight.Base.skins);
            // The 10.5 DMG modifier reads back as 10, and an unset type reads 0.
            Assert.Equal(10, knight.GetBaseMFValue(Modifier.ModifierType.DMG));
            Assert.Equal(0, knight.GetBaseMFValue(Modifier.ModifierType.CRIT));
        }

        [Fact]
        public void CharacterCopiesTheCallersModifiers()
        {
            // Edits to the caller's Modifiers after construction do not reach the character, so it
            // holds its own copy.
            Modifiers mfs = Mfs(10, 100);
            Character.Character knight = new Character.Character("KNIGHT", "Arthur", 1, mfs, new List<SMInfo.SMType>());
            mfs.GetMF(Modifier.ModifierType.DMG).amount = 50;
            mfs.GetMF(Modifier.ModifierType.HP).amount = 500;
            Assert.Equal(10f, knight.MFS.GetMF(Modifier.ModifierType.DMG).amount);
            Assert.Equal(100f, knight.MFS.GetMF(Modifier.ModifierType.HP).amount);

            // CharacterBase(other) copies both the modifiers and the skins list.
            CharacterBase copy = new CharacterBase(knight.Base);
            copy.mfs.GetMF(Modifier.ModifierType.DMG).amount = 1;
            copy.skins.Add("red");
            Assert.Equal(10f, knight.MFS.GetMF(Modifier.ModifierType.DMG).amount);
            Assert.Single(knight.Base.skins);
        }

        [Fact]
        public void CharactersCollectionRefusesDuplicatesAndUpdatesOnlyKnownOnes()
        {
            CharactersCollection chars = new CharactersCollection();
            // The constructor accepts null move types.
            Character.Character knight = new Character.Character("KNIGHT", "Arthur", 1, Mfs(10, 100), null);
            // An empty collection gives null Values and an empty First, and it refuses updates.
            Assert.Null(chars.Values);
            Assert.Equal("", chars.First);
            Assert.False(chars.UpdateCharacter(knight));

            Assert.True(chars.Add(knight));
            Character.Character other = new Character.Character("KNIGHT", "Percival", 4, Mfs(10, 100), null);
            // Add refuses a second character with the same uid and keeps the first.
            // UpdateCharacter then swaps in the new one under that uid.
            Assert.False(chars.Add(other));
            Assert.Equal("Arthur", chars.Get("KNIGHT").Name);
            Assert.True(chars.UpdateCharacter(other));
            Assert.Equal("Percival", chars.Get("KNIGHT").Name);
            Assert.Equal(1, chars.Count);
            Assert.Equal("KNIGHT", chars.First);
            Assert.Null(chars.Get(""));
            Assert.False(chars.Contains("ROGUE"));
        }

        [Fact]
        public void CatalogueSellsOnlyPricedCharactersAndReadsLevelModifiers()
        {
            CharInfo free = new CharInfo() { uid = "KNIGHT" };
            CharInfo paid = new CharInfo() { uid = "ROGUE", cost = new Resource(ResType.GEMS, 300, -1), levels = new List<CharLevelInfo>() { new CharLevelInfo() { level = 1, mfs = Mfs(5, 50) }, new CharLevelInfo() { level = 2, mfs = Mfs(8, 70) } } };
            CharactersInfo info = new CharactersInfo() { characters = new Dictionary<string, CharInfo>() { { "KNIGHT", free }, { "ROGUE", paid } } };

            // A character is for sale only with a cost whose count is above 0. A missing cost or a
            // count of 0 both give false.
            Assert.False(info.GetCharInfoByUID("KNIGHT").AvailableToBuy());
            Assert.False(new CharInfo() { cost = new Resource(ResType.GEMS, 0, -1) }.AvailableToBuy());
            Assert.True(info.GetCharInfoByUID("ROGUE").AvailableToBuy());
            Assert.Null(info.GetCharInfoByUID("MAGE"));

            Assert.Equal(70f, paid.GetMFSForLevel(2).GetMF(Modifier.ModifierType.HP).amount);
            Assert.Equal(5f, paid.GetMFSForLevel(1).GetMF(Modifier.ModifierType.DMG).amount);
            // A level past the table still returns Modifiers, with HP reading 0.
            Modifiers beyond = paid.GetMFSForLevel(3);
            Assert.Equal(0f, beyond.GetMF(Modifier.ModifierType.HP).amount);
        }

        [Fact]
        public void ModifiersFromAListOverwriteTheDefaultDamage()
        {
            Modifiers mfs = new Modifiers(new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, 7), new Modifier(Modifier.ModifierType.CRIT, 15) });
            // Only the two given types are stored, and DMG takes the listed 7.
            Assert.Equal(2, mfs.data.Count);
            Assert.Equal(7f, mfs.GetMF(Modifier.ModifierType.DMG).amount);

            // For an absent type, GetMF hands back a modifier not held in data, so setting it
            // changes nothing on later reads.
            Modifier missing = mfs.GetMF(Modifier.ModifierType.DODGE);
            missing.amount = 40;
            Assert.Equal(0f, mfs.GetMF(Modifier.ModifierType.DODGE).amount);
        }

        [Fact]
        public void CharacterDefinitionsAreReadFromXml()
        {
            // The levels list uses level elements, and the cost list is read from upgradeCosts
            // into upgradeCost. The second entry carries only a uid.
            string xml =
@"<ArrayOfCharInfo>
  <CharInfo>
    <uid>ROGUE</uid>
    <sms><SMType>CRIT</SMType><SMType>DODGE</SMType></sms>
    <reqLeague>2</reqLeague>
    <cost><type>GEMS</type><count>300</count><maxCount>-1</maxCount></cost>
    <availableSkins><string>default</string><string>shadow</string></availableSkins>
    <levels>
      <level>
        <level>1</level>
        <mfs><Modifier><type>DMG</type><amount>12.5</amount></Modifier></mfs>
        <upgradeCosts><Resource><type>GOLD</type><count>100</count></Resource></upgradeCosts>
      </level>
    </levels>
  </CharInfo>
  <CharInfo><uid>KNIGHT</uid></CharInfo>
</ArrayOfCharInfo>";
            ArrayOfCharInfo read = (ArrayOfCharInfo)new XmlSerializer(typeof(ArrayOfCharInfo)).Deserialize(new StringReader(xml));

            Assert.Equal(2, read.items.Count);
            XMLCharInfo rogue = read.items[0];
            Assert.Equal(new List<SMInfo.SMType>() { SMInfo.SMType.CRIT, SMInfo.SMType.DODGE }, rogue.sms);
            Assert.Equal(2, rogue.reqLeague);
            Assert.Equal(ResType.GEMS, rogue.cost.type);
            Assert.Equal(300, rogue.cost.count);
            Assert.Equal(new List<string>() { "default", "shadow" }, rogue.availableSkins);
            XMLCharInfo.XMLCharLevel level = Assert.Single(rogue.levels);
            // The level's raw modifier list is wrapped in Modifiers to read DMG.
            Assert.Equal(12.5f, new Modifiers(level.mfs).GetMF(Modifier.ModifierType.DMG).amount);
            Assert.Equal(100, Assert.Single(level.upgradeCost).count);
            Assert.Equal("KNIGHT", read.items[1].uid);
        }

        static SMInfo Move(string uid, SMInfo.SMType type, int league, int levels, int manaCost = 3)
        {
            // Levels are numbered from 1 up to the count, so a count of 0 gives a move with no
            // levels.
            List<SMLevel> lvls = new List<SMLevel>();
            for (int i = 1; i <= levels; i++) lvls.Add(new SMLevel() { lvl = i });
            return new SMInfo() { uid = uid, type = type, league = league, manaCost = manaCost, levels = lvls };
        }

        static SMCollection Catalogue()
        {
            // SLASH is COMMON, league 1, with four levels. STAB is CRIT, league 2, with four. WALL
            // is TANK, league 3, with two.
            SMCollection sms = new SMCollection();
            sms.Add("SLASH", Move("SLASH", SMInfo.SMType.COMMON, 1, 4));
            sms.Add("STAB", Move("STAB", SMInfo.SMType.CRIT, 2, 4));
            sms.Add("WALL", Move("WALL", SMInfo.SMType.TANK, 3, 2));
            return sms;
        }

        [Fact]
        public void SpecialMoveCatalogueServesCharactersUiAndLeagues()
        {
            SMCollection sms = Catalogue();
            // Add keeps the first entry for a uid. GetSM clamps the level into 1..levels, so 0
            // gives 1 and 9 gives 4, and an unknown uid gives null.
            Assert.False(sms.Add("SLASH", Move("SLASH", SMInfo.SMType.TANK, 1, 1)));
            Assert.Equal(3, sms.GetSM("SLASH", 3).lvl.lvl);
            Assert.Equal(1, sms.GetSM("SLASH", 0).lvl.lvl);
            Assert.Equal(4, sms.GetSM("SLASH", 9).lvl.lvl);
            Assert.Null(sms.GetSM("KICK", 1));

            List<SMInfo.SMType> rogue = new List<SMInfo.SMType>() { SMInfo.SMType.COMMON, SMInfo.SMType.CRIT };
            // Without owned moves, the result is every move whose type is listed: SLASH and STAB
            // for COMMON and CRIT. Null types give an empty list.
            Assert.Equal(2, sms.GetSMSForCharacter(rogue).Count);
            Assert.Empty(sms.GetSMSForCharacter(null));

            UserSMSCollection owned = new UserSMSCollection();
            // The last number is the level that comes back on the move, so STAB reads level 3.
            owned.AddSM("STAB", 2, 3);
            owned.AddSM("WALL", 1, 2);
            // Only moves that are both owned and of a listed type remain: STAB. WALL is owned but
            // TANK, and SLASH is not owned.
            SMBase stab = Assert.Single(sms.GetSMSForCharacter(rogue, owned));
            Assert.Equal("STAB", stab.uid);
            Assert.Equal(3, stab.lvl.lvl);

            // Owned moves of the character's types go to charSMs and owned moves of other types to
            // otherSMs. Unowned moves of its types go to unavailableSMs. Without an owned list,
            // charSMs holds every move of its types.
            SMCollection.SMSForUI ui = sms.GetSMForUI(rogue, owned);
            Assert.Equal("STAB", Assert.Single(ui.charSMs).uid);
            Assert.Equal("WALL", Assert.Single(ui.otherSMs).uid);
            Assert.Equal("SLASH", Assert.Single(ui.unavailableSMs).uid);
            Assert.Equal(2, sms.GetSMForUI(rogue).charSMs.Count);

            // Without the flag, only moves of exactly that league are listed. With it, every
            // league up to that one is included, and a type list narrows the result further.
            Assert.Equal(new List<string>() { "STAB" }, sms.GetSMForLeague(2));
            Assert.Equal(new List<string>() { "SLASH", "STAB" }, sms.GetSMForLeague(2, true));
            Assert.Equal(new List<string>() { "SLASH" }, sms.GetSMForLeague(3, true, new List<SMInfo.SMType>() { SMInfo.SMType.COMMON }));
        }

        [Fact]
        public void MovesAreAvailableByTypeAndUsableWithEnoughMana()
        {
            SMInfo wall = Move("WALL", SMInfo.SMType.TANK, 3, 2, 4);
            // A move is available only if the list includes its type and the move has at least one
            // level; a null list is refused.
            Assert.True(wall.Available(new List<SMInfo.SMType>() { SMInfo.SMType.TANK }));
            Assert.False(wall.Available(new List<SMInfo.SMType>() { SMInfo.SMType.CRIT }));
            Assert.False(wall.Available(null));
            Assert.False(Move("EMPTY", SMInfo.SMType.TANK, 1, 0).Available(new List<SMInfo.SMType>() { SMInfo.SMType.TANK }));

            SMBase move = new SMBase(wall, 1);
            CombatCharacter cc = new CombatCharacter(1, 1, new CharacterBase("KNIGHT", "Arthur", 1, Mfs(5, 50), null), new List<SMBase>(), new Modifiers(), new List<string>());
            // WALL costs 4 mana, so 3 is not enough and 3 + 1 is.
            cc.AddMana(3);
            Assert.False(move.CanUse(cc));
            cc.AddMana(1);
            Assert.True(move.CanUse(cc));
        }
    }
}
