/*
 * Checks combat characters with xUnit facts: stats built from modifiers, effects applied in
 * priority order, refused, removed or expiring, an effect saving its owner, spawned effects, hand
 * and mana handling, per-fighter statistics, team lookups, chance windows, league settings and bot
 * consumables. TestEffect is an effect whose damage and armour changes and death rescue are set
 * per fact, and SpawnRecorder collects the effects an effect asks to spawn. Fighter builds each
 * character from a base damage and HP, a boost and a deck from Moves, so every expected number
 * traces back to those arguments. The hand fact reuses ClanTests.RoundTrip to check a stored
 * character state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TypeDefs.Character;
using TypeDefs.Character.Specials;
using TypeDefs.Combat;
using TypeDefs.Combat.AI;
using TypeDefs.Combat.Effects;
using TypeDefs.Combat.Logic;
using TypeDefs.General;
using TypeDefs.Interfaces;
using TypeDefs.Resources;
using Xunit;

namespace TypeDefs.Tests
{
    /// <summary>
    /// An effect as the game server writes one: it changes damage or armour while it lasts,
    /// may save its owner from death, and counts its OnRemove calls.
    /// </summary>
    class TestEffect : AEffectImplementation
    {
        /// <summary>
        /// These are returned as the effect's damage and armour change; facts leave them null when
        /// the effect changes neither.
        /// </summary>
        public CombatCharacter.ValueMF dmg;
        public CombatCharacter.ValueMF armor;
        /// <summary>
        /// healOnDeath is the HP given back when the owner would die, and 0 or less lets the death
        /// stand. removed counts OnRemove calls, so facts can check that each removal runs the
        /// hook.
        /// </summary>
        public int healOnDeath;
        public int removed;

        /// <summary>
        /// The effect's values are 100 and the turn count; a count of 0 makes AddEffect refuse the
        /// effect.
        /// </summary>
        public TestEffect(string uid, EValsBase.Impact impact, int priority = 0, int turns = 3, bool irremovable = false, List<EValsBase> spawn = null)
            : base(new EInfo() { eValsBase = new EValsBase() { eUID = uid, impact = impact, priority = priority, irremovable = irremovable, vals = new List<int>() { 100, turns } }, spawnEffects = spawn }) { }

        public override void SetEffectVals() { SetEffectVals(healOnDeath); }
        public override CombatCharacter.ValueMF GetDMGMF() { return dmg; }
        public override CombatCharacter.ValueMF GetArmorMF() { return armor; }
        public override void OnRemove() { removed++; }

        /// <summary>
        /// Returning true saves the owner. With 50 HP, 60 damage and 20 healing, HP goes to −10 and
        /// then back up to 10, and no death event fires.
        /// </summary>
        public override bool OnCCDead(CombatCharacter cc)
        {
            if (healOnDeath <= 0) return false;
            cc.state.UpdateHP(healOnDeath);
            return true;
        }
    }

    /// <summary>
    /// The part of the server's effects controller that effects call: it records spawned effects.
    /// </summary>
    class SpawnRecorder : IEffectsCTR
    {
        /// <summary>
        /// Every spawn request is kept in the order received and always accepted.
        /// </summary>
        public List<SpawnEffectInfo> spawned = new List<SpawnEffectInfo>();
#pragma warning disable 67
        public event CombatEvents.OnUseSM onUseSM;
        public event CombatEvents.OnUseSM onUseConsum;
        public event CombatEvents.OnAddEffect onAddEffect;
        public event CombatEvents.OnEffectAffect onEffectAffect;
        public event CombatEvents.OnRemoveEffect onRemoveEffect;
        public event CombatEvents.OnAddSpecials onAddSpecials;
        public event CombatEvents.OnAddSpecials onRemoveSpecials;
        public event CombatEvents.OnManaChange onManaChange;
        public event CombatEvents.OnCCDead onCCDead;
#pragma warning restore 67
        /// <summary>
        /// The rest of the interface does nothing; only spawning is observed.
        /// </summary>
        public CombatStateInfo State { get { return null; } }
        public void UseSM(UseMove useMove, Guid peerID) { }
        public void UseConsum(UseMove useMove, Guid peerID) { }
        public bool ApplyEffect(EVals eValues, CombatCharacter aim, CombatCharacter owner) { return false; }
        public void OnCombatStart() { }
        public void OnTurnEnd(TurnResult result) { }
        public bool EffectSpawnEffect(SpawnEffectInfo spawnEffectInfo) { spawned.Add(spawnEffectInfo); return true; }
        public void Dispose() { }
    }

    public class CombatTests
    {
        /// <summary>
        /// Each move is COMMON, costs 2 mana and has a single level-1 entry, so a character's
        /// average move level is 1.
        /// </summary>
        static SMCollection Moves(int count)
        {
            SMCollection sms = new SMCollection();
            for (int i = 0; i < count; i++)
            {
                sms.Add("SM_" + i, new SMInfo() { uid = "SM_" + i, type = SMInfo.SMType.COMMON, manaCost = 2, levels = new List<SMLevel>() { new SMLevel() { lvl = 1 } } });
            }
            return sms;
        }

        /// <summary>
        /// Base damage and HP go in as modifiers, and boost adds on top. The deck is made of deck
        /// COMMON moves, the only move type the character has.
        /// </summary>
        static CombatCharacter Fighter(int id, int team, float dmg = 10, float hp = 100, Modifiers boost = null, int deck = 0)
        {
            List<SMInfo.SMType> types = new List<SMInfo.SMType>() { SMInfo.SMType.COMMON };
            Modifiers mfs = new Modifiers(new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, dmg), new Modifier(Modifier.ModifierType.HP, hp) });
            return new CombatCharacter(id, team, new CharacterBase("C" + id, "Fighter " + id, 1, mfs, types), Moves(deck).GetSMSForCharacter(types), boost ?? new Modifiers(), new List<string>());
        }

        [Fact]
        public void FighterTakesDamageArmourAndDiesAtZeroHP()
        {
            // HP 100 + 20.6 = 120.6 comes out as 121, and damage 10 + 4 = 14; armour starts at 0.
            Modifiers boost = new Modifiers(new List<Modifier>() { new Modifier(Modifier.ModifierType.DMG, 4), new Modifier(Modifier.ModifierType.HP, 20.6f) });
            CombatCharacter cc = Fighter(1, 1, 10, 100, boost);
            Assert.Equal(121, cc.MaxHP);
            Assert.Equal(121, cc.HP);
            Assert.Equal(14, cc.state.dmg);
            Assert.Equal(0, cc.state.armor);

            TestEffect shield = new TestEffect("E_SHIELD", EValsBase.Impact.POSITIVE) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, 6) };
            List<Effect> added = new List<Effect>();
            cc.onAddEffect += (c, e) => added.Add(e);
            // Apply sets the effect's owner, adds the effect and raises onAddEffect with its data;
            // the ADD 6 armour shows at once.
            Assert.True(shield.Apply(cc, null));
            Assert.Equal(6, cc.state.armor);
            Assert.Same(shield.Data, added.Single());
            Assert.Same(cc, shield.Data.owner);

            int deaths = 0;
            cc.onDead += c => deaths++;
            // Damage is taken in full, 121 − 50 = 71, despite the 6 armour. Healing by 500 stops
            // at the maximum of 121.
            cc.OnDamage(50);
            Assert.Equal(71, cc.HP);
            cc.UpdateHP(500);
            Assert.Equal(121, cc.HP);
            // 130 damage kills the fighter and onDead fires once; after that, an effect can no
            // longer be applied to it.
            cc.OnDamage(130);
            Assert.False(cc.Live);
            Assert.Equal(1, deaths);
            Assert.False(new TestEffect("E_LATE", EValsBase.Impact.POSITIVE).Apply(cc, null));
        }

        [Fact]
        public void EffectsApplyInPriorityOrderAndArmourFieldsAddUntouched()
        {
            CombatCharacter cc = Fighter(1, 1, 10);
            // Priority sets the order, lowest first, whatever order the effects are added in. (10
            // + 5) × 1.5 = 22.5 is kept as 22, where the other order would give 10 × 1.5 + 5 = 20.
            cc.AddEffect(new TestEffect("E_MULT", EValsBase.Impact.POSITIVE, 2) { dmg = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.MULT, 1.5f) }.Data);
            cc.AddEffect(new TestEffect("E_ADD", EValsBase.Impact.POSITIVE, 1) { dmg = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, 5) }.Data);
            Assert.Equal(22, cc.state.dmg);
            Assert.Equal(new[] { "E_ADD", "E_MULT" }, cc.Effects.Select(e => e.uid));

            // Armour is changed by ADD 4, then FIELD 3, then MULT 2. The field is left out of the
            // multiply and added afterwards: 4 × 2 + 3 = 11, and PowerField reports the 3.
            cc.AddEffect(new TestEffect("E_A", EValsBase.Impact.POSITIVE, 3) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, 4) }.Data);
            cc.AddEffect(new TestEffect("E_FIELD", EValsBase.Impact.POSITIVE, 4) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.FIELD, 3) }.Data);
            cc.AddEffect(new TestEffect("E_M", EValsBase.Impact.POSITIVE, 5) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.MULT, 2) }.Data);
            Assert.Equal(11, cc.state.armor);
            Assert.Equal(3, cc.PowerField());
            // This effect changes neither value, yet the fact expects it to bring the power field
            // to 0.
            cc.AddEffect(new TestEffect("E_SWAP_DMG_ARMOR", EValsBase.Impact.NEGATIVE, 0).Data);
            Assert.Equal(0, cc.PowerField());
            // An effect with 0 turns is refused.
            Assert.False(cc.AddEffect(new TestEffect("E_SPENT", EValsBase.Impact.POSITIVE, 0, 0).Data));
        }

        [Fact]
        public void IgnoredEffectsAreRejected()
        {
            CombatCharacter cc = Fighter(1, 1);
            // The general negative flag refuses ordinary negative effects but lets irremovable
            // ones through. Naming a uid in the ignore list refuses that effect even when it is
            // irremovable.
            cc.state.ignoreNegativeEffects = true;
            Assert.False(cc.AddEffect(new TestEffect("E_POISON", EValsBase.Impact.NEGATIVE).Data));
            Assert.True(cc.AddEffect(new TestEffect("E_CURSE", EValsBase.Impact.NEGATIVE, irremovable: true).Data));
            cc.state.AddIgnoreEffects(new List<string>() { "E_DOOM" }, EValsBase.Impact.NEGATIVE);
            Assert.False(cc.AddEffect(new TestEffect("E_DOOM", EValsBase.Impact.NEGATIVE, irremovable: true).Data));

            // Positive effects follow the same two switches, and RemoveIgnoreEffects lifts a named
            // block. A null effect counts as ignored.
            cc.state.ignorePositiveEffects = true;
            Assert.False(cc.AddEffect(new TestEffect("E_BLESS", EValsBase.Impact.POSITIVE).Data));
            cc.state.ignorePositiveEffects = false;
            Assert.True(cc.AddEffect(new TestEffect("E_BLESS", EValsBase.Impact.POSITIVE).Data));
            cc.state.AddIgnoreEffects(new List<string>() { "E_BLESS" }, EValsBase.Impact.POSITIVE);
            Assert.False(cc.AddEffect(new TestEffect("E_BLESS", EValsBase.Impact.POSITIVE).Data));
            cc.state.RemoveIgnoreEffects(new List<string>() { "E_BLESS" }, EValsBase.Impact.POSITIVE);
            Assert.True(cc.AddEffect(new TestEffect("E_BLESS", EValsBase.Impact.POSITIVE).Data));
            Assert.True(cc.state.IgnoreEffect(null));
        }

        [Fact]
        public void RemovingEffectsRunsTheirHooksAndRecomputesArmour()
        {
            CombatCharacter cc = Fighter(1, 1);
            TestEffect shield = new TestEffect("E_SHIELD", EValsBase.Impact.POSITIVE) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, 6) };
            TestEffect curse = new TestEffect("E_CURSE", EValsBase.Impact.NEGATIVE, irremovable: true) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, -2) };
            TestEffect rage = new TestEffect("E_RAGE", EValsBase.Impact.POSITIVE) { dmg = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, 5) };
            cc.AddEffect(shield.Data);
            cc.AddEffect(curse.Data);
            cc.AddEffect(rage.Data);
            // Armour is 6 − 2 = 4 with both the shield and the curse.
            Assert.Equal(4, cc.state.armor);
            List<string> removedEvents = new List<string>();
            cc.onRemoveEffect += (c, e) => removedEvents.Add(e.uid);

            // RemoveAllEffects keeps irremovable effects. The shield and rage each run OnRemove
            // once and raise onRemoveEffect; the curse does neither and stays. Armour falls to −2
            // and damage returns to the base 10.
            cc.RemoveAllEffects();
            Assert.Equal(-2, cc.state.armor);
            Assert.Equal(10, cc.state.dmg);
            Assert.Equal(1, shield.removed);
            Assert.Equal(1, rage.removed);
            Assert.Equal(0, curse.removed);
            Assert.Equal("E_CURSE", cc.Effects.Single().uid);
            Assert.Equal(2, removedEvents.Count);

            // Removing the curse directly works even though it is irremovable, and armour returns
            // to 0; a second removal finds nothing and returns false.
            Assert.True(cc.RemoveEffect(curse.Data));
            Assert.Equal(0, cc.state.armor);
            Assert.Equal(1, curse.removed);
            Assert.False(cc.RemoveEffect(curse.Data));
        }

        [Fact]
        public void EffectsExpireAtTurnEnd()
        {
            CombatCharacter cc = Fighter(1, 1);
            TestEffect shortOne = new TestEffect("E_SHORT", EValsBase.Impact.POSITIVE, turns: 1) { armor = new CombatCharacter.ValueMF(CombatCharacter.ValueMF.MFType.ADD, 6) };
            TestEffect longOne = new TestEffect("E_LONG", EValsBase.Impact.POSITIVE, turns: 2);
            cc.AddEffect(shortOne.Data);
            cc.AddEffect(longOne.Data);

            // Each effect is first told the turn has ended, and then the character clears the
            // finished ones. The 1-turn effect goes after one turn, undoing its armour and running
            // OnRemove, while the 2-turn effect lives on.
            TurnResult turn = new TurnResult();
            foreach (Effect e in cc.Effects) e.OnTurnEnd(turn, cc, null);
            cc.OnTurnEndEffects(turn);
            Assert.Equal("E_LONG", cc.Effects.Single().uid);
            Assert.Equal(0, cc.state.armor);
            Assert.Equal(1, shortOne.removed);
            Assert.True(longOne.Data.alive);
        }

        [Fact]
        public void AnEffectCanSaveItsOwnerFromDeath()
        {
            CombatCharacter cc = Fighter(1, 1, 10, 50);
            cc.AddEffect(new TestEffect("E_PHOENIX", EValsBase.Impact.POSITIVE) { healOnDeath = 20 }.Data);
            int deaths = 0;
            cc.onDead += c => deaths++;
            cc.OnDamage(60);
            Assert.Equal(10, cc.HP);
            Assert.True(cc.Live);
            Assert.Equal(0, deaths);
        }

        [Fact]
        public void SpawnedEffectsAimAtTheOpponentOnlyWhenTheyTargetOpponents()
        {
            List<EValsBase> spawn = new List<EValsBase>() { new EValsBase() { eUID = "E_BURN", aimType = EValsBase.AimType.OPPONENT }, new EValsBase() { eUID = "E_MEND", aimType = EValsBase.AimType.SELF }, new EValsBase() { eUID = "E_ALL", aimType = EValsBase.AimType.ALL_OPPONENTS } };
            TestEffect fire = new TestEffect("E_FIRE", EValsBase.Impact.NEGATIVE, spawn: spawn);
            // The effect has no controller yet, and this call must still run without one; the
            // recorder, made afterwards, sees only the second call's three spawns.
            fire.SpawnEffects(1, 2);

            SpawnRecorder ctr = new SpawnRecorder();
            fire.SetGODObj(ctr);
            fire.SpawnEffects(1, 2);
            // The owner is 1 and the opponent 2. OPPONENT and ALL_OPPONENTS effects are aimed at 2
            // and the SELF one at 1, and every spawn lists 1 as its owner.
            Assert.Equal(new[] { 2, 1, 2 }, ctr.spawned.Select(s => s.aim));
            Assert.All(ctr.spawned, s => Assert.Equal(1, s.owner));
            Assert.Equal("E_MEND", ctr.spawned[1].values.eUID);
        }

        [Fact]
        public void HandIsDrawnFromTheDeckAndManaIsSpentAndGained()
        {
            // The deck holds 5 moves. Drawing 3 raises onAddSpecials three times, and asking for 9
            // stops at the 5 distinct moves.
            CombatCharacter cc = Fighter(1, 1, deck: 5);
            List<SMBase> added = new List<SMBase>();
            cc.onAddSpecials += (c, sm) => added.Add(sm);
            cc.RefreshHand(3);
            Assert.Equal(3, cc.Hand.Count);
            Assert.Equal(3, added.Count);
            cc.RefreshHand(9);
            Assert.Equal(5, cc.Hand.Count);
            Assert.Equal(5, cc.Hand.Select(sm => sm.uid).Distinct().Count());

            // Removing SM_2 leaves 4 in hand. Refilling to 5 draws it again, since it is the only
            // deck move not held.
            cc.RemoveSpecial("SM_2");
            Assert.Null(cc.GetHandMoveByUID("SM_2"));
            cc.RefreshHand(5);
            Assert.NotNull(cc.GetHandMoveByUID("SM_2"));
            // Moves named in the list are added beyond the count asked for, which raises the hand
            // to 6.
            cc.RefreshHand(0, new List<string>() { "SM_0", "SM_9" });
            Assert.Equal(6, cc.Hand.Count);
            cc.RemoveRandomSpecial();
            Assert.Equal(5, cc.Hand.Count);
            // The state read back from storage still holds its hand and can drop a random move,
            // taking it from 5 to 4.
            CombatCharacterState stored = ClanTests.RoundTrip(cc.state);
            Assert.NotNull(stored.RemoveRandomSpecial());
            Assert.Equal(4, stored.specialsHand.Count);
            Assert.Equal(1f, cc.AverageSmLevel);

            List<int> manaEvents = new List<int>();
            cc.onManaChange += (c, amount) => manaEvents.Add(amount);
            // Mana events carry the requested change. Adding 3 reports 3, the failed payment of 4
            // raises nothing, and paying 2 leaves 1. SetMana(6) reports +5, and adding −10 reports
            // −10 although only 6 was lost at the floor of 0.
            cc.AddMana(3);
            Assert.False(cc.PayMana(4));
            Assert.True(cc.PayMana(2));
            cc.SetMana(6);
            cc.AddMana(-10);
            Assert.Equal(0, cc.Mana);
            Assert.Equal(new[] { 3, -2, 5, -10 }, manaEvents);
        }

        [Fact]
        public void EffectDamageIsCreditedToTheFighterWhoseEffectDealtIt()
        {
            CombatCharacter burner = Fighter(1, 1);
            CombatCharacter victim = Fighter(2, 2);
            CharacterCombatStats burnerStats = new CharacterCombatStats(burner);
            CharacterCombatStats victimStats = new CharacterCombatStats(victim);
            // The burner has already dealt 20 damage, and both stats objects hear every effect
            // change on the victim.
            burnerStats.dmgAmount = 20;
            EffectAffect raised = null;
            victim.onEffectAffect += ea => { raised = ea; burnerStats.OnEffectAffect(ea); victimStats.OnEffectAffect(ea); };

            // −5 from the burner's effect takes the victim to 95 and is credited to the effect's
            // owner, 20 + 5 = 25; the victim's own stats gain nothing. A positive change of 3 is
            // not counted as damage.
            victim.ApplyEffectAffect(burner.ID, -5);
            Assert.Equal(95, victim.HP);
            Assert.Equal(1, raised.owner);
            Assert.Equal(2, raised.aim);
            Assert.Equal(25, burnerStats.dmgAmount);
            Assert.Equal(0, victimStats.dmgAmount);

            victim.ApplyEffectAffect(burner.ID, 3);
            Assert.Equal(25, burnerStats.dmgAmount);
        }

        [Fact]
        public void CombatStatsCountBothSidesOfATurn()
        {
            // The stats follow fighter 1.
            CharacterCombatStats stats = new CharacterCombatStats(Fighter(1, 1));
            TurnResult crit = new TurnResult() { offense = new PlayerTurn() { playerID = 1, aimID = 2 }, data = new TurnResultData() { finalResult = PlayerTurnResult.ResultType.CRIT_HIT, defenderResult = new PlayerTurnResult() { damage = 30 }, offenderResult = new PlayerTurnResult() { damage = 4 } } };
            TurnResult dodged = new TurnResult() { offense = new PlayerTurn() { playerID = 2, aimID = 1 }, data = new TurnResultData() { finalResult = PlayerTurnResult.ResultType.DODGE, defenderResult = new PlayerTurnResult() { damage = 0 }, offenderResult = new PlayerTurnResult() { damage = 7 } } };
            TurnResult elsewhere = new TurnResult() { offense = new PlayerTurn() { playerID = 2, aimID = 3 }, data = crit.data };

            // The crit by 1 on 2 adds 30 dealt, 30 crit damage and 4 taken. The dodge, by 2 on 1,
            // counts one dodge and adds the 7 the attacker took, for 37 dealt in all. The turn
            // between 2 and 3 is ignored.
            stats.OnTurnResult(crit);
            stats.OnTurnResult(dodged);
            stats.OnTurnResult(elsewhere);
            // Only fighter 1's own move and consumable uses count, and only the turn where 1
            // attacked counts as an attack.
            stats.OnUseSM(new UseMove() { owner = 1 });
            stats.OnUseSM(new UseMove() { owner = 2 });
            stats.OnUseConsum(new UseMove() { owner = 1 });

            Assert.Equal(37, stats.dmgAmount);
            Assert.Equal(30, stats.critDamage);
            Assert.Equal(4, stats.hurtAmount);
            Assert.Equal(1, stats.critCount);
            Assert.Equal(1, stats.dodgeCount);
            Assert.Equal(1, stats.attackCount);
            Assert.Equal(1, stats.smUseCount);
            Assert.Equal(1, stats.consUseCount);
        }

        [Fact]
        public void CombatStateFindsTeamsAlliesOpponentsAndTheOffender()
        {
            CombatCharacter a = Fighter(1, 1), b = Fighter(2, 1), c = Fighter(3, 2), d = Fighter(4, 2);
            CombatStateInfo info = new CombatStateInfo() { teams = new Dictionary<int, Dictionary<int, CombatCharacter>>() {
                { 1, new Dictionary<int, CombatCharacter>() { { 1, a }, { 2, b } } }, { 2, new Dictionary<int, CombatCharacter>() { { 3, c }, { 4, d } } } } };
            // d is killed so that the living-only lookups can be told apart from the full ones.
            d.OnDamage(500);

            Assert.Equal(2, info.GetTeamByID(2).Count);
            Assert.Null(info.GetTeamByID(3));
            Assert.Same(c, info.GetCharacterInTeamByID(2, 3));
            Assert.Null(info.GetCharacterInTeamByID(1, 3));
            Assert.Same(b, info.GetCharacterByID(2));
            // Allies include the fighter itself, and with the living-only flag the dead d drops
            // out. An ID that is on no team counts all four fighters as opponents.
            Assert.Equal(new[] { 3, 4 }, info.GetAllAllies(4).Select(cc => cc.ID));
            Assert.Equal(new[] { 3 }, info.GetAllAllies(4, true).Select(cc => cc.ID));
            Assert.Equal(new[] { 3 }, info.GetAllOpponents(1, true).Select(cc => cc.ID));
            Assert.Equal(4, info.GetAllOpponents(9).Count);

            // No one is the offender until a fighter is in the SELECT_OPP phase.
            Assert.Null(info.GetOffender());
            c.state.phase = CombatCharacter.Phase.SELECT_OPP;
            Assert.Same(c, info.GetOffender());

            info.selectInfo = new SelectOpponentInfo() { offenderID = 3 };
            // The update holds the same state objects as the info, not copies, plus its
            // selectInfo. An update built from null finds nothing.
            CombatStateUpdate update = new CombatStateUpdate(info);
            Assert.Equal(2, update.teams[2].Count);
            Assert.Same(d.state, update.GetCharacterStateByID(4));
            Assert.Null(update.GetCharacterStateByID(9));
            Assert.Same(info.selectInfo, update.selectInfo);
            Assert.Null(new CombatStateUpdate(null).GetCharacterStateByID(1));
        }

        [Fact]
        public void DynamicChanceHitsItsTargetInEveryWindow()
        {
            // Each of the 40 windows of five calls gets exactly 2 hits, 40% of 5, every time and
            // not just on average.
            DynamicChance chance = new DynamicChance(40, 5, 1);
            for (int window = 0; window < 40; window++)
            {
                int hits = 0;
                for (int i = 0; i < 5; i++)
                {
                    if (chance.Chance()) hits++;
                }
                Assert.Equal(2, hits);
            }

            // A chance of 100 with no window always hits. Passing 30 to a chance of 30 never hits
            // over 20 tries.
            DynamicChance always = new DynamicChance(100, 0, 1);
            for (int i = 0; i < 20; i++)
            {
                Assert.True(always.Chance());
            }

            DynamicChance blocked = new DynamicChance(30, 5, 1);
            for (int i = 0; i < 20; i++)
            {
                Assert.False(blocked.Chance(30));
            }
        }

        [Fact]
        public void CombatSettingsAreFoundByLeagueOrTheNearestLower()
        {
            // The entries are listed as 1, 3, 2. An exact league is found, and a missing one gives
            // null from GetSettingsByLeague. The nearest lookup gives 2 for league 5 and 1 for
            // league 0, which is below every entry. An empty list gives null.
            CombatSettingsInfo settings = new CombatSettingsInfo() { entries = new List<CombatSettingsOfLeague>() {
                new CombatSettingsOfLeague() { leagueUID = 1 }, new CombatSettingsOfLeague() { leagueUID = 3 }, new CombatSettingsOfLeague() { leagueUID = 2 } } };
            Assert.Equal(3, settings.GetSettingsByLeague(3).leagueUID);
            Assert.Null(settings.GetSettingsByLeague(5));
            Assert.Equal(3, settings.GetNearestLeagueSettings(3).leagueUID);
            Assert.Equal(2, settings.GetNearestLeagueSettings(5).leagueUID);
            Assert.Equal(1, settings.GetNearestLeagueSettings(0).leagueUID);
            Assert.Null(new CombatSettingsInfo() { entries = new List<CombatSettingsOfLeague>() }.GetNearestLeagueSettings(1));

            ArenaProperties pvp = ArenaProperties.GetPropsForPVP();
            Assert.Equal(2, pvp.maxPlayers);
            Assert.Equal(ArenaProperties.CombatType.SINGLE, pvp.combatType);
            Assert.Equal(ArenaProperties.CombatSubType.PVP, pvp.combatSubType);
        }

        [Fact]
        public void BotConsumablesArePickedFromItsList()
        {
            // Four picks are drawn from three consumables, so at least one must repeat, and each
            // pick comes from the list. Zero picks, or a bot without a list, give an empty list.
            AICharacterInfo bot = new AICharacterInfo() { consumables = new List<string>() { "POTION", "BOMB", "SCROLL" } };
            for (int i = 0; i < 20; i++)
            {
                List<string> picked = bot.GetRandomConsumables(4);
                Assert.Equal(4, picked.Count);
                Assert.All(picked, uid => Assert.Contains(uid, bot.consumables));
            }
            Assert.Empty(bot.GetRandomConsumables(0));
            Assert.Empty(new AICharacterInfo().GetRandomConsumables(3));
        }
    }
}
