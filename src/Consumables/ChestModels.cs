/*
 * Models how chests are defined, opened and held in slots, plus the consumables catalogue.
 * ChestInfo describes what a chest can drop, and Unbox rolls that into a ChestContent. For sms and
 * consumables it uses RandomContainer's weighted picks, and for resources it uses ranged random
 * counts. ChestContent merges rewards: it sums repeated consumables, sms and resource types, and
 * keeps gears, characters and skins unique. ChestInfoCollection stores chest definitions per
 * league, together with weight cycles, timers and slot settings. ChestSlot tracks one slot's chest
 * type, stack data, opened count and countdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = System.Random;

using TypeDefs.Character;
using TypeDefs.Craft;
using TypeDefs.General;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.Consumables
{
	using Gear = TypeDefs.Craft.Gear;

	
	/// <summary>
	/// Result of opening a chest; reward starts as an empty Reward and amount as 1, so Unbox can
	/// assign its lists directly without null checks.
	/// </summary>
	[Serializable]
	public class ChestContent : Serializable<ChestContent>
	{
		public ChestInfo.ChestType type { get; set; }
		public Reward reward            { get; set; }
		public int skinChance			{ get; set; }
		public int amount				{ get; set; }

		public ChestContent()
		{
			reward = new Reward();
			amount = 1;
		}

		/// <summary>
		/// Merges by uid using ordinal comparison. A uid already present has its weight raised by
		/// the incoming weight; any other entry is appended by reference. For example, existing
		/// {x,2} plus incoming {x,3},{y,1} gives {x,5},{y,1}. Because entries are shared, a later
		/// merge that raises y's weight also changes the object in the source list.
		/// </summary>
		public void AddConsums(List<StringINTPair> consums)
		{
			if (consums == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.consums == null)
				reward.consums = new List<StringINTPair>();

			foreach (var item in consums)
			{
				bool alreadyExists = false;

				foreach (var conExist in reward.consums)
				{
					if (conExist.uid.Equals(item.uid, StringComparison.Ordinal))
					{
						alreadyExists = true;
						conExist.weight += item.weight;
						break;
					}
				}

				if (!alreadyExists)
				{
					reward.consums.Add(item);
				}
			}
		}

		/// <summary>
		/// Same merge rule as AddConsums, applied to the sms list: matching uids sum their weights,
		/// new uids are appended by reference.
		/// </summary>
		public void AddSms(List<StringINTPair> sms)
		{
			if (sms == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.sms == null)
				reward.sms = new List<StringINTPair>();

			foreach (var item in sms)
			{
				bool alreadyExists = false;

				foreach (var smExist in reward.sms)
				{
					if (smExist.uid.Equals(item.uid, StringComparison.Ordinal))
					{
						alreadyExists = true;
						smExist.weight += item.weight;
						break;
					}
				}

				if (!alreadyExists)
				{
					reward.sms.Add(item);
				}
			}
		}

		/// <summary>
		/// Merges by resource type rather than uid, adding counts; the first entry of a type
		/// absorbs every later one of that type.
		/// </summary>
		public void AddRess(List<Resource> ress)
		{
			if (ress == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.ress == null)
				reward.ress = new List<Resource>();

			foreach (var item in ress)
			{
				bool alreadyExists = false;

				foreach (var resExist in reward.ress)
				{
					if (resExist.type == item.type)
					{
						alreadyExists = true;
						resExist.count += item.count;
						break;
					}
				}

				if (!alreadyExists)
				{
					reward.ress.Add(item);
				}
			}
		}

		/// <summary>
		/// Gears are deduplicated by guid only; a gear whose guid is already present is dropped,
		/// not combined.
		/// </summary>
		public void AddGears(List<Gear> gears)
		{
			if (gears == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.gears == null)
				reward.gears = new List<Gear>();

			foreach (var item in gears)
			{
				bool alreadyExists = false;

				foreach (var gearExist in reward.gears)
				{
					if (gearExist.guid == item.guid)
					{
						alreadyExists = true;
						break;
					}
				}

				if (!alreadyExists)
				{
					reward.gears.Add(item);
				}
			}
		}

		/// <summary>
		/// Character ids are kept unique; an id already in the list is ignored.
		/// </summary>
		public void AddCharacters(List<string> characters)
		{
			if (characters == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.characters == null)
				reward.characters = new List<string>();

			foreach (var item in characters)
			{
				bool alreadyExists = false;

				foreach (var charExist in reward.characters)
				{
					if (charExist.Equals(item))
					{
						alreadyExists = true;
						break;
					}
				}

				if (!alreadyExists)
				{
					reward.characters.Add(item);
				}
			}
		}

		/// <summary>
		/// Unlike the other merges, chest types are appended without deduplication, so adding [B,
		/// B] to [B] yields three entries.
		/// </summary>
		public void AddChests(List<ChestInfo.ChestType> types)
		{
			if (types == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.chests == null)
				reward.chests = new List<ChestInfo.ChestType>();

			reward.chests.AddRange(types);
		}

		/// <summary>
		/// A skin counts as a duplicate only when both parts of the pair match.
		/// </summary>
		public void AddSkins(List<StringPair> skins)
		{
			if (skins == null)
				return;

			if (reward == null)
				reward = new Reward();

			if (reward.skins == null)
				reward.skins = new List<StringPair>();

			foreach (var item in skins)
			{
				bool alreadyExists = false;

				foreach (var skinExist in reward.skins)
				{
					if (skinExist.first.Equals(item.first) && skinExist.second.Equals(item.second))
					{
						alreadyExists = true;
						break;
					}
				}

				if (!alreadyExists)
				{
					reward.skins.Add(item);
				}
			}
		}

		/// <summary>
		/// Folds another content's reward into this one using each list's own merge rule; this
		/// content's type, amount and skinChance are left as they are.
		/// </summary>
		public void Add(ChestContent other)
		{
			if (other == null || other.reward == null)
				return;

			AddRess(other.reward.ress);
			AddSms(other.reward.sms);
			AddConsums(other.reward.consums);
			AddGears(other.reward.gears);
			AddCharacters(other.reward.characters);
			AddChests(other.reward.chests);
			AddSkins(other.reward.skins);
		}
	}

	/// <summary>
	/// The list-taking constructor keeps the given list reference itself, so the collection can be
	/// null if null is passed.
	/// </summary>
	[Serializable]
	public class ChestContentCollection : Serializable<ChestContentCollection>
	{
		public List<ChestContent> collection = new List<ChestContent>();

		public ChestContentCollection()
		{

		}

		public ChestContentCollection(List<ChestContent> items)
		{
			collection = items;
		}
	}

	[Serializable]
	public class ChestInfo : Serializable<ChestInfo>
	{
		/// <summary>
		/// ChestInfoCollection and ChestSlot key and compare by these numeric values, so
		/// renumbering changes which stored definitions and timers match.
		/// </summary>
		public enum ChestType
		{
			NONE = 0,
			A    = 1,
			B    = 2,
			C    = 3,
			D    = 4,
			E    = 5,
			S_1	 = 6,
			S_2  = 7,
			S_3  = 8,
			S_4  = 9,
			K_1  = 10,
			K_2  = 11,
			K_3  = 12,
			X	 = 13,
			Y	 = 14,
			Z	 = 15,
			ANY  = 16
		}

		public ChestType type           { get; set; }

		public RandomContainer consums  { get; set; }
		public List<RandomContainer> sms{ get; set; }
		public List<Resource> ress      { get; set; }

		public List<StringINTPair> gears{ get; set; }
		public List<string> characters  { get; set; }
		public int skinChance			{ get; set; }

		/// <summary>
		/// Each call rolls fresh counts and picks, so two unboxes of the same ChestInfo can differ.
		/// Characters are copied into a new list, while gears are not added here. The sms and
		/// consums lists stay null when nothing is configured, whereas ress is always a list,
		/// possibly empty.
		/// </summary>
		public ChestContent Unbox()
		{
			ChestContent result = new ChestContent();
			result.type = type;

			List<Resource> givenRess = GetRandomRess();
			List<StringINTPair> givenSM = GetSMSReward();
			List<StringINTPair> givenCons = GetConsReward();

			result.reward.ress = givenRess;
			result.reward.sms = givenSM;
			result.reward.consums = givenCons;

			if (characters != null && characters.Count > 0)
			{
				result.reward.characters = new List<string>();

				foreach (var c in characters)
				{
					result.reward.characters.Add(c);
				}
			}

			result.skinChance = skinChance;

			return result;
		}

		/// <summary>
		/// Each configured Resource is read as a range, count being the minimum and maxCount the
		/// maximum; a roll of zero or less leaves that resource out.
		/// </summary>
		private List<Resource> GetRandomRess()
		{
			List<Resource> result = new List<Resource>();

			if (ress != null && ress.Count > 0)
			{
				for (int i = 0; i < ress.Count; i++)
				{
					Resource ressMinMax = ress[i];

					int rndSize = Utils.Utils.GetRandomBetween(ressMinMax.count, ressMinMax.maxCount);
					if (rndSize > 0)
					{
						Resource newR = new Resource(ressMinMax.type, rndSize, -1);
						result.Add(newR);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Concatenates every container's picks without merging, so the same uid can appear more
		/// than once; returns null when no containers are configured.
		/// </summary>
		private List<StringINTPair> GetSMSReward()
		{
			List<StringINTPair> result = null;

			if (sms != null && sms.Count > 0)
			{
				result = new List<StringINTPair>();

				for (int i = 0; i < sms.Count; i++)
				{
					RandomContainer rC = sms[i];
					if (rC != null)
					{
						List<StringINTPair> kitties = rC.GetContent();
						if (kitties != null && kitties.Count > 0)
						{
							result.AddRange(kitties);
						}
					}
				}
			}

			return result;
		}

		private List<StringINTPair> GetConsReward()
		{
			List<StringINTPair> result = null;

			if (consums != null)
			{
				result = consums.GetContent();
			}

			return result;
		}
	}

	/// <summary>
	/// Picks between min and max distinct uids from chooseFrom by weight, then spreads a random
	/// total between totalMin and totalMax over the picked uids.
	/// </summary>
	[Serializable]
	public class RandomContainer
	{
		private static Random _rnd = new Random();

		public int min                              { get; set; }
		public int max                              { get; set; }
		public int totalMin                         { get; set; }
		public int totalMax                         { get; set; }
		public List<StringINTPair> chooseFrom		{ get; set; }

		/// <summary>
		/// Example: 3 picks and a rolled total of 10 give itemCount 10 / 3 = 3, so each pick gets 3
		/// and the remainder of 1 goes to the first, giving 4, 3, 3. A total below the number of
		/// picks is raised to that number, so every pick gets at least one.
		/// </summary>
		public List<StringINTPair> GetContent()
		{
			List<StringINTPair> result = new List<StringINTPair>();

			List<string> rndItems = GetRndChoice();

			if (rndItems != null && rndItems.Count > 0)
			{
				int totalCount = Utils.Utils.GetRandomBetween(totalMin, totalMax);
				if (totalCount < rndItems.Count)
				{
					totalCount = rndItems.Count;
				}

				int itemCount = totalCount / rndItems.Count;
				{
					if (itemCount <= 0)
						itemCount = 1;
				}

				for (int i = 0; i < rndItems.Count; i++)
				{
					result.Add(new StringINTPair(rndItems[i], itemCount));
				}

				int actualCount = itemCount * rndItems.Count;
				int remainderCount = totalCount - actualCount;
				if (remainderCount > 0 && result.Count > 0 && result[0] != null)
				{
					result[0].weight += remainderCount;
				}
			}

			return result;
		}

		/// <summary>
		/// Draws without replacement from a copy of chooseFrom, rebuilding the chance table after
		/// each draw, so the configured list is never changed. The count is capped at the list
		/// size. Entries with zero or negative weight never enter the table, so fewer uids than
		/// choiceCount can come back.
		/// </summary>
		private List<string> GetRndChoice()
		{
			List<string> result = new List<string>();

			if (chooseFrom != null)
			{
				if (chooseFrom.Count != 0)
				{
					int choiceCount = Utils.Utils.GetRandomBetween(min, max);

					if (choiceCount > chooseFrom.Count)
					{
						choiceCount = chooseFrom.Count;
					}

					var randomFrom = new List<StringINTPair>(chooseFrom);

					Dictionary<string, float> weightTable = ChanceTable(randomFrom);
					while (choiceCount > 0 && weightTable != null && weightTable.Count > 0)
					{
						string rnd = GetRandomFromTable(weightTable);
						if (!String.IsNullOrEmpty(rnd))
						{
							result.Add(rnd);
						}
						choiceCount--;

						// Only the first entry with the drawn uid is removed, so a second entry
						// with the same uid stays and can be drawn again.
						for (int i = 0; i < randomFrom.Count; i++)
						{
							if (randomFrom[i].uid.Equals(rnd))
							{
								randomFrom.RemoveAt(i);
								break;
							}
						}

						weightTable = ChanceTable(randomFrom);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the cumulative chances against a uniform roll in [0,1): with chances 0.5 and 0.5,
		/// a roll of 0.7 passes the first total of 0.5 and returns the second key. If float
		/// rounding leaves the final sum below the roll, the first key is returned.
		/// </summary>
		private string GetRandomFromTable(Dictionary<string, float> weightTable)
		{
			if (weightTable == null || weightTable.Count == 0)
			{
				return null;
			}

			float rnd = (float)_rnd.NextDouble();
			float currentChance = 0.0f;
			foreach (var record in weightTable)
			{
				currentChance += record.Value;
				if (rnd <= currentChance)
				{
					return record.Key;
				}
			}

			return weightTable.First().Key;
		}

		/// <summary>
		/// Normalises weights to fractions of their sum, so weights 1 and 3 give 0.25 and 0.75.
		/// Only uids with positive weight are included. For a repeated uid, only the first
		/// occurrence adds to the sum, while the last occurrence sets the stored chance.
		/// </summary>
		private Dictionary<string, float> ChanceTable(List<StringINTPair> source)
		{
			Dictionary<string, float> result = null;
			if (source != null || source.Count > 0)
			{
				result = new Dictionary<string, float>();

				int weightSum = 0;
				for (int i = 0; i < source.Count; i++)
				{
					StringINTPair item = source[i];
					if (!result.ContainsKey(item.uid) && item.weight > 0)
					{
						result.Add(item.uid, 0.0f);
						weightSum += item.weight;
					}
				}

				for (int i = 0; i < source.Count; i++)
				{
					StringINTPair item = source[i];
					float chance = ((float)item.weight) / ((float)weightSum);
					if (result.ContainsKey(item.uid))
					{
						result[item.uid] = chance;
					}
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Chest definitions live in a two-level map from league id to chest type value to ChestInfo,
	/// filled by AddChestInfoLeague. Only the parameterised constructor creates that map, so after
	/// the parameterless one every lookup returns null and adding returns false.
	/// </summary>
	[Serializable]
	public class ChestInfoCollection : Serializable<ChestInfoCollection>
	{
		private Dictionary<int, Dictionary<int, ChestInfo>>	_info;

		private Dictionary<int, ChestTypeIntPair> _timersInfo;
		private List<ChestTypeIntPair> _baseWeights;
		private List<ChestTypeIntPair> _vipWeights;
		private List<ChestTypeIntPair> _chestSlotsStacks;
		private List<ChestTypeIntPair> _cummulativeChests;
		public int FreeSpeedUpAmount { get; private set; }
		public ChestInfo.ChestType FreeChestType { get; private set; }
		public List<ChestTypeIntPair> ChestSlotsStacks { get { return _chestSlotsStacks; } }
		public List<ChestTypeIntPair> CummulativeChests { get { return _cummulativeChests; } }
		public float OverweightPenalty { get; private set; }

		public ChestInfoCollection()
		{

		}

		public ChestInfoCollection(List<ChestTypeIntPair> baseWeights, 
								   List<ChestTypeIntPair> vipWeights, 
					 			   List<ChestTypeIntPair> chestSlotsStacks, 
								   List<ChestTypeIntPair> cummulativeChests,
                                   List<ChestTypeIntPair> timersInfo, 
								   ChestInfo.ChestType freeChestType, 
								   int freeSpeedUpAmount,
								   float overweightPenalty)
		{
			_info = new Dictionary<int, Dictionary<int, ChestInfo>>();

			_baseWeights = baseWeights;
			_vipWeights = vipWeights;
			_chestSlotsStacks = chestSlotsStacks;
			_cummulativeChests = cummulativeChests;

			// Timers are keyed by the chest type's numeric value; when several entries share a
			// type, only the first is kept.
			_timersInfo = new Dictionary<int, ChestTypeIntPair>();
			foreach (var i in timersInfo)
			{
				int k = (int)i.chestType;
				if (!_timersInfo.ContainsKey(k))
				{
					_timersInfo.Add(k, i);
				}
			}

			FreeChestType = freeChestType;
			FreeSpeedUpAmount = freeSpeedUpAmount;
			OverweightPenalty = overweightPenalty;
			
		}

		public ChestTypeIntPair GetTimerForType(ChestInfo.ChestType type)
		{
			if (_timersInfo == null)
				return null;

			int t = (int)type;
			if (_timersInfo.ContainsKey(t))
			{
				return _timersInfo[t];
			}

			return null;
		}

		public Dictionary<int, ChestInfo> GetInfoLeague(int leagueID)
		{
			if (_info == null)
				return null;
			
			if (_info.ContainsKey(leagueID))
			{
				return _info[leagueID];
			}

			return null;
		}

		/// <summary>
		/// Falls back to lower leagues: asking for league 3 checks 3, 2, 1 and 0 in turn and
		/// returns the first that defines the type, or null if none does.
		/// </summary>
		public ChestInfo GetInfoLeagueType(int leagueNum, ChestInfo.ChestType type)
		{
			if (_info == null)
				return null;

			int t = (int)type;

			while (leagueNum >= 0)
			{
				if (_info.ContainsKey(leagueNum))
				{
					if (_info[leagueNum].ContainsKey(t))
					{
						return _info[leagueNum][t];
					}
				}

				leagueNum--;
			}

			return null;
		}

		/// <summary>
		/// Returns the same per-league map as GetInfoLeague, or null when the league is unknown.
		/// </summary>
		public Dictionary<int, ChestInfo> GetChestsLeague(int leagueID)
		{
			if (_info == null)
				return null;
			
			if (_info.ContainsKey(leagueID))
			{
				return _info[leagueID];
			}

			return null;
		}

		/// <summary>
		/// A league id can be registered once; a repeat returns false and keeps the first set.
		/// Within one league, the first chest of each type wins.
		/// </summary>
		public bool AddChestInfoLeague(ChestInfoLeague cil)
		{
			if (_info == null)
				return false;

			if (_info.ContainsKey(cil.leagueID))
			{
				return false;
			}

			Dictionary<int, ChestInfo> dic = new Dictionary<int, ChestInfo>();
			foreach (ChestInfo c in cil.chests)
			{
				int type = (int)c.type;
				if (!dic.ContainsKey(type))
				{
					dic.Add(type, c);
				}
			}

			_info.Add(cil.leagueID, dic);

			return true;
		}

		/// <summary>
		/// Returns fresh copies of each non-null pair, so callers can change weights without
		/// touching the stored cycle; returns null when the chosen cycle is missing or empty.
		/// </summary>
		public List<ChestTypeIntPair> CloneBaseWeights(bool isVip)
		{
			List<ChestTypeIntPair> source = isVip ? _vipWeights : _baseWeights;

			if (source == null || source.Count == 0)
			{
				return null;
			}

			var result = new List<ChestTypeIntPair>(source.Count);
			for (int i = 0; i < source.Count; i++)
			{
				if (source[i] != null)
				{
					result.Add(new ChestTypeIntPair(source[i]));
				}
			}

			return result;
		}
	}

	/// Data Class for Serialisation, not for using

	[Serializable]
	public class ChestInfoData
	{
		public ChestInfo.ChestType freeChestType 				       { get; set; }
		public int freeSpeedUpAmount 				                   { get; set; }
		public float overweightPenalty									{ get; set; }
		public List<ChestTypeIntPair> baseCycle                        { get; set; }
		public List<ChestTypeIntPair> vipCycle 						   { get; set; }
		public List<ChestTypeIntPair> chestSlotsAndStack 			   { get; set; }
		public List<ChestTypeIntPair> cummulativeChests 			   { get; set; }
		public List<ChestTypeIntPair> timers						   { get; set; }
		public List<int> characterCycle                                { get; set; }

		public List<Reward> chestContentScenario					   { get; set; }

		public List<ChestInfoLeague> chestsByLeague                   { get; set; }
	}

	/// <summary>
	/// The meaning of data depends on the list holding the pair; in a ChestSlot's stacks it is the
	/// count compared with openedChests.
	/// </summary>
	[Serializable]
	public class ChestTypeIntPair
	{
		public ChestInfo.ChestType chestType { get; set; }
		public int data					     { get; set; }

		public ChestTypeIntPair()
		{

		}

		public ChestTypeIntPair(ChestInfo.ChestType type, int intData)
		{
			chestType = type;
			data = intData;
		}

		public ChestTypeIntPair(ChestTypeIntPair other)
		{
			chestType = other.chestType;
			data = other.data;
		}
	}



	public class ChestInfoLeague
	{
		public int leagueID { get; set; }
		public List<ChestInfo> chests { get; set; }
	}

	[Serializable]
	public class ChestSlot : Serializable<ChestSlot>
	{
		public int num;
		public ChestTypeIntPair stacks;
		public int openedChests;
		public int remainedTime;
		public DateTime startTime;
		public DateTime endTime;

		/// <summary>
		/// Type A reports true once openedChests is positive. Every other type reports true while
		/// openedChests is below stacks.data, so data 3 with 1 opened gives true.
		/// </summary>
		public bool HasUnoppenedChest
		{
			get
			{
				if (stacks.chestType == ChestInfo.ChestType.A)
				{
					return openedChests > 0;
				}

				return (stacks.data - openedChests) > 0; 
			}
		}

		/// <summary>
		/// Type A needs a positive stacks.data. Types S_1 to S_4 need openedChests to reach
		/// stacks.data, so 2 opened of 3 is not enough. Every other type needs at least one opened
		/// chest.
		/// </summary>
		public bool CanGetContent
		{
			get
			{
				if (stacks.chestType == ChestInfo.ChestType.A)
				{
					return stacks.data > 0;
				}
				else
				{
					if (IsCummulativeChest(this))
					{
						return (openedChests) >= stacks.data;
					}
					else
					{
						return (openedChests) > 0;
					}
				}
			}
		}

		/// <summary>
		/// A slot counts as free when its chest type is A; a null slot is never free.
		/// </summary>
		public static bool IsFreeChest(ChestSlot slot)
		{
			if (slot != null)
			{
				return slot.stacks.chestType == ChestInfo.ChestType.A;
			}

			return false;
		}

		/// <summary>
		/// Returns true only for types S_1 to S_4; a null slot returns false.
		/// </summary>
		public static bool IsCummulativeChest(ChestSlot slot)
		{
			if (slot != null)
			{
				var chestType = slot.stacks.chestType;

				return IsCummulativeChest(chestType);
			}

			return false;
		}

		public static bool IsCummulativeChest(ChestInfo.ChestType type)
		{
			return type == ChestInfo.ChestType.S_1 ||
				   type == ChestInfo.ChestType.S_2 ||
				   type == ChestInfo.ChestType.S_3 ||
				   type == ChestInfo.ChestType.S_4;
		}

		/// <summary>
		/// A new slot has zero stack data, no opened chests and default times, so
		/// UpdateRemainedTime reports -1 until the times are set.
		/// </summary>
		public ChestSlot(int slotuUm, ChestInfo.ChestType type = ChestInfo.ChestType.NONE)
		{
			this.num = slotuUm;

			stacks = new ChestTypeIntPair();
			stacks.chestType = type;
		}

		/// <summary>
		/// Sets -1 when either time is unset, otherwise the whole seconds left until endTime. The
		/// value is measured against DateTime.UtcNow, truncated by the cast, and goes negative once
		/// endTime has passed.
		/// </summary>
		public void UpdateRemainedTime()
		{
			if (startTime == default (DateTime) || endTime == default (DateTime))
			{
				remainedTime = -1;
				return;
			}

			remainedTime = (int)(endTime - DateTime.UtcNow).TotalSeconds;
		}

		/// <summary>
		/// Moves both ends of the timer earlier by sec seconds, so the duration is kept, then
		/// recomputes the countdown; a 60-second speed-up on 300 seconds left leaves 240.
		/// </summary>
		public void SpeedUp(int sec)
		{
			startTime = startTime.AddSeconds(-sec);
			endTime = endTime.AddSeconds(-sec);
			UpdateRemainedTime();
		}

		public override string ToString ()
		{
			return string.Format ("ChestSlot {0} {1}  {2} -> {3} {4} free: {5}  opened: {6}", num, stacks.chestType, startTime, endTime, remainedTime, stacks.data, openedChests);
		}
	}
}	

// CONSUMABLES //
namespace TypeDefs.Consumables
{
	[Serializable]
	public class Consumable : Serializable<Consumable>
	{
		public long id;
		public ConsumableData data;
		public int amount;
		
		public Consumable() {}
		public Consumable(ConsumableData cData, int count = 1)
		{
			data   = cData;
			amount = count;
		}
		
		public override string ToString ()
		{
			return string.Format ("Consumable: {0} {1}", data.uid, amount);
		}
	}

	[Serializable]
	public class ConsumableData : Serializable<ConsumableData>
	{
		public string uid { get; set; }
		public List<EVals> effects { get; set; }
	}

	[Serializable]
	public class ConsumablesCollection : Serializable<ConsumablesCollection>
	{
		public Dictionary<string, ConsumableInfo> collection;

		public ConsumablesCollection()
		{
			collection = new Dictionary<string, ConsumableInfo>();
		}

		/// <summary>
		/// Returns null for a missing collection, an empty id or an unknown id instead of throwing.
		/// </summary>
		public ConsumableInfo Get(string id)
		{
			if (collection != null && !string.IsNullOrEmpty(id))
			{
				if (collection.ContainsKey(id))
				{
					return collection[id];
				}
			}

			return null;
		}

		/// <summary>
		/// The first value stored for a key is kept; a repeated key returns false and leaves the
		/// stored value unchanged.
		/// </summary>
		public bool Add(string key, ConsumableInfo value)
		{
			if (!collection.ContainsKey(key))
			{
				collection.Add(key, value);
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool Contains(string uid)
		{
			return collection.ContainsKey(uid);
		}

		/// <summary>
		/// Collects the uids of entries whose league equals leagueID exactly, skipping null entries
		/// and entries without data; returns an empty list when nothing matches.
		/// </summary>
		public List<string> GetConsForLeague(int leagueID)
		{
			var results = new List<string>();

			if (collection == null)
				return results;

			foreach (var consum in collection.Values)
			{
				if (consum != null && consum.data != null && consum.league == leagueID)
				{
					results.Add(consum.data.uid);
				}
			}

			return results;
		}
	}

	[Serializable]
	public class ConsumableInfo : Serializable<ConsumableInfo>
	{
		public ConsumableData data { get; set; }
		public List<Resource> cost { get; set; }
		public int league { get; set; }
	}
}
