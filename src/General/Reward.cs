/*
 * Collects what a reward grants in parallel lists: resources, moves, consumables, gear, character
 * ids, chest types and skin pairs. The parameterless constructor makes every list empty, while the
 * copy constructor fills only the lists that are non-null in the source. Multiply scales resource
 * counts, and AddRes and AddRess merge resources by type. The Get…String methods flatten each list
 * into a delimited string, and ToString stacks those strings under section headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TypeDefs.Character;
using TypeDefs.Consumables;
using TypeDefs.Craft;
using TypeDefs.Resources;
using TypeDefs.Utils;

namespace TypeDefs.General
{

    [System.Serializable]
    public class Reward : Serializable<Reward>
    {
        public List<Resource> ress { get; set; }
        public List<StringINTPair> sms { get; set; }
        public List<StringINTPair> consums { get; set; }
        public List<Craft.Gear> gears { get; set; }
        public List<string> characters { get; set; }
        public List<ChestInfo.ChestType> chests { get; set; }
        public List<StringPair> skins { get; set; }

        public Reward()
        {
            ress = new List<Resource>();
            sms = new List<StringINTPair>();
            consums = new List<StringINTPair>();
            gears = new List<Craft.Gear>();
            characters = new List<string>();
            chests = new List<ChestInfo.ChestType>();
            skins = new List<StringPair>();
        }

        /// <summary>
        /// A null source leaves every list null, and any list that is null in the source stays null
        /// here rather than becoming empty.
        /// </summary>
        public Reward(Reward other)
        {
            if (this == other)
            {
                return;
            }
            if (other != null)
            {
                if (other.ress != null)
                {
                    ress = new List<Resource>();
                    foreach (Resource r in other.ress)
                    {
                        // Resources and both StringINTPair lists are rebuilt through their copy
                        // constructors into new lists.
                        ress.Add(new Resource(r));
                    }
                }
                if (other.sms != null)
                {
                    sms = new List<StringINTPair>();
                    foreach (StringINTPair s in other.sms)
                    {
                        sms.Add(new StringINTPair(s));
                    }
                }
                if (other.consums != null)
                {
                    consums = new List<StringINTPair>();
                    foreach (StringINTPair c in other.consums)
                    {
                        consums.Add(new StringINTPair(c));
                    }
                }
                if (other.gears != null)
                {
                    gears = new List<Craft.Gear>();
                    foreach (Craft.Gear g in other.gears)
                    {
                        // Each gear is rebuilt with new Guid from the Gear copy constructor,
                        // without its equipedOnChar.
                        gears.Add(new Craft.Gear(g));
                    }
                }
                if (other.characters != null)
                {
                    characters = new List<string>();
                    foreach (string c in other.characters)
                    {
                        characters.Add(c);
                    }
                }
                if (other.chests != null)
                {
                    chests = new List<ChestInfo.ChestType>();
                    foreach (ChestInfo.ChestType c in other.chests)
                    {
                        chests.Add(c);
                    }
                }
                if (other.skins != null)
                {
                    skins = new List<StringPair>();
                    foreach (StringPair ssp in other.skins)
                    {
                        // The skin pairs are added as the same objects, so the copy shares them
                        // with the source.
                        skins.Add(ssp);
                    }
                }
            }
        }

        /// <summary>
        /// Scales each resource count by coef, rounding halves away from zero: 5 × 1.5 = 7.5
        /// becomes 8, and 3 × 0.5 = 1.5 becomes 2. Clan points, clan XP and challenge points keep
        /// their counts. The other lists are left unchanged.
        /// </summary>
        public void Multiply(float coef)
        {
            if (ress != null)
            {
                foreach (Resource r in ress)
                {
                    if ((r.type == ResType.CLAN_POINTS) || (r.type == ResType.CLAN_XP) || r.type == ResType.CHALLENGE_PTS)
                    {
                        continue;
                    }
                    r.count = (int)Math.Round(r.count * coef, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Replaces chests with a copy of the argument, so later edits to the caller's list do not
        /// show here; a null argument throws.
        /// </summary>
        public void UpdateChests(List<ChestInfo.ChestType> newChestTypes)
        {
            chests = new List<ChestInfo.ChestType>(newChestTypes);
        }

        /// <summary>
        /// Merges each resource through AddRes, so repeated types add their counts together.
        /// </summary>
        public void AddRess(List<Resource> ress)
        {
            foreach (Resource r in ress)
            {
                AddRes(r);
            }
        }

        /// <summary>
        /// Adds the count to the first existing entry of the same type; for example, 100 of type A
        /// plus 20 of type A leaves one entry of 120. An unmatched type is appended as a copy, so
        /// the caller's Resource object never enters the list. ress must not be null.
        /// </summary>
        public void AddRes(Resource res)
        {
            foreach (Resource r in ress)
            {
                if (r.type == res.type)
                {
                    r.count += res.count;
                    return;
                }
            }

            // not found so we need to add it
            ress.Add(new Resource(res));
        }

        /// <summary>
        /// Produces "type,count" items separated by '|', with no trailing separator; for example,
        /// two resources give "A,5|B,2". Returns null for a null or empty list.
        /// </summary>
        public string GetRessString()
        {
            if (ress != null && ress.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < ress.Count; i++)
                {
                    Resource r = ress[i];
                    sb.Append(r.type);
                    sb.Append(",");
                    sb.Append(r.count);
                    if (i != ress.Count - 1)
                    {
                        sb.Append("|");
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Same "uid,weight|uid,weight" layout as GetRessString, built from sms.
        /// </summary>
        public string GetSMSString()
        {
            if (sms != null && sms.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < sms.Count; i++)
                {
                    StringINTPair sm = sms[i];
                    sb.Append(sm.uid);
                    sb.Append(",");
                    sb.Append(sm.weight);
                    if (i != sms.Count - 1)
                    {
                        sb.Append("|");
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Same layout built from consums.
        /// </summary>
        public string GetConsumsString()
        {
            if (consums != null && consums.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < consums.Count; i++)
                {
                    StringINTPair cons = consums[i];
                    sb.Append(cons.uid);
                    sb.Append(",");
                    sb.Append(cons.weight);
                    if (i != consums.Count - 1)
                    {
                        sb.Append("|");
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Joins gear names with ',' and skips null entries.
        /// </summary>
        public string GetGearString()
        {
            if (gears != null && gears.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < gears.Count; i++)
                {
                    Craft.Gear gear = gears[i];
                    if (gear != null)
                    {
                        sb.Append(gear.name);
                        if (i != gears.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Joins character ids with ',' and returns null when there are none.
        /// </summary>
        public string GetCharactersString()
        {
            if (characters != null && characters.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < characters.Count; i++)
                {
                    sb.Append(characters[i]);
                    if (i != characters.Count - 1)
                    {
                        sb.Append(",");
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Writes chest ids joined by ','; null when there are none.
        /// </summary>
        public string GetChestsString()
        {
            if (chests != null && chests.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < chests.Count; i++)
                {
                    sb.Append(chests[i]);
                    if (i != chests.Count - 1)
                    {
                        sb.Append(",");
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Writes each skin as "first,second", separated by '|', and skips null entries.
        /// </summary>
        public string GetSkinsString()
        {
            if (skins != null && skins.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < skins.Count; i++)
                {
                    StringPair skin = skins[i];
                    if (skin != null)
                    {
                        sb.Append(skin.first);
                        sb.Append(",");
                        sb.Append(skin.second);
                        if (i != skins.Count - 1)
                        {
                            sb.Append("|");
                        }
                    }
                }
                return sb.ToString();
            }
            return null;
        }
        /// <summary>
        /// Writes a banner line, then a section for each non-empty list, always in the same order:
        /// resources, moves, consumables, gears, characters, chests, skins. Each section has a
        /// header line and the flat string followed by "\n". AppendLine uses Environment.NewLine,
        /// so line endings can be mixed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-------------------------[Reward]-------------------------");

            if (ress != null && ress.Count > 0)
            {
                sb.AppendLine("======================RESOURCES=====================");
                sb.Append(GetRessString());
                sb.Append("\n");
            }

            if (sms != null && sms.Count > 0)
            {
                sb.AppendLine("====================== MOVES =====================");
                sb.Append(GetSMSString());
                sb.Append("\n");
            }

            if (consums != null && consums.Count > 0)
            {

                sb.AppendLine("====================== CONSUMABLES =====================");
                sb.Append(GetConsumsString());
                sb.Append("\n");
            }
            if (gears != null && gears.Count > 0)
            {
                sb.AppendLine("====================== GEARS =====================");
                sb.Append(GetGearString());
                sb.Append("\n");
            }

            if (characters != null && characters.Count > 0)
            {
                sb.AppendLine("====================== CHARACTERS =====================");
                sb.Append(GetCharactersString());
                sb.Append("\n");
            }
            if (chests != null && chests.Count > 0)
            {
                sb.AppendLine("====================== CHESTS =====================");
                sb.Append(GetChestsString());
                sb.Append("\n");
            }
            if (skins != null && skins.Count > 0)
            {
                sb.AppendLine("====================== SKINS =====================");
                sb.Append(GetSkinsString());
                sb.Append("\n");
            }

            return sb.ToString();
        }
    }
}
