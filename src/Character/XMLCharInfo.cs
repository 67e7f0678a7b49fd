/*
 * XML data classes for character definitions: per-character SMs, talents, league requirement,
 * costs, skins and per-level modifiers and upgrade costs. The file also has effect-value and
 * SM-level records serialised through the shared Serializable base.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using TypeDefs.Resources;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.Character
{
    /// <summary>
    /// Root element of the character list. Because items uses XmlElement, each entry appears as a
    /// CharInfo element directly under the root, with no wrapping list element.
    /// </summary>
    [XmlRoot("ArrayOfCharInfo")]
    public class ArrayOfCharInfo
    {
        public ArrayOfCharInfo() { } // Empty constructor required for XML serialization

        public ArrayOfCharInfo(List<XMLCharInfo> items)
        {
            this.items = items;
        }

        [XmlElement("CharInfo")]
        public List<XMLCharInfo> items { get; set; }
    }

    ///<summary>
    /// Data class for character info.
    ///</summary>
    public class XMLCharInfo
    {
        [XmlElement("uid")]
        public string uid { get; set; }

        /// <summary>
        /// XmlArray wraps the list in an element of this name, with one child per entry.
        /// </summary>
        [XmlArray("sms")]
        public List<SMInfo.SMType> sms { get; set; }

        [XmlArray("talent")]
        public List<EVals> talent { get; set; }

        [XmlElement("reqLeague")]
        public int reqLeague { get; set; }

        [XmlElement("cost")]
        public Resource cost { get; set; }

        [XmlArray("availableSkins")]
        public List<string> availableSkins { get; set; } //uid of every skin available

        [XmlElement("skincost")]
        public Resource skinCost { get; set; }

        /// <summary>
        /// Each level is written as a level element inside the levels element.
        /// </summary>
        [XmlArray("levels")]
        [XmlArrayItem("level")]
        public List<XMLCharLevel> levels { get; set; }

        ///<summary>
        /// Data class for character's level.
        ///</summary>
        public class XMLCharLevel
        {
            /// <summary>
            /// Has no attribute, so the XML element takes the property name.
            /// </summary>
            public int level { get; set; }

            [XmlArray("mfs")]
            [XmlArrayItem("Modifier")]
            public List<Modifier> mfs { get; set; }

            [XmlArray("upgradeCosts")]
            [XmlArrayItem("Resource")]
            public List<Resource> upgradeCost { get; set; }
        }
    }

    /// <summary>
    /// One effect entry: target type, numeric values, string parameters, priority, positive or
    /// negative impact, sprite and an irremovable flag.
    /// </summary>
    [Serializable]
    public class EValsBase : Serializable<EValsBase>
    {
        public string eUID { get; set; }
        public AimType aimType { get; set; }
        /// <summary>
        /// vals starts as an empty list, so ToString can read vals.Count on a fresh instance.
        /// </summary>
        public List<int> vals { get; set; } = new List<int>();
        public List<string> parameters { get; set; } = new List<string>();
        public int priority { get; set; }
        public Impact impact { get; set; }
        public string spriteName { get; set; }
        public bool irremovable { get; set; }

        public override string ToString()
        {
            return string.Format("EValsBase: {0}, {1}, {2}, vals count: {3}", eUID, aimType, spriteName, vals.Count);
        }

        public enum AimType
        {
            NONE,
            SELF,
            OPPONENT,
            ALL_TEAMMATES,
            ALL_OPPONENTS,
            ALL
        }

        public enum Impact
        {
            NONE, POSITIVE, NEGATIVE
        }
    }

    /// <summary>
    /// One SM level: its number, upgrade cost, effect values and the level it leads to.
    /// </summary>
    [Serializable]
    public class SMLevel : Serializable<SMLevel>
    {
        public int lvl { get; set; }
        public Resource upCost { get; set; }
        public List<EVals> eVals { get; set; }
        public int nextLevel { get; set; }
    }
    
}
