/*
 * Holds a character's SM hands and gear list. It can deep-copy that state and sum the boost
 * modifiers of all gear into one Modifiers set, merged by modifier type.
 */
using System;
using System.Collections.Generic;
using TypeDefs;
using System.Xml.Serialization;
using TypeDefs.Utils;
using TypeDefs.Craft;

namespace TypeDefs.Character
{
	using Gear = TypeDefs.Craft.Gear;
	[Serializable]
	public class CharacterInventory : Serializable<CharacterInventory>
	{
		public List<List<string>> smHands;

		public List<Gear> gears;

		/// <summary>
		/// A new inventory starts with exactly three empty hands and no gear.
		/// </summary>
		public CharacterInventory()
		{
			smHands = new List<List<string>>(3);
			for (int i = 0; i < 3; i++)
			{
				smHands.Add(new List<string>());
			}

			gears = new List<Gear>();
		}

		/// <summary>
		/// A null list on the source leaves the matching field null on the copy. Each gear is
		/// rebuilt with new Gear, and each hand gets its own new list.
		/// </summary>
		public CharacterInventory(CharacterInventory other)
		{
			if (other.smHands != null)
			{
				smHands = new List<List<string>>(other.smHands.Count);
				for (int i = 0; i < other.smHands.Count; i++)
				{
					smHands.Add(new List<string>());
					for (int j = 0; j < other.smHands[i].Count; j++)
					{
						smHands[i].Add(other.smHands[i][j]);
					}
				}
			}
			if (other.gears != null)
			{
				gears = new List<Gear>(other.gears.Count);
				for (int i = 0; i < other.gears.Count; ++i)
				{
					gears.Add(new Gear(other.gears[i]));
				}
			}
		}

		/// <summary>
		/// Totals the boosts of every gear, keyed by the int value of the modifier type. For
		/// example, two gears each boosting the same type by 5 and 3 give one entry with amount 8.
		/// </summary>
		public Modifiers GetBoostMFS()
		{
			Modifiers mfs = new Modifiers();
			for (int gearIdx = 0; gearIdx < gears.Count; ++gearIdx)
			{
				for (int boostIdx = 0; boostIdx < gears[gearIdx].boost.Count; ++boostIdx)
				{
					Modifier boostMod = gears[gearIdx].boost[boostIdx];
					int boostIntType = (int)boostMod.type;
					if (mfs.data.ContainsKey(boostIntType))
					{
						mfs.data[boostIntType].amount += boostMod.amount;
					}
					else
					{
						// The first modifier of a type is added as a new Modifier copy, so the
						// later += raises the copy and not the gear's own boost.
						mfs.data.Add(boostIntType, new Modifier(boostMod));
					}
				}
			}
			return mfs;
		}
	}
}
