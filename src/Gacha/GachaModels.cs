/*
 * Holds gacha data: seasons with a colour type and a start and end time, spin results carrying a
 * reward, and a per-user tally of spins. GachaUserState maps roulette index 0 to the super counter
 * and 1 to 3 to the numbered counters.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Character;
using TypeDefs.Craft;
using TypeDefs.General;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Gacha
{
	[Serializable]
	public class GachaSeason : Serializable<GachaSeason>
	{
		public enum Type
		{
			RED,
			GREEN,
			BLUE
		};
		
		public Type type                { get; set; }
		public DateTime start           { get; set; }
		public DateTime end             { get; set; }
	}
	
	public class GachaUserState
	{
		public DateTime lastUpdate;
		public int spinCount_1;
		public int spinCount_2;
		public int spinCount_3;
		public int spinCount_super;

		/// <summary>
		/// Unknown indices read as zero.
		/// </summary>
		public int GetSpinCount(int index)
		{
			switch (index)
			{
				case 0:
					return spinCount_super;
				case 1:
					return spinCount_1;
				case 2:
					return spinCount_2;
				case 3:
					return spinCount_3;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Indices outside 0 to 3 are ignored and leave lastUpdate untouched; a valid spin stamps
		/// lastUpdate with the current UTC time.
		/// </summary>
		public void AddSpin(int index)
		{
			switch (index)
			{
				case 0:
					spinCount_super++;
					break;
				case 1:
					spinCount_1++;
					break;
				case 2:
					spinCount_2++;
					break;
				case 3:
					spinCount_3++;
					break;
				default:
					return;
			}

			lastUpdate = DateTime.UtcNow;
		}
	}
	
	[Serializable]
	public class SpinResult : Serializable<SpinResult>
	{
		public int roulleteIndex        { get; set; }
		public int entryIndex           { get; set; }
		public Reward reward			{ get; set; }
	}

	[Serializable]
	public class SpinResultCollection : Serializable<SpinResultCollection>
	{
		public List<SpinResult> collection;

		public SpinResultCollection()
		{
			collection = new List<SpinResult>();
		}

		/// <summary>
		/// Keeps the passed list itself, which may be null.
		/// </summary>
		public SpinResultCollection(List<SpinResult> items)
		{
			collection = items;
		}
	}
}
