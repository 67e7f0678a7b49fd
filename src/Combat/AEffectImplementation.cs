/*
 * Base class for combat effect behaviour. The constructor builds an Effect from an EInfo, links
 * the Effect back to this object, and reads spawn chance and duration from the first two config
 * values. Subclasses override the hooks a combat loop calls at each stage. The default end-of-turn
 * hook counts down the remaining turns and marks the effect dead at zero. SpawnEffects hands
 * follow-up effects to an IEffectsCTR, which must first be set through SetGODObj.
 */
using System.Collections.Generic;
using TypeDefs.Character;
using TypeDefs.Character.Specials;
using TypeDefs.Interfaces;

namespace TypeDefs.Combat
{
    public abstract class AEffectImplementation
    {
        public Effect Data { get; protected set; }

        /// <summary>
        /// If it is true, then need to destrou object
        /// </summary>
        protected bool destroyAfter = false;

        [System.NonSerialized]
        protected IEffectsCTR _effectsCTR = null;

        [System.NonSerialized]
        protected List<EValsBase> _spawnEffects = null;

        /// <summary>
        /// info.eValsBase.vals needs at least two entries: index 0 becomes spawnChance and index 1
        /// becomes the turn count in remained. _spawnEffects refers to the same list object as
        /// info.spawnEffects.
        /// </summary>
        public AEffectImplementation(EInfo info)
        {
            Data = new Effect(info);
            Data.SetImplementation(this);

            _spawnEffects = info.spawnEffects;

            InitSpawnChance(info);
            InitDuration(info);
        }

        /// <summary>
        /// Until this is called, SpawnEffects does nothing, because every entry is skipped while
        /// _effectsCTR is null.
        /// </summary>
        public void SetGODObj(IEffectsCTR eCTR)
        {
            _effectsCTR = eCTR;
        }

        public abstract void SetEffectVals();
        

        /// <summary>
        /// Возможный способ применить эффект к АИму,
        /// но вернём результат - удачно ли произошло применение (нпример, есть имунитет или нет)
        /// </summary>
        public virtual bool Apply(CombatCharacter aim, CombatCharacter owner)
        {
            // A null aim counts as ignored, so Apply returns false and adds nothing.
            if(IgnoreEffect(aim))
                return false;

            return aim.AddEffect(Data);
        }

        public virtual void OnUseSM(UseMove useMove) { }
        public virtual void OnTurn(TurnResult result, CombatCharacter attacker = null, CombatCharacter defender = null) { }
        public virtual void OnOffense(TurnResult result, CombatCharacter attacker = null, CombatCharacter defender = null) { }
        public virtual void OnDefense(TurnResult result, CombatCharacter attacker = null, CombatCharacter defender = null) { }
        public virtual void OnFinalResult(TurnResult result, CombatCharacter attacker = null, CombatCharacter defender = null) { }
        /// <summary>
        /// An override that keeps the countdown must call this. Example: remained 2 becomes 1 after
        /// the first call and 0 after the second, which sets alive to false. A starting value of 0
        /// or less dies on the first call.
        /// </summary>
        public virtual void OnTurnEnd(TurnResult result, CombatCharacter attacker = null, CombatCharacter defender = null)
        {
            Data.remained--;

            if (Data.remained <= 0)
            {
                Data.alive = false;
            }
        }
        public virtual void OnCCHPChange(CombatCharacter cc, int delta) { }
        public virtual bool OnCCDead(CombatCharacter cc) { return false; }
        public virtual void OnRemove() { }

        /// <summary>
        /// The base versions return null for both damage and armor. Overrides return a ValueMF
        /// instead.
        /// </summary>
        public virtual CombatCharacter.ValueMF GetDMGMF() { return null; }
        public virtual CombatCharacter.ValueMF GetArmorMF() { return null; }

        public virtual void OnAfterDmgAndArmorCalcualation(CombatCharacter cc) { }

        /// <summary>
        /// For each spawn entry, owner is always playerID. aim becomes aimID for OPPONENT and
        /// ALL_OPPONENTS, and stays playerID for SELF, ALL_TEAMMATES and any other aim type.
        /// Example: playerID 1, aimID 4 and an OPPONENT entry give owner 1 and aim 4.
        /// </summary>
        public virtual void SpawnEffects(int playerID, int aimID)
        {
            if (_spawnEffects != null && _spawnEffects.Count > 0)
            {
                foreach(var ev in _spawnEffects)
                {
                    if(_effectsCTR != null)
                    {
                        var owner = playerID;
                        var aim = playerID;

                        switch(ev.aimType)
                        {
                            case EValsBase.AimType.SELF:
                            case EValsBase.AimType.ALL_TEAMMATES:
                                break;
                            case EValsBase.AimType.OPPONENT:
                            case EValsBase.AimType.ALL_OPPONENTS:
                                aim = aimID;
                                break;
                        }

                        var sInfo = new SpawnEffectInfo()
                        {
                            owner = owner,
                            aim = aim,
                            values = ev
                        };

                        _effectsCTR.EffectSpawnEffect(sInfo);
                    }
                }    
            }
        }

        /// <summary>
        /// Returns true, meaning ignore, for a null aim. Otherwise the aim's state decides.
        /// </summary>
        protected bool IgnoreEffect(CombatCharacter aim)
        {
            if(aim != null)
            {
                return aim.state.IgnoreEffect(Data);
            }

            return true;
        }

        /// <summary>
        /// Both read fixed positions in eValsBase.vals, so fewer than two entries makes the
        /// constructor throw.
        /// </summary>
        protected void InitSpawnChance(EInfo info) { Data.spawnChance = info.eValsBase.vals[0]; }
        protected void InitDuration(EInfo info) { Data.remained = info.eValsBase.vals[1]; }

        /// <summary>
        /// Replaces Data.vals with the given numbers in order, reusing the existing list when there
        /// is one. With no numbers it returns early and the old values stay, so it cannot clear
        /// them.
        /// </summary>
        protected void SetEffectVals(params int[] vals)
        {
            if (vals == null || vals.Length == 0) { return; }

            if (Data.vals != null)
            {
                Data.vals.Clear();
            }

            if(Data.vals == null)
            {
                Data.vals = new List<int>();
            }

            for (int i = 0; i < vals.Length; i++)
            {
                Data.vals.Add(vals[i]);
            }
        }
    }
}
