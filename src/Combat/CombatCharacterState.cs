/*
 * Holds the values a fighter changes during combat, such as HP, mana, the hand, effects and ignore
 * rules, and applies only small clamps and lookups to them. CombatCharacter calls these methods
 * and raises the events around them. Hand and effect lookups match by uid and return the first
 * match.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.Combat
{
    /// <summary>
    /// Per-fighter mutable battle state that is serialized; the back reference and random source
    /// are not serialized, so they are null after deserialization; the random source is made again
    /// when first needed.
    /// </summary>
    [Serializable]
	public class CombatCharacterState : Serializable<CombatCharacterState>
	{
        /// <summary>
        /// id and teamId are assigned by the CombatCharacter constructor after this object is
        /// built.
        /// </summary>
        public int id;
        public int teamId;
        public int currentEnemyID;
        public CombatCharacter.Phase phase;
		
        public int remainedTurnTime;
        public int waitTurns;
        public int consumUseCount;

        /// <summary>
        /// dmg and armor are written by CombatCharacter.CalculateDmgAndArmor; nothing here computes
        /// them.
        /// </summary>
        public int dmg;
        public int armor;
        public int mana;
        public int currentHP;

        public bool canUseSpecials;
        public bool visible;
        public bool blind;
        public bool stuned;
        public bool taunt;
        public bool ignoreNegativeEffects;
        public bool ignorePositiveEffects;

        /// <summary>
        /// These are uid lists per impact, checked by IgnoreEffect. AddIgnoreEffects appends
        /// without a duplicate check, and List.Remove removes one occurrence, so a uid added twice
        /// needs two removals.
        /// </summary>
        public List<string> ignorePosEffects;
        public List<string> ignoreNegEffects;

        public List<SMBase> specialsHand;
        public List<Effect> effects;

        [NonSerialized]
        CombatCharacter _combatCharacter;
        [NonSerialized]
        Random _rnd = new Random();

        /// <summary>
        /// cc must already be able to report MaxHP. The fighter starts at full HP with 0 mana, an
        /// empty hand and no effects.
        /// </summary>
        public CombatCharacterState(CombatCharacter cc)
        {
            _combatCharacter = cc;
            currentHP = cc.MaxHP;
            ignorePosEffects = new List<string>();
            ignoreNegEffects = new List<string>();
            specialsHand = new List<SMBase>();
            effects = new List<Effect>();
        }

        /// <summary>
        /// An amount of 0 or less is always affordable.
        /// </summary>
        public bool HasMana(int amount)
        {
            return amount <= mana;
        }

        /// <summary>
        /// Mana has a floor of 0 but no upper cap here.
        /// </summary>
        public void UpdateMana(int val)
        {
            mana += val;
            if (mana < 0)
            {
                mana = 0;
            }
        }

        /// <summary>
        /// The upper clamp applies only while the back reference is set. There is no lower clamp:
        /// HP 5 with a delta of -8 gives -3.
        /// </summary>
        public void UpdateHP(int deltaValue)
        {
            currentHP += deltaValue;
            if (_combatCharacter != null)
            {
                if (currentHP > _combatCharacter.MaxHP)
                {
                    currentHP = _combatCharacter.MaxHP;
                }
            }
        }

        /// <summary>
        /// Returns null on an empty hand. The index is uniform over 0 to Count-1.
        /// </summary>
        public SMBase RemoveRandomSpecial()
        {
            int count = specialsHand.Count;
            if (count > 0)
            {
                if (_rnd == null)
                {
                    _rnd = new Random();
                }
                int rndIndex = _rnd.Next(0, count);
                SMBase specail = specialsHand[rndIndex];
                specialsHand.RemoveAt(rndIndex);
                return specail;
            }
            return null;
        }

        /// <summary>
        /// Returns null when no move in the hand has the uid.
        /// </summary>
        public SMBase RemoveSpecial(string uid)
        {
            for (int i = 0; i < specialsHand.Count; i++)
            {
                if (specialsHand[i].uid.Equals(uid))
                {
                    SMBase sm = specialsHand[i];
                    specialsHand.RemoveAt(i);
                    return sm;
                }
            }

            return null;
        }

        /// <summary>
        /// No duplicate check is made, so the same move object can be in the hand twice.
        /// </summary>
        public SMBase AddSpecial(SMBase sm)
        {
            specialsHand.Add(sm);
            return sm;
        }

        /// <summary>
        /// A null or empty uid returns null without scanning.
        /// </summary>
        public SMBase GetHandMoveByUID(string uid)
        {
            if (string.IsNullOrEmpty(uid)) return null;
 
            for (int i = 0; i < specialsHand.Count; i++)
            {
                if (specialsHand[i].uid.Equals(uid))
                {
                    return specialsHand[i];
                }
            }
            return null;
        }

        public bool HasEffect(string uid)
        {
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i].uid.Equals(uid))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The list is sorted ascending by priority through Effect.CompareTo. List.Sort is not
        /// stable, so effects with equal priority may change order. There is no duplicate check,
        /// and the result is always true.
        /// </summary>
        public bool AddEffect(Effect effect)
        {    
            effects.Add(effect);
            effect.alive = true;
            effects.Sort();
            return true;
        }

        /// <summary>
        /// Does nothing for a null or empty list, or for an impact with no matching ignore list.
        /// </summary>
        public void RemoveIgnoreEffects(List<string> removeTheseEffects, EValsBase.Impact impact)
        {
            if (removeTheseEffects == null || removeTheseEffects.Count == 0)  return;
            List<string> igList = IgnoreListByImpact(impact);
            if (igList != null)
            {
                foreach (string e in removeTheseEffects)
                {
                    igList.Remove(e);
                }
            }
        }

        public void AddIgnoreEffects(List<string> addTheseEffects, EValsBase.Impact impact)
        {
            if (addTheseEffects == null || addTheseEffects.Count == 0) return;
            List<string> igList = IgnoreListByImpact(impact);
            if (igList != null)
            {
                igList.AddRange(addTheseEffects);
            }
        }

        /// <summary>
        /// A true result means the effect is rejected, and a null effect is always rejected. When
        /// the blanket ignore flag is set, a removable effect is rejected; an irremovable one is
        /// left to the uid lists.
        /// </summary>
        public bool IgnoreEffect(Effect effect)
        {
            if (effect == null) return true;

            switch (effect.impact)
            {
                case EValsBase.Impact.NEGATIVE:
                    if (ignoreNegativeEffects && !effect.irremovable)
                        return true;
                    break;
                case EValsBase.Impact.POSITIVE:
                    if (ignorePositiveEffects && !effect.irremovable)
                        return true;
                    break;
            }

            List<string> igList = IgnoreListByImpact(effect.impact);
            if (igList != null)
            {
                return igList.Contains(effect.uid);
            }

            return false;
        }

        /// <summary>
        /// Removes the effect without running OnRemove and without recalculating stats.
        /// </summary>
        bool RemoveEffect(Effect effect)
        {
            if (effects.Contains(effect))
            {
                effects.Remove(effect);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Impacts other than NEGATIVE and POSITIVE return null, which callers treat as having no
        /// list.
        /// </summary>
        List<string> IgnoreListByImpact(EValsBase.Impact impact)
        {
            switch (impact)
            {
                case EValsBase.Impact.NEGATIVE: return ignoreNegEffects;
                case EValsBase.Impact.POSITIVE: return ignorePosEffects;
            }
            return null;
        }
    }

}
