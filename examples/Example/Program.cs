/*
 * Drives the library end to end in a console run. A fresh UserProfile's resources are printed,
 * then a chest definition is unboxed and its resources and moves are added to the inventory, and
 * the resources are printed again so the change shows. Two fighters built from one move catalogue
 * are then placed on opposing teams of a CombatStateInfo, and one hits the other.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Combat;
using TypeDefs.Consumables;
using TypeDefs.General;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Example
{
    // Uses the library as the game's server would: a new user opens a chest, then one fighter hits another.
    public static class Program
    {
        public static void Main()
        {
            UserProfile user = new UserProfile("example-device");
            PrintRess("New user", user);

            ChestInfo chest = new ChestInfo();
            chest.type = ChestInfo.ChestType.B;
            // Gold is rolled between the two numbers, 20 to 60; the chest tests show both ends are
            // reachable.
            chest.ress = new List<Resource>() { new Resource(ResType.GOLD, 20, 60) };
            // One container picks 1 or 2 distinct moves by the given weights. Their amounts sum to
            // 3 to 5.
            chest.sms = new List<RandomContainer>() { new RandomContainer() { min = 1, max = 2, totalMin = 3, totalMax = 5,
                chooseFrom = new List<StringINTPair>() { new StringINTPair("SM_SLASH", 1), new StringINTPair("SM_GUARD", 2), new StringINTPair("SM_HEAL", 1) } } };

            ChestContent content = chest.Unbox();
            user.Inventory.AddRess(content.reward.ress);
            user.Inventory.AddSMS(content.reward.sms);
            PrintRess("After chest " + content.type, user);
            Console.Write(content.reward.ToString());

            SMCollection moves = new SMCollection();
            // The catalogue holds a single COMMON move, which is the type MakeFighter filters
            // decks by.
            moves.Add("SM_SLASH", new SMInfo() { uid = "SM_SLASH", type = SMInfo.SMType.COMMON, manaCost = 2, levels = new List<SMLevel>() { new SMLevel() { lvl = 1 } } });

            CombatCharacter knight = MakeFighter(1, 1, "KNIGHT", 12, 100, moves);
            CombatCharacter rogue = MakeFighter(2, 2, "ROGUE", 30, 12, moves);
            CombatStateInfo combat = new CombatStateInfo() { teams = new Dictionary<int, Dictionary<int, CombatCharacter>>() {
                { 1, new Dictionary<int, CombatCharacter>() { { knight.ID, knight } } }, { 2, new Dictionary<int, CombatCharacter>() { { rogue.ID, rogue } } } } };

            CombatCharacter attacker = combat.GetCharacterByID(1);
            CombatCharacter defender = combat.GetAllOpponents(attacker.ID)[0];
            // The knight (ID 1) hits its first opponent with the damage held in its combat state.
            defender.OnDamage(attacker.state.dmg);
            // -1 equals neither fighter's ID (1 or 2). Each character the call returns is printed.
            foreach (CombatCharacter cc in combat.GetAllOpponents(-1))
            {
                Console.WriteLine("{0}: HP {1}/{2}, deck {3}, live: {4}", cc.UID, cc.HP, cc.MaxHP, cc.Deck.Count, cc.Live);
            }
        }

        /// <summary>
        /// The uid fills both of CharacterBase's first two arguments at level 1. The deck is the
        /// catalogue moves of type COMMON, and the extra modifiers and string list start empty.
        /// </summary>
        static CombatCharacter MakeFighter(int id, int team, string uid, int dmg, int hp, SMCollection moves)
        {
            List<SMInfo.SMType> types = new List<SMInfo.SMType>() { SMInfo.SMType.COMMON };
            Modifiers mfs = new Modifiers(new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, dmg), new Modifier(Modifier.ModifierType.HP, hp) });
            CharacterBase baseInfo = new CharacterBase(uid, uid, 1, mfs, types);
            return new CombatCharacter(id, team, baseInfo, moves.GetSMSForCharacter(types), new Modifiers(), new List<string>());
        }

        static void PrintRess(string title, UserProfile user)
        {
            Console.WriteLine("{0}: GOLD {1}, GEMS {2}, RATING {3}", title, user.Inventory.GetResCount(ResType.GOLD),
                user.Inventory.GetResCount(ResType.GEMS), user.Inventory.GetResCount(ResType.RATING));
        }
    }
}
