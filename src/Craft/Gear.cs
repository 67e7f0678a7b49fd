/*
 * Represents one owned piece of gear: its modifier list, rarity, effect names and icon, plus
 * runtime-only fields for the character it belongs to. Instances are built empty, from another
 * Gear, from explicit values, or from a GearInfo template. The copy and template constructors each
 * give the new gear a fresh Guid and build new lists, so later list edits on the copy do not reach
 * the source. GetMF finds a modifier by type, and ToString joins the modifiers for logging.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TypeDefs.Character;
using TypeDefs.Gear;
using TypeDefs.Utils;

namespace TypeDefs.Craft
{
    [System.Serializable]
    public class Gear : Serializable<Gear>
    {
        public enum Rarity
        {
	        COMMON,
			RARE,
			EPIC,
			LEGENDARY
        }

		/// <summary>
		/// Marked both NonSerialized and XmlIgnore, so neither binary nor XML serialization writes
		/// it, and no constructor here sets it.
		/// </summary>
		[NonSerialized] [XmlIgnore] public long charID;

        /// <summary>
        /// Not written to XML, so a gear read back from XML has Guid.Empty unless a caller assigns
        /// one.
        /// </summary>
        [XmlIgnore] public Guid guid { get; set; }
        public string name { get; set; }
        public List<Modifier> boost { get; set; }
        public Rarity rarity { get; set; }
        public List<string> effects { get; set; }
        public string effectIcon { get; set; }
        /// <summary>
        /// Left out of XML and not carried by the copy constructor, so it stays null on copies.
        /// </summary>
        [XmlIgnore] public string equipedOnChar { get; set; }

        public Gear()
        {
        }

        /// <summary>
        /// The copy takes a new Guid rather than the source's, so it counts as a distinct item.
        /// Each Modifier goes through its copy constructor into a new list. A null boost or effects
        /// list on the source throws, because foreach and the List copy constructor reject null.
        /// </summary>
        public Gear(Gear gear)
        {
            guid = Guid.NewGuid();
            name = gear.name;
            rarity = gear.rarity;
            boost = new List<Modifier>();
            foreach (Modifier mod in gear.boost)
            {
                boost.Add(new Modifier(mod));
            }
            effects = new List<string>(gear.effects);
            effectIcon = gear.effectIcon;
        }

        /// <summary>
        /// Keeps the given guid and stores the mfs list itself, not a copy, while effects is copied
        /// into a new list, with null becoming an empty list.
        /// </summary>
        public Gear(Guid guid, List<Modifier> mfs, Rarity rarity, string name, List<string> effects, string effectIcon, string equipedOn)
        {
            this.guid = guid;
            boost = mfs;
            this.rarity = rarity;
            this.name = name;
            if (effects != null)
            {
                this.effects = new List<string>(effects);
            }
            else
            {
                this.effects = new List<string>();
            }
            this.effectIcon = effectIcon;
            equipedOnChar = equipedOn;
        }

        /// <summary>
        /// When min is true the gear starts from the template's min modifiers, otherwise from its
        /// max ones. A null info leaves every field at its default: boost null and guid empty.
        /// </summary>
        public Gear(GearInfo info, bool min = true)
        {
            if (info != null)
            {
                guid = Guid.NewGuid();
                name = info.uid;
                rarity = info.rarity;

                boost = new List<Modifier>();
                List<Modifier> list = min ? info.min : info.max;
                foreach (Modifier mod in list)
                {
                    boost.Add(new Modifier(mod));
                }

                effects = new List<string>(info.effects);
                effectIcon = info.effectIcon;
            }
        }

        /// <summary>
        /// Linear scan that returns the first modifier of the type, or null when boost is null or
        /// holds no such type.
        /// </summary>
        public Modifier GetMF(Modifier.ModifierType type)
        {
            if (boost != null)
            {
                foreach (Modifier mf in boost)
                {
                    if (mf.type == type)
                    {
                        return mf;
                    }
                }
            }
            return null;
        }

        public override string ToString()
        {
            string mfss = "";
            if (boost != null)
            {
                for (int i = 0; i < boost.Count; i++)
                {
                    // Each modifier is followed by a tab, so the joined text ends with one when
                    // the list is not empty.
                    mfss += boost[i] + "\t";
                }
            }
            return string.Format("Gear: {0} MF BOOST: {1} Equiped {2}", name, mfss, equipedOnChar);
        }

    }
}
