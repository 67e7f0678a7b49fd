/*
 * Models a status effect attached to a fighter: its data comes from an EInfo template, and its
 * behaviour comes from an AEffectImplementation set separately. Every hook except OnRemove and
 * OnCCDead first checks that an implementation is set, turns remain and the owner is alive;
 * otherwise it does nothing or returns null. Effects order by priority, ascending. EInfo holds the
 * template values, and EffectsCollection stores templates by key.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Character.Specials;
using TypeDefs.Utils;
using static TypeDefs.Combat.CombatCharacter;

namespace TypeDefs.Combat
{
    [Serializable]
    public class Effect : Serializable<Effect>, IComparable
    {
        public string uid;
        public EValsBase.Impact impact;
        public int priority;
        /// <summary>
        /// Turns left. It must be above 0 for the hooks to run and for CombatCharacter.AddEffect to
        /// accept the effect.
        /// </summary>
        public int remained;
        public int spawnChance;
        public bool alive;
        public string spriteName;
        public bool irremovable;
        public List<int> vals;
        [NonSerialized]
        public CombatCharacter owner;

        [NonSerialized]
        private AEffectImplementation _impl;

        public AEffectImplementation Impl { get { return _impl; } }

        /// <summary>
        /// remained, vals and spawnChance keep their defaults, so remained is 0 and the caller must
        /// set it before adding the effect, or AddEffect rejects it.
        /// </summary>
        public Effect(EInfo info)
        {
            uid = info.eValsBase.eUID;
            impact = info.eValsBase.impact;
            priority = info.eValsBase.priority;
            spriteName = info.eValsBase.spriteName;
            irremovable = info.eValsBase.irremovable;

            alive = true;
        }
        /// <summary>
        /// Copies uid, impact, priority, alive and spriteName. irremovable, remained, vals,
        /// spawnChance and owner keep their defaults.
        /// </summary>
        public Effect(Effect effect)
        {
            uid = effect.uid;
            impact = effect.impact;
            priority = effect.priority;
            alive = effect.alive;
            spriteName = effect.spriteName;

            // Both effects share the same implementation object.
            _impl = effect._impl;
        }

        public void SetImplementation(AEffectImplementation implementation)
        {
            _impl = implementation;
        }

        /// <summary>
        /// Returns null while the effect is inactive, and CalculateDamage skips null modifiers.
        /// </summary>
        public ValueMF GetDMGMF()
        {
            if (!CheckUseCase()) return null;
            return _impl.GetDMGMF();
        }

        public ValueMF GetArmorMF()
        {
            if (!CheckUseCase()) return null;
            return _impl.GetArmorMF();
        }

        public void OnUseSM(UseMove useMove)
        {
            if (!CheckUseCase()) return;
            _impl.OnUseSM(useMove);
        }

        public void OnTurn(TurnResult result, CombatCharacter attacker, CombatCharacter defender)
        {
            if (!CheckUseCase()) return;
            _impl.OnTurn(result, attacker, defender);
        }

        public void OnOffense(TurnResult result, CombatCharacter attacker, CombatCharacter defender)
        {
            if (!CheckUseCase()) return;
            _impl.OnOffense(result, attacker, defender);
        }

        public void OnDefense(TurnResult result, CombatCharacter attacker, CombatCharacter defender)
        {
            if (!CheckUseCase()) return;
            _impl.OnDefense(result, attacker, defender);
        }

        public void OnAfterDmgAndArmorCalculation(CombatCharacter cc)
        {
            if (!CheckUseCase()) return;
            _impl.OnAfterDmgAndArmorCalcualation(cc);
        }

        public void OnFinalResult(TurnResult result, CombatCharacter offender, CombatCharacter defender)
        {
            if (!CheckUseCase()) return;
            _impl.OnFinalResult(result, offender, defender);
        }

        public void OnTurnEnd(TurnResult result, CombatCharacter offender, CombatCharacter defender)
        {
            if (!CheckUseCase()) return;
            _impl.OnTurnEnd(result, offender, defender);
        }

        /// <summary>
        /// Needs only an implementation, so it runs even with no turns left or a dead owner.
        /// </summary>
        public void OnRemove()
        {
             if (_impl != null)
            {
                _impl.OnRemove();
            }
        }

        public void Use(CombatCharacter cc)
        {
            if (!CheckUseCase()) return;
            _impl.Apply(cc, null);
        }

        public void OnCCHPChange(CombatCharacter cc, int delta)
        {
            if (!CheckUseCase()) return;
            _impl.OnCCHPChange(cc, delta);
        }

        /// <summary>
        /// This skips CheckUseCase because it is called after the owner's HP has reached 0 or
        /// below, when owner.Live is already false.
        /// </summary>
        public bool OnCCDead(CombatCharacter cc)
        {
            return _impl.OnCCDead(cc);
        }

        /// <summary>
        /// Orders by priority, ascending. A non-Effect argument throws InvalidCastException from
        /// the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            return priority.CompareTo(((Effect)obj).priority);
        }

        bool CheckUseCase()
        {
            if (_impl != null && remained > 0 && owner != null && owner.Live)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return string.Format("Effect: {0} remained turns: {1}", uid, remained);
        }
    }

    [Serializable]
    public class EInfo : Serializable<EInfo>
    {
        /// <summary>
        /// tip is not serialized and is not copied by the copy constructor.
        /// </summary>
        [NonSerialized]
        public string tip;

        public EInfo()
        {

        }

        /// <summary>
        /// The copy shares the same eValsBase object and spawn list as the source.
        /// </summary>
        public EInfo(EInfo eInfo)
        {
            eValsBase = eInfo.eValsBase;
            spawnEffects = eInfo.spawnEffects;
        }

        public EValsBase eValsBase { get; set; }
        public List<EValsBase> spawnEffects { get; set; } = new List<EValsBase>();

        public override string ToString()
        {
            return string.Format("EffectInfo: {0} {1}", eValsBase.eUID , spawnEffects.Count);
        }
    }

    [Serializable]
    public class EffectsCollection : Serializable<EffectsCollection>
    {
        public Dictionary<string, EInfo> collection;

        public EffectsCollection()
        {
            collection = new Dictionary<string, EInfo>();
        }

        /// <summary>
        /// Returns null for a null or empty id, or an unknown key.
        /// </summary>
        public EInfo Get(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            else if (collection.ContainsKey(id))
            {
                return collection[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An existing key keeps its first value, and the method returns false.
        /// </summary>
        public bool Add(string key, EInfo value)
        {
            if (!collection.ContainsKey(key))
            {
                collection.Add(key, value);
                return true;
            }
            return false;
        }
    }
}
