/*
 * Builds the values combat reads from a CharacterBase and per-fight buffs. CombatCharacterBase
 * exposes the character's uid, name and level, and its stat values rounded to whole numbers. MaxHP
 * adds an extra HP bonus that is fixed at construction. CombatCharacterBuffs holds boost
 * modifiers, a deck of SMBase moves looked up by uid, and gear effect names. ArenaConditionsInfo
 * is a plain data holder that pairs an aim with a list of effects.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Craft;
using TypeDefs.Character;
using Math = System.Math;

using TypeDefs.Utils;

namespace TypeDefs.Combat 
{
	[Serializable]
	public class ArenaConditionsInfo : Serializable<ArenaConditionsInfo>
	{
		public string type { get; set; }
		public string UID  { get; set; }

		public EValsBase.AimType aim    { get; set; }
		public List<EVals> effects      { get; set; }
	}

	[System.Serializable]
	public class CombatCharacterBase : Serializable<CombatCharacterBase>
	{
		private CharacterBase _baseInfo;
		private int _hpMF;

		public string UID
		{
			get { return _baseInfo.uid; }
		}

		public string Name
		{
			get { return _baseInfo.name; }
		}

        public int Level
		{
			get { return _baseInfo.level; }
		}

		/// <summary>
		/// Rounds the base modifier amount to the nearest integer; Math.Round uses banker's
		/// rounding by default, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		public int GetBaseMFValue(Modifier.ModifierType type)
		{
			return (int)Math.Round(_baseInfo.mfs.GetMF(type).amount);
		}

		public int MaxHP
		{
			get
			{
				// The bonus is added to the raw HP amount before rounding, so an HP amount of 99.6
				// plus a bonus of 10 gives 109.6 and then 110.
				return (int)Math.Round(_baseInfo.mfs.GetMF(Modifier.ModifierType.HP).amount + _hpMF);
			}
		}

		public CombatCharacterBase(CharacterBase characterBase, int hpMF)
		{
			_baseInfo = characterBase;
			_hpMF = hpMF;
		}
	}

	[Serializable]
	public class CombatCharacterBuffs : Serializable<CombatCharacterBuffs>
	{
        [NonSerialized]
        private static Random rnd = new Random();

		public Modifiers mfBoost;
        public List<SMBase> specialsDeck;
        public List<string> gearsEffects;

		public CombatCharacterBuffs(Modifiers mfBoost, 
			                        List<SMBase> specDeck,
                                    List<string> gearsEffects)
		{
			this.mfBoost     = mfBoost;
            specialsDeck     = specDeck;
            this.gearsEffects = gearsEffects;
		}

		public int GetBoostMF(Modifier.ModifierType type)
		{
			return (int)Math.Round(mfBoost.GetMF(type).amount);
		}

        /// <summary>
        /// Linear, case-sensitive ordinal search that returns the first matching move, or null when
        /// uid is empty or no move matches.
        /// </summary>
        public SMBase GetDeckMoveByUID(string uid)
        {
            if (string.IsNullOrEmpty(uid))
                return null;

            for (int i = 0; i < specialsDeck.Count; i++)
            {
                if (specialsDeck[i].uid.Equals(uid, StringComparison.Ordinal))
                {
                    return specialsDeck[i];
                }
            }

            return null;
        }
	}
}
