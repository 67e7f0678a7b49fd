/*
 * Wraps one fighter for a battle: fixed profile data sits in _baseInfo and _buffs, and everything
 * that changes during combat lives in the serialized state object. Damage and armor are
 * recalculated from the attached effects whenever an effect is added or removed, and each effect
 * is then told the new values are ready. Special moves circulate between a shuffled draw queue and
 * the hand: RefreshHand draws from the front of the queue, and removing a move from the hand puts
 * it at the back. Changes to HP, mana, effects and specials raise the matching events. The events,
 * the queue and the dynamic chances are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TypeDefs.Character;
using static TypeDefs.Character.Modifier;
using TypeDefs.Combat.Effects;
using TypeDefs.Utils;
using static TypeDefs.Character.EValsBase;

namespace TypeDefs.Combat
{
    [Serializable]
    public class CombatCharacter : Serializable<CombatCharacter>
    {
        /// <summary>
        /// Turn phase of the fighter; CombatStateInfo.GetOffender treats OFFENSE and SELECT_OPP as
        /// the fighter currently acting.
        /// </summary>
        public enum Phase
        {
            NONE,
            OFFENSE,
            DEFENSE,
            SELECT_OPP,
            WAIT
        }

        /// <summary>
        /// A single damage or armor modifier supplied by an effect. ADD adds to the running total
        /// and MULT scales it. FIELD is used only for armor, where it goes into a separate
        /// power-field sum that MULT never scales.
        /// </summary>
        public class ValueMF
        {
            public enum MFType
            {
                ADD,
                MULT,
                FIELD
            }
            public MFType type;
            public float value;

            public ValueMF(MFType type, float value)
            {
                this.type = type;
                this.value = value;
            }
        }
 

        /// <summary>
        /// Shared by all fighters and used only to shuffle the deck in the constructor.
        /// </summary>
        [NonSerialized]
        static Random rnd = new Random();
        public CombatCharacterState state;

        CombatCharacterBase _baseInfo;
        CombatCharacterBuffs _buffs;

        /// <summary>
        /// Draw queue for specials. Every deck move is enqueued once at construction, and moves
        /// removed from the hand return to the back.
        /// </summary>
        [NonSerialized]
        Queue<SMBase> _smsSnake;

     
        [field: NonSerialized]
        public event CombatEvents.OnAddEffect onAddEffect;
        [field: NonSerialized]
        public event CombatEvents.OnEffectAffect onEffectAffect;
        [field: NonSerialized]
        public event CombatEvents.OnRemoveEffect onRemoveEffect;
        [field: NonSerialized]
        public event CombatEvents.OnAddSpecials onAddSpecials;
        [field: NonSerialized]
        public event CombatEvents.OnAddSpecials onRemoveSpecials;
        [field: NonSerialized]
        public event CombatEvents.OnCCDead onDead;
        [field: NonSerialized]
        public event CombatEvents.OnManaChange onManaChange;

        /// <summary>
        /// Built in the constructor with exactly two entries, CRIT and DODGE, each seeded from the
        /// combined modifier value.
        /// </summary>
        [NonSerialized]
        public Dictionary<ModifierType, DynamicChance> dynamicMFs;

        public int ID { get { return state.id; } }
        public string UID { get { return _baseInfo.UID; } }
        public string Name { get { return _baseInfo.Name; } }
        public int Level { get { return _baseInfo.Level; } }

        /// <summary>
        /// Null entries, and entries without a level, add nothing to the sum but still count in the
        /// divisor. Example: levels 2 and 4 plus one null entry give 6 / 3 = 2.
        /// </summary>
        public float AverageSmLevel
        {
            get
            {
                int summ = 0;
                foreach (var item in _buffs.specialsDeck)
                {
                    if (item != null && item.lvl != null)
                    {
                        summ += item.lvl.lvl;
                    }
                }

                return (float)summ / (float)_buffs.specialsDeck.Count;
            }
        }

        /// <summary>
        /// Damage and armor are both stored in state before any hook runs, so each effect's
        /// OnAfterDmgAndArmorCalculation reads the final values and can adjust them.
        /// </summary>
        public void CalculateDmgAndArmor()
        {
            CalculateDamage();
            CalculateArmor();

            foreach (Effect e in Effects)
            {
                e.OnAfterDmgAndArmorCalculation(this);
            }
        }


        /// <summary>
        /// Starts from the DMG modifier and applies effect modifiers in list order, which AddEffect
        /// keeps sorted by priority, so order changes the result. Example: base 10 with ADD 5 then
        /// MULT 1.5 gives (int)(15 * 1.5) = 22, but MULT first gives 15 + 5 = 20. FIELD modifiers
        /// are ignored here.
        /// </summary>
        void CalculateDamage()
        {
            int boostDmg = GetMFValue(ModifierType.DMG);
            foreach (Effect e in Effects)
            {
                ValueMF mf = e.GetDMGMF();
                if (mf != null)
                {
                    switch (mf.type)
                    {
                        case ValueMF.MFType.ADD: boostDmg += (int)mf.value; break;
                        case ValueMF.MFType.MULT: boostDmg = (int)((float)boostDmg * mf.value); break;
                    }
                }
            }
            state.dmg = boostDmg;
        }

        /// <summary>
        /// Armor starts at 0 rather than from a modifier. FIELD values are summed apart and added
        /// at the end, so MULT does not scale them. Example: ADD 4, MULT 2 and FIELD 3 give 4 * 2 +
        /// 3 = 11.
        /// </summary>
        void CalculateArmor()
        {
            int boostArmor = 0;
            int powerFieldArmor = 0;

            foreach (Effect e in Effects)
            {
                ValueMF mf = e.GetArmorMF();
                if (mf != null)
                {
                    switch (mf.type)
                    {
                        case ValueMF.MFType.ADD: boostArmor += (int)mf.value; break;
                        case ValueMF.MFType.MULT: boostArmor = (int)((float)boostArmor * mf.value); break;
                        case ValueMF.MFType.FIELD: powerFieldArmor += (int)mf.value; break;
                    }
                }
            }

            state.armor = boostArmor + powerFieldArmor;

        }

        public int HP { get { return state.currentHP; } }

        /// <summary>
        /// Returns only the FIELD part of armor. It returns 0 as soon as an effect with uid
        /// E_SWAP_DMG_ARMOR appears in the list, whether or not that effect is active. Inactive
        /// effects contribute nothing, because GetArmorMF returns null for them.
        /// </summary>
        public int PowerField()
        {
            int value = 0;
            foreach (Effect e in Effects)
            {
                if (e.uid.Equals("E_SWAP_DMG_ARMOR"))
                {
                    return 0;
                }

                ValueMF mf = e.GetArmorMF();
                if (mf != null)
                {
                    if (mf.type == ValueMF.MFType.FIELD)
                    {
                        value += (int)mf.value;
                    }
                }
            }
            return value;
        }

        public bool Live { get { return HP > 0; } }

        public int MaxHP { get { return _baseInfo.MaxHP; } }
     
        public int Mana { get { return state.mana; } }

        public List<string> GearEffects { get { return _buffs.gearsEffects; } }

        public List<SMBase> Deck { get { return _buffs.specialsDeck; } }
        public List<SMBase> Hand { get { return state.specialsHand; } }
        public List<Effect> Effects { get { return state.effects; } }

        /// <summary>
        /// _baseInfo and _buffs must exist before the state is built, because the state reads MaxHP
        /// through this object, and before CalculateDmgAndArmor runs. With no effects yet, damage
        /// equals the DMG modifier and armor is 0. The modifier under key 3, when present, is
        /// rounded and added as bonus HP. The parameters i and d become the DynamicChance length
        /// and k.
        /// </summary>
        public CombatCharacter(int id, int teamID, CharacterBase characterBase, List<SMBase> activeDeck, Modifiers boostMFs, List<string> gearsEffects, float i = 0.5f, float d = 0.5f )
        {
            int bonusHp = 0;
            int uidModType = 3;
            if (boostMFs.data.ContainsKey(uidModType))
            {
                bonusHp = (int)Math.Round(boostMFs.data[uidModType].amount);
            }

            _baseInfo = new CombatCharacterBase(characterBase, bonusHp);
            _buffs = new CombatCharacterBuffs(boostMFs, activeDeck, gearsEffects);

            state = new CombatCharacterState(this);
            state.id = id;
            state.teamId = teamID;

            CalculateDmgAndArmor();

            state.visible = true;
            state.canUseSpecials = true;
            state.stuned = false;

            _smsSnake = new Queue<SMBase>();
            // The deck is shuffled by sorting on random keys and then queued in that order.
            List<SMBase> random = _buffs.specialsDeck.OrderBy(item => rnd.Next()).ToList();
            foreach (SMBase sm in random)
            {
                _smsSnake.Enqueue(sm);
            }
            
            // Values that are not positive fall back to 0.5 here, so DynamicChance never applies
            // its own fallback of 1.
            if (i <= 0f) { i = 0.5f; }
            if (d <= 0f) { d = 0.5f; }
 
            dynamicMFs = new Dictionary<ModifierType, DynamicChance>();
            dynamicMFs.Add(ModifierType.CRIT, new DynamicChance(GetMFValue(ModifierType.CRIT), i, d));
            dynamicMFs.Add(ModifierType.DODGE, new DynamicChance(GetMFValue(ModifierType.DODGE), i, d));
        }

        /// <summary>
        /// The removed move goes back to the end of the draw queue. The event fires even when the
        /// hand was empty, and then it passes null.
        /// </summary>
        public void RemoveRandomSpecial()
        {
            SMBase removeSM = state.RemoveRandomSpecial();
            if (removeSM != null)
            {
                _smsSnake.Enqueue(removeSM);
            }

            if (onRemoveSpecials != null)
            {
                onRemoveSpecials(this, removeSM);
            }
        }

        /// <summary>
        /// Same as RemoveRandomSpecial but matches the first move with the given uid. An unmatched
        /// uid still raises the event, with null.
        /// </summary>
        public void RemoveSpecial(string uid )
        {
            SMBase removeSM = state.RemoveSpecial(uid);
            if (removeSM != null)
            {
                _smsSnake.Enqueue(removeSM);
            }

            if (onRemoveSpecials != null)
            {
                onRemoveSpecials(this, removeSM);
            }
        }

        /// <summary>
        /// A null special is ignored and raises no event.
        /// </summary>
        public void AddSpecial(SMBase special)
        {
            if (special != null)
            {
                SMBase sm = state.AddSpecial(special);
                if (onAddSpecials != null)
                {
                    onAddSpecials(this, sm);
                }
            }
        }


        /// <summary>
        /// The state clamps HP at MaxHP but has no floor, so HP can go below 0. After lethal
        /// damage, OnCCHPChange hooks are skipped because the owner is no longer Live. Effects then
        /// get OnCCDead in list order until one returns true, and onDead fires only if HP is still
        /// at or below 0, so an effect can prevent the death by restoring HP.
        /// </summary>
        public void UpdateHP(int delta)
        {
            state.UpdateHP(delta);

            foreach (Effect e in Effects)
            {
                e.OnCCHPChange(this, delta);
            }

            if (HP <= 0)
            {
                foreach (Effect e in Effects)
                {
                    if (e.OnCCDead(this))
                    {
                        break;
                    }
                }

                if (HP <= 0)
                {
                    if (onDead != null)
                    {
                        onDead(this);
                    }
                }
            }
        }

        /// <summary>
        /// owner is the ID of the fighter whose effect made the change, and aim is this
        /// fighter's ID.
        /// </summary>
        public void ApplyEffectAffect(int owner, int deltaHP)
        {
            UpdateHP(deltaHP);
            if (onEffectAffect != null)
            {
                onEffectAffect(new EffectAffect
                {
                    deltaHP = deltaHP,
                    owner = owner,
                    aim = ID
                });
            }
        }

        /// <summary>
        /// Effects with alive set to false are collected first and removed afterwards, so Effects
        /// is not modified while it is being scanned. Each removal runs OnRemove, recalculates
        /// stats and raises the event. Irremovable effects are removed here too.
        /// </summary>
        public void OnTurnEndEffects(TurnResult result)
        {
            List<Effect> removeEffects = new List<Effect>();
            for (int i = 0; i < Effects.Count; ++i)
            {
                if (!Effects[i].alive)
                {
                    removeEffects.Add(Effects[i]);
                }
            }

            for (int i = 0; i < removeEffects.Count; ++i)
            {
                removeEffects[i].OnRemove();
                Effects.Remove(removeEffects[i]);
                CalculateDmgAndArmor();
                if (onRemoveEffect != null)
                {
                    onRemoveEffect(this, removeEffects[i]);
                }
            }
        }


        public bool HasEffect(string uid)
        {
            return state.HasEffect(uid);
        }

        /// <summary>
        /// An effect is rejected when the fighter is dead, the state ignores it, or it has no turns
        /// remaining. owner is set before the recalculation so that the new effect passes its own
        /// activity check and its modifiers count at once.
        /// </summary>
        public bool AddEffect(Effect effect)
        {
            if (!Live || state.IgnoreEffect(effect) || effect.remained <= 0)
            {
                return false;
            }

            state.AddEffect(effect);
            effect.owner = this;
            CalculateDmgAndArmor();
            if (onAddEffect != null)
            {
                onAddEffect(this, effect);
            }
            return true;
        }

        /// <summary>
        /// Unlike RemoveAllEffects, this removes irremovable effects as well.
        /// </summary>
        public bool RemoveEffect(Effect effect)
        {
            if (Effects.Contains(effect))
            {
                effect.OnRemove();
                Effects.Remove(effect);
                CalculateDmgAndArmor();
                if (onRemoveEffect != null)
                {
                    onRemoveEffect(this, effect);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like RemoveEffect, each removed effect runs its OnRemove hook and damage and armour are
        /// recalculated. Irremovable effects stay.
        /// </summary>
        public void RemoveAllEffects()
        {
            // The removable effects are copied into a list first, because Effects cannot be
            // modified while it is being enumerated.
            List<Effect> lst = new List<Effect>();
            foreach (Effect e in Effects)
            {
                if (!e.irremovable)
                {
                    lst.Add(e);
                }
            }
            foreach(Effect e in lst)
            {
                e.OnRemove();
                Effects.Remove(e);
                CalculateDmgAndArmor();
                if (onRemoveEffect != null)
                {
                    onRemoveEffect(this, e);
                }
            }
            lst.Clear();
        }

        /// <summary>
        /// With no uid list, moves are drawn until the hand reaches handCardNum or the queue runs
        /// out, and a null queue entry is consumed without being added. With a uid list, matching
        /// deck moves are added whatever the hand size, and the queue is left untouched.
        /// </summary>
        public void RefreshHand(int handCardNum, List<string> exactSM = null)
        {
            if (exactSM == null)
            {
                if (Hand.Count < handCardNum)
                {

                    while (Hand.Count < handCardNum && _smsSnake.Count > 0)
                    {
                        SMBase sm = _smsSnake.Dequeue();
                        if (sm != null)
                        {
                            AddSpecial(sm);
                        }
                    }
                }
            }
            else
            {
                foreach(string s in exactSM)
                {
                    SMBase sm = _buffs.GetDeckMoveByUID(s);
                    if (sm != null)
                    {
                        AddSpecial(sm);
                    }
                }
            }
        }

        public SMBase GetHandMoveByUID(string uid)
        {
            return state.GetHandMoveByUID(uid);
        }

        public void OnDamage(int damage)
        {
            UpdateHP(-damage);
        }

        /// <summary>
        /// The total is the buff boost plus the base value for that modifier type.
        /// </summary>
        public int GetMFValue(ModifierType type)
        {
            int buffMFs = _buffs.GetBoostMF(type);
            return buffMFs + _baseInfo.GetBaseMFValue(type);
        }

        /// <summary>
        /// The current mana is cleared first and the new value is then added, so a negative value
        /// ends at 0 through the state's floor. The event reports value minus the old mana.
        /// Example: mana 7 and SetMana(3) give 3, with a delta of -4.
        /// </summary>
        public void SetMana(int value)
        {
            int delta = value - Mana;
            state.UpdateMana(-Mana);
            state.UpdateMana(value);
            if (onManaChange != null)
            {
                onManaChange(this, delta);
            }
        }

        /// <summary>
        /// The event reports the requested amount even when the floor at 0 clamps the result.
        /// Example: mana 2 and AddMana(-5) give 0, yet the event reports -5.
        /// </summary>
        public void AddMana(int mana)
        {
            state.UpdateMana(mana);
            if (onManaChange != null)
            {
                onManaChange(this, mana);
            }
        }

        public bool HasMana(int mana)
        {
            return state.HasMana(mana);
        }

        /// <summary>
        /// The event reports the paid amount as a negative change, and AddMana a positive gain.
        /// </summary>
        public bool PayMana(int mana)
        {
            // When mana is short, nothing changes and no event fires.
            if (HasMana(mana))
            {
                state.UpdateMana(-mana);
                if (onManaChange != null)
                {
                    onManaChange(this, -mana);
                }
                return true;
            }
            return false;
        }


        public override string ToString()
        {
            return string.Format("Combat Character: {0} Phase: {1} Enemy: {2}", _baseInfo.UID, state.phase, state.currentEnemyID);
        }
    }

}
