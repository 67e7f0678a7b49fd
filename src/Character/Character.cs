/*
 * Models a playable character and a player's set of them. Character wraps a base part (identity,
 * level, modifiers, skins), an inventory (special move hands and gear) and a tower-specific part.
 * It also holds the active hand index and skin, and its members read and edit these parts
 * directly. CharactersCollection keeps Character objects keyed by UID, creates its dictionary on
 * the first Add, and answers empty values until then.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using TypeDefs.Utils;
using TypeDefs.Resources;
using TypeDefs.Craft;

namespace TypeDefs.Character
{
    using Gear = TypeDefs.Craft.Gear;
    [Serializable]
    public class Character : Serializable<Character>
    {
        public long ownerID;

        private CharacterBase _baseInfo;
        private CharacterInventory _inventory;
        private CharacterTowerSpecific _towerSpecific;

        /// <summary>
        /// Index into the inventory's smHands; ActiveSpecials falls back to 0 when it is out of
        /// range.
        /// </summary>
        private int _activeHand = 0;

        private string _activeSkin = "default";

        public CharacterBase Base
        {
            get
            {
                return _baseInfo;
            }
        }

        public CharacterTowerSpecific TowerSpecific
        {
            get {
                return _towerSpecific;
            }
        }

        public int Level
        {
            get
            {
                return _baseInfo.level;
            }
        }

        public string UID
        {
            get
            {
                return _baseInfo.uid;
            }
        }

        public string Name
        {
            get
            {
                return _baseInfo.name;
            }
        }

        public Modifiers MFS
        {
            get
            {
                return _baseInfo.mfs;
            }
        }

        public List<List<string>> SpecialHands
        {
            get
            {
                return _inventory.smHands;
            }
        }

        public int ActiveHandID
        {
            get
            {
                return _activeHand;
            }

            // Values at or above the hand count are ignored, but negative values are stored, and
            // ActiveSpecials later resets those to 0. With two hands, 5 is dropped and -1 is kept.
            set
            {
                if (value < _inventory.smHands.Count) _activeHand = value;
            }
        }

        public string ActiveSkinID
        {
            get
            {
                return _activeSkin;
            }

            set
            {
                _activeSkin = value;
            }
        }

        public List<string> ActiveSpecials
        {
            get
            {
                // Writes the corrected index back, so a read also resets ActiveHandID.
                if (_activeHand < 0 || _activeHand >= _inventory.smHands.Count) _activeHand = 0;

                return _inventory.smHands[_activeHand];
            }
        }

        public List<Gear> Gears
        {
            get
            {
                return _inventory.gears;
            }
        }

        /// <summary>
        /// Leaves the base, inventory and tower parts null, so members that read them need those
        /// set first.
        /// </summary>
        public Character()
        {

        }

        public Character(string uid, string name, int currentLevel, Modifiers mfs, List<SMInfo.SMType> sms, 
            
            int activeHandID = 0, string activeSkinID = "default", List<string> skins = null)
        {
            // The modifiers are copied, so later edits to the caller's Modifiers don't reach this
            // character.
            _baseInfo = new CharacterBase(uid, name, currentLevel, new Modifiers(mfs), sms, skins);

            _inventory = new CharacterInventory();

            // The hand index is not checked here; ActiveSpecials corrects it on first read.
            _activeHand = activeHandID;
            _activeSkin = activeSkinID;

            _towerSpecific = new CharacterTowerSpecific();
        }

        public void SetMFS(Modifiers mfs)
        {
            _baseInfo.mfs = new Modifiers(mfs);
        }

        public void SetSpecials(List<string> specials, int handIndex = 0) {
            // An index outside the existing hands is ignored; the list reference itself is stored.
            if (handIndex < 0 || handIndex >= _inventory.smHands.Count) return;

            _inventory.smHands[handIndex] = specials;
        }

        public void SetGears(List<Gear> gears){
            // A null list is ignored and keeps the current gear; any other list is stored by
            // reference.
            if (gears != null)
            {
                _inventory.gears = gears;
            }
        }

        /// <summary>
        /// Removes only the first gear with a matching guid; returning right after Remove stops the
        /// foreach before it reads the changed list.
        /// </summary>
        public bool RemoveGear(Guid guid)
        {
            if(null != _inventory && null != _inventory.gears){
                foreach (Gear g in _inventory.gears)
                {
                    if (g.guid == guid)
                    {
                        _inventory.gears.Remove(g);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the first gear with the same guid in place, keeping its position; returns false
        /// when none matches.
        /// </summary>
        public bool UpdateGear(Gear gear)
        {
            if (null != _inventory && null != _inventory.gears) {
                for (int i = 0; i < _inventory.gears.Count; i++)
                {
                    if (_inventory.gears[i].guid == gear.guid)
                    {
                        _inventory.gears[i] = gear;
                        return true;
                    }
                }
            }
            return false;
        }

        public void LvlUp(int newLevel)
        {
            _baseInfo.level = newLevel;
        }

        /// <summary>
        /// Returns the live base Modifiers, not a copy, whereas SetMFS stores a copy.
        /// </summary>
        public Modifiers GetBaseMFs()
        {
            return _baseInfo.mfs;
        }

        /// <summary>
        /// A missing type yields 0 through GetMF. Math.Round rounds halves to even, so 2.5 gives 2
        /// and 3.5 gives 4.
        /// </summary>
        public int GetBaseMFValue(Modifier.ModifierType type)
        {
            return (Int32)(Math.Round(_baseInfo.mfs.GetMF(type).amount));
        }

        public Modifiers GetBoostMFs()
        {
            return _inventory.GetBoostMFS();
        }

        public void SetName(string name)
        {
            _baseInfo.name = name;
        }

        public override string ToString()
        {
            string str = "";

            foreach (Modifier m in _baseInfo.mfs.data.Values)
            {
                str += m.ToString() + '\n';
            }

            return string.Format("Character: {0}\n{1}", _baseInfo.uid, str);
        }
    }

    [Serializable]
    public class CharactersCollection : Serializable<CharactersCollection>
    {
        Dictionary<string, Character> collection;

        public CharactersCollection()
        {
        }

        /// <summary>
        /// Null, not an empty sequence, before the first Add.
        /// </summary>
        public IEnumerable<Character> Values
        {
            get
            {
                if (collection == null) return null;
                else return collection.Values;
            }
        }

        public int Count
        {
            get
            {
                if (collection == null) return 0;
                else return collection.Count;
            }
        }

        /// <summary>
        /// Key of the first entry in the dictionary's enumeration, or an empty string before the
        /// first Add.
        /// </summary>
        public string First
        {
            get
            {
                if (collection == null) return "";
                else return collection.First().Key;
            }
        }

        public bool Contains(string uid)
        {
            if (collection == null) return false;
            else return collection.ContainsKey(uid);
        }

        public Character Get(string id)
        {
            if (collection == null || string.IsNullOrEmpty(id)) return null;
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
        /// A UID already present is rejected and the stored character is kept.
        /// </summary>
        public bool Add(Character value)
        {
            if (collection == null) collection = new Dictionary<string, Character>();

            if (!collection.ContainsKey(value.UID))
            {
                collection.Add(value.UID, value);
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Only replaces a character whose UID is already present; it never adds.
        /// </summary>
        public bool UpdateCharacter(Character value)
        {
            if (collection == null) return false;
            else if (!collection.ContainsKey(value.UID))
            {
                return false;
            }
            else {
                collection[value.UID] = value;
                return true;
            }
        }
    }
}
