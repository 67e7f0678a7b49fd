/*
 * Combat modifiers: a Modifier pairs a ModifierType with a float amount, and ModifierList wraps a
 * list of them. Modifiers stores one Modifier per type in a dictionary keyed by the type's int
 * value. Every Modifiers starts with a DMG entry of 0 from its field initializer, and its
 * constructors then copy another set or merge a list into it.
 */
using System;
using System.Collections.Generic;

using TypeDefs.Utils;

namespace TypeDefs.Character
{
    [Serializable]
    public class ModifierList : Serializable<ModifierList>
    {
        public List<Modifier> collection { get; set; }

        public ModifierList()
        {
            collection = new List<Modifier>();
        }

        /// <summary>
        /// Keeps the given list itself, not a copy.
        /// </summary>
        public ModifierList(List<Modifier> collection)
        {
            this.collection = collection;
        }
    }

    [Serializable]
    public class Modifier : Serializable<Modifier>
    {
        [Serializable]
        public enum ModifierType
        {
            DMG,
            DODGE,
            CRIT,
            HP,
            A_DODGE,
            A_CRIT,
            MF_CRIT,
            A_MF_CRIT,
            NONE
        }

        public ModifierType type { get; set; }
        public float amount { get; set; }

        public Modifier() { }

        public Modifier(ModifierType type, float amount = 0)
        {
            this.type = type;
            this.amount = amount;
        }

        public Modifier(Modifier other)
        {
            this.type = other.type;
            this.amount = other.amount;
        }

        public override string ToString()
        {
            return string.Format("MF: [{0}, {1}]", type, amount);
        }
    }

    [Serializable]
    public class Modifiers : Serializable<Modifiers>
    {
        /// <summary>
        /// Keys are (int)ModifierType; the DMG entry exists before any constructor body runs.
        /// </summary>
        public Dictionary<int, Modifier> data = new Dictionary<int, Modifier>()
        {
            { (int)Modifier.ModifierType.DMG, new Modifier(Modifier.ModifierType.DMG, 0) }
        };

        public Modifiers() {
            if (null == data)
            {
                data = new Dictionary<int, Modifier>();
            }
        }

        public Modifiers(Modifiers other)
        {
            if (null == data)
            {
                data = new Dictionary<int, Modifier>();
            }

            if (null != other.data)
            {
                foreach (var o in other.data)
                {
                    if (data.ContainsKey(o.Key))
                    {
                        // An existing key (DMG) takes a copy too, so this copy never shares a
                        // Modifier with the source.
                        data[o.Key] = new Modifier(o.Value);
                    }
                    else
                    {
                        data.Add(o.Key, new Modifier(o.Value));
                    }
                }
            }
        }

        public Modifiers(List<Modifier> mfList)
        {
            if (null == data)
            {
                data = new Dictionary<int, Modifier>();
            }

            InitUsingMFList(mfList);
        }

        /// <summary>
        /// A missing type gets a new zero Modifier that is not stored, so changing it does not
        /// change this set.
        /// </summary>
        public Modifier GetMF(Modifier.ModifierType type)
        {
            if (data.ContainsKey((int)type))
            {
                return data[(int)type];
            }
            else return new Modifier(type, 0);
        }

        /// <summary>
        /// A type already present keeps its stored object and takes the new amount, while a new
        /// type stores the list's own Modifier object. So a list with DMG 5 sets the default DMG
        /// entry to 5. Two entries of one new type leave the first object stored, holding the
        /// second amount.
        /// </summary>
        private void InitUsingMFList(List<Modifier> mfList)
        {
            for (int i = 0; i < mfList.Count; ++i)
            {
                Modifier m = mfList[i];
                
                if (data.ContainsKey((int)m.type))
                {
                    data[(int)m.type].amount = m.amount;
                }
                else
                {
                    data.Add((int)m.type, m);
                }
            }
        }


    }
}
