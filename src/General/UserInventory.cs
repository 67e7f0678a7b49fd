/*
 * Keeps a player's owned items in four stores: resources keyed by type, consumables keyed by data
 * uid, gear keyed by guid, and a collected SMS collection. Adds and removes raise the matching
 * InventoryEvents delegate so listeners can track changes. The resource, consumable and gear
 * methods take the shared _lock. The SMS methods pass straight through to UserSMSCollection
 * without it. The consumable and gear dictionaries are null while empty: they are created on the
 * first add and dropped again when the last entry is removed, so readers check for null first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using TypeDefs.Utils;
using TypeDefs.Craft;
using TypeDefs.Resources;
using TypeDefs.Consumables;
using TypeDefs.General;

namespace TypeDefs.General {
    using Gear = TypeDefs.Craft.Gear;
    /// <summary>
    /// In each delegate, added is true for gains and false for spends or removals. The second
    /// argument describes the item or amount that changed.
    /// </summary>
    public class InventoryEvents {
        public delegate void Inventory_OnRessChange(bool added, Resource res);
        public delegate void Inventory_OnGearChange(bool added, Gear gear);
        public delegate void Inventory_OnSMSChange(bool added, string uid, int amount, bool donate = false);
        public delegate void Inventory_OnConsumChange(bool added, Consumable cs);
    }

    [Serializable]
    public class UserInventory : Utils.Serializable<UserInventory> {
        /// <summary>
        /// One lock object guards the resource, consumable and gear dictionaries. Calls that touch
        /// them in one step go through a single lock.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-made backing field, so subscribers
        /// are not written out with the inventory.
        /// </summary>
        [field: NonSerialized]
        public event InventoryEvents.Inventory_OnRessChange onRessChange;
        [field: NonSerialized]
        public event InventoryEvents.Inventory_OnGearChange onGearChange;
        [field: NonSerialized]
        public event InventoryEvents.Inventory_OnSMSChange onSMSChange;
        [field: NonSerialized]
        public event InventoryEvents.Inventory_OnConsumChange onConsumChange;

        public List<ChestSlot> ChestSlots;
        /// <summary>
        /// Chest weights are excluded from serialization, so after a load they are null until set
        /// again.
        /// </summary>
        [NonSerialized]
        public List<ChestTypeIntPair> ChestWeights;

        UserSMSCollection CollectedSMS;
        /// <summary>
        /// Resources are keyed by the int value of ResType, so at most one Resource object exists
        /// per type.
        /// </summary>
        Dictionary<int, Resource> Resources;
        Dictionary<string, Consumable> Consumables;
        Dictionary<Guid, Gear> Gears;

        /// <summary>
        /// Returns the number of distinct consumable uids, not the sum of their amounts. A null
        /// dictionary counts as 0.
        /// </summary>
        public int ConsumableAmount {
            get {
                lock (_lock) {
                    if (Consumables == null || Consumables.Count == 0) return 0;
                    return Consumables.Count;
                }
            }
        }

        public int GearsAmount {
            get {
                lock (_lock) {
                    if (Gears == null || Gears.Count == 0) return 0;
                    return Gears.Count;
                }
            }
        }

        #region Init
        /// <summary>
        /// A new inventory starts with an empty resource map and SMS collection. Consumables and
        /// gear stay null until the first add.
        /// </summary>
        public UserInventory() {
            this.Resources = new Dictionary<int, Resource>();
            CollectedSMS = new UserSMSCollection();
            this.Consumables = null;
            Gears = null;
            ChestWeights = null;
        }

        public UserInventory(Dictionary<int, Resource> resources, UserSMSCollection SMSCollection, Dictionary<string, Consumable> consumables, Dictionary<Guid, Gear> gears, List<ChestTypeIntPair> chestWeights, List<ChestSlot> chestSlots) {
            this.Resources = resources;
            CollectedSMS = SMSCollection;
            // Empty dictionaries are turned into null, so a loaded inventory follows the same
            // "null while empty" rule as one built in memory.
            if (consumables != null && consumables.Count == 0) consumables = null;
            this.Consumables = consumables;
            if (gears != null && gears.Count == 0) gears = null;
            Gears = gears;
            ChestWeights = chestWeights;
            ChestSlots = chestSlots;
        }
        #endregion Init

        #region Resources

        #region Set
        /// <summary>
        /// For a known type, the stored object's count and maxCount are overwritten and the passed
        /// object is not kept. An unknown type stores the passed instance itself. No change event
        /// is raised either way.
        /// </summary>
        public bool SetRes(Resource res) {
            lock (_lock) {
                if (res == null) return false;

                int typeInt = (int)res.type;
                if (Resources.ContainsKey(typeInt)) {
                    Resources[typeInt].count = res.count;
                    Resources[typeInt].maxCount = res.maxCount;
                } else
                    Resources.Add(typeInt, res);

                return true;
            }
        }
        #endregion Set

        #region Has
        /// <summary>
        /// Succeeds only if the type is present with at least the requested count. For example, 40
        /// held against 50 asked gives false, and a missing type is false too.
        /// </summary>
        public bool HasRes(Resource res) {
            lock (_lock) {
                if (res == null) {
                    return false;
                }
                int typeInt = (int)res.type;
                if (Resources.ContainsKey(typeInt)) {
                    return Resources[typeInt].count >= res.count;
                }
                return false;
            }
        }

        /// <summary>
        /// Each element is checked under its own lock, so the whole list is not checked as one
        /// atomic step. It stops at the first shortfall.
        /// </summary>
        public bool HasRess(List<Resource> ress) {
            for (int i = 0; i < ress.Count; i++) {
                if (!HasRes(ress[i]))
                    return false;
            }

            return true;
        }
        #endregion Has

        #region Add
        /// <summary>
        /// Counts for an existing type are summed. A new type stores a copy made by the Resource
        /// copy constructor, so later changes to the caller's object don't reach the inventory. The
        /// event receives the caller's object.
        /// </summary>
        public void AddRes(Resource res) {
            lock (_lock) {
                if (res == null) return;
                int typeInt = (int)res.type;
                if (Resources.ContainsKey(typeInt)) Resources[typeInt].count += res.count;
                else Resources.Add(typeInt, new Resource(res));
                if (onRessChange != null) onRessChange(true, res);
            }
        }

        public void AddRess(List<Resource> ress) {
            if (ress == null) return;
            for (int i = 0; i < ress.Count; i++) {
                AddRes(ress[i]);
            }
        }
        #endregion Add

        #region Pay
        /// <summary>
        /// The balance never goes below zero. With 30 held and 50 paid, count becomes 0, but the
        /// event still reports the requested 50. An unknown type changes nothing and raises no
        /// event.
        /// </summary>
        public void PayRes(Resource res) {
            lock (_lock) {
                if (res == null) return;

                int typeInt = (int)res.type;
                if (Resources.ContainsKey(typeInt)) {
                    Resources[typeInt].count -= res.count;
                    if (Resources[typeInt].count < 0) Resources[typeInt].count = 0;
                    if (onRessChange != null) onRessChange(false, res);
                }
            }
        }

        public void PayRess(List<Resource> ress) {
            if (ress == null) return;
            for (int i = 0; i < ress.Count; i++) {
                PayRes(ress[i]);
            }
        }
        #endregion Pay

        #region Get
        /// <summary>
        /// Returns the stored instance, so changing its fields changes the inventory directly.
        /// Returns null for a missing type.
        /// </summary>
        public Resource GetRes(ResType type) {
            lock (_lock) {
                int typeInt = (int)type;
                if (Resources.ContainsKey(typeInt))
                    return Resources[typeInt];
                else
                    return null;
            }
        }

        public int GetResCount(ResType type) {
            lock (_lock) {
                int typeInt = (int)type;
                if (Resources.ContainsKey(typeInt))
                    return Resources[typeInt].count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns a new list, so adding or removing entries in it does not touch the dictionary.
        /// The Resource objects inside are shared with the inventory.
        /// </summary>
        public List<Resource> GetAllRess() {
            lock (_lock) {
                if (Resources != null)
                    return new List<Resource>(Resources.Values);
                else
                    return new List<Resource>();
            }
        }
        #endregion Get
        #endregion Resources

        #region Consumables

        #region Set
        /// <summary>
        /// Works only once some consumable is held, because a null dictionary gives false instead
        /// of being created. It replaces any entry with the same uid outright, instead of adding
        /// amounts, and raises no event.
        /// </summary>
        public bool SetConsum(Consumable consum) {
            lock (_lock) {
                if (this.Consumables != null
                    && consum != null && consum.data != null
                    && !string.IsNullOrEmpty(consum.data.uid)) {
                    if (Consumables.ContainsKey(consum.data.uid)) {
                        Consumables[consum.data.uid] = consum;
                    } else {
                        Consumables.Add(consum.data.uid, consum);
                    }
                    return true;
                } else return false;
            }
        }
        #endregion Set


        #region Get
        public Consumable GetConsumable(string uid) {
            lock (_lock) {
                if (this.Consumables != null && !string.IsNullOrEmpty(uid)) {
                    if (Consumables.ContainsKey(uid))
                        return this.Consumables[uid];
                    else return null;
                } else return null;
            }
        }
        #endregion Get


        #region Add
        public void AddConsumables(List<Consumable> css) {
            if (css == null) return;
            for (int i = 0; i < css.Count; i++) {
                AddConsumable(css[i]);
            }
        }

        /// <summary>
        /// Adds to an uid that is already held increase the amount of the first stored instance, so
        /// the passed object is kept only for a new uid. Here the dictionary is created on demand,
        /// unlike in SetConsum.
        /// </summary>
        public void AddConsumable(Consumable cs) {
            lock (_lock) {
                if (cs == null) return;
                if (Consumables == null)
                    Consumables = new Dictionary<string, Consumable>();

                if (Consumables.ContainsKey(cs.data.uid)) {
                    Consumables[cs.data.uid].amount += cs.amount;
                } else {
                    Consumables.Add(cs.data.uid, cs);
                }
                if (onConsumChange != null) onConsumChange(true, cs);
            }
        }
        #endregion Add

        #region Has
        public bool HasConsumable(string id) {
            lock (_lock) {
                if (Consumables == null) return false;
                return Consumables.ContainsKey(id);
            }
        }
        #endregion Has

        #region Remove
        /// <summary>
        /// Succeeds only when at least count units are held. With 3 held and count 2, 1 stays. With
        /// 2 held and count 2, the entry is removed, and the dictionary becomes null if it was the
        /// last one. The event gets a new Consumable carrying just the removed count.
        /// </summary>
        public bool RemoveConsumable(string id, int count = 1) {
            lock (_lock) {
                if (Consumables == null) return false;
                if (Consumables.ContainsKey(id)) {
                    if (Consumables[id].amount >= count) {
                        // to client event
                        Consumables[id].amount -= count;
                        var consTemp = new Consumable(Consumables[id].data, count);
                        // is zero
                        if (Consumables[id].amount == 0) {
                            Consumables.Remove(id);
                            if (Consumables.Count == 0) Consumables = null;
                        }

                        if (onConsumChange != null) onConsumChange(false, consTemp);
                        return true;
                    }
                }

                return false;
            }
        }
        #endregion Remove

        #region GetList
        public List<Consumable> GetAllConsumables() {
            lock (_lock) {
                if (Consumables != null)
                    return new List<Consumable>(Consumables.Values);
                else
                    return new List<Consumable>();
            }
        }
        #endregion GetList
        #endregion Consumables

        #region Gears
        /// <summary>
        /// A guid already present is ignored with no event, so adding the same gear twice keeps the
        /// first instance.
        /// </summary>
        public void AddGear(Gear newGear) {
            lock (_lock) {
                if (Gears == null) Gears = new Dictionary<System.Guid, Gear>();
                if (!Gears.ContainsKey(newGear.guid)) {
                    Gears.Add(newGear.guid, newGear);
                    if (onGearChange != null)
                        onGearChange(true, newGear);
                }
            }
        }

        public void AddGears(List<Gear> gears) {
            if (gears == null) return;
            for (int i = 0; i < gears.Count; i++) {
                var g = gears[i];
                if (g != null) {
                    AddGear(g);
                }
            }
        }

        public Gear GetGear(System.Guid guid) {
            lock (_lock) {
                if (Gears == null) return null;
                if (Gears.ContainsKey(guid)) {
                    return Gears[guid];
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the removed gear, or null if it was absent, and raises no onGearChange event.
        /// Removing the last piece sets Gears back to null.
        /// </summary>
        public Gear RemoveGear(System.Guid guid) {
            lock (_lock) {
                if (Gears == null) return null;
                if (Gears.ContainsKey(guid)) {
                    Gear gear;
                    Gears.TryGetValue(guid, out gear);
                    if (gear != null) {
                        Gears.Remove(gear.guid);
                        if (Gears.Count == 0) Gears = null;
                        return gear;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike GetAllConsumables, this returns null instead of an empty list when no gear is
        /// held.
        /// </summary>
        public List<Gear> GetAllGearsList() {
            lock (_lock) {
                if (Gears != null)
                    return new List<Gear>(Gears.Values);
                return null;

            }
        }

        /// <summary>
        /// Hands out the dictionary itself, not a copy, and null when no gear is held. Callers
        /// share the instance after the lock is released.
        /// </summary>
        public Dictionary<System.Guid, Gear> GetAllGearsDict() {
            lock (_lock) {
                return Gears;
            }
        }
        #endregion

        #region SM Collection
        /// <summary>
        /// Every SMS member here forwards to CollectedSMS. When there is no collection, each
        /// returns a fixed fallback: null, false, 0 or -1 depending on the method.
        /// </summary>
        public UserSMSCollection GetUserSMSCollection() {
            return CollectedSMS;
        }
        public void SetCollectedSMS(UserSMSCollection newCollection) {
            this.CollectedSMS = newCollection;
        }
        public Dictionary<string, IntIntPair> GetSMSCollection() {
            if (CollectedSMS == null) return null;
            return this.CollectedSMS.CollectedSMS;
        }
        /// <summary>
        /// The event reports the uid and amount only. The level passed to the collection is not
        /// part of it.
        /// </summary>
        public void AddSM(string uid, int amount, int level = 1) {
            if (CollectedSMS == null) return;
            CollectedSMS.AddSM(uid, amount, level);
            if (onSMSChange != null) onSMSChange(true, uid, amount);
        }

        /// <summary>
        /// The whole list goes to the collection in one call. After that, one event is raised per
        /// item, with the item's weight as the amount.
        /// </summary>
        public void AddSMS(List<StringINTPair> sms) {
            if (sms == null) return;
            if (CollectedSMS == null) return;
            CollectedSMS.AddSMS(sms);
            foreach (var smItem in sms) {
                if (onSMSChange != null) onSMSChange(true, smItem.uid, smItem.weight);
            }
        }

        /// <summary>
        /// On a successful donation the event is raised with added false, amount 1 and the donate
        /// flag set.
        /// </summary>
        public bool Donate(string uid) {
            if (CollectedSMS == null) return false;
            else {
                if (CollectedSMS.Donate(uid)) {
                    if (onSMSChange != null) onSMSChange(false, uid, 1, true);
                    return true;
                } else return false;
            }
        }
        public StringIntIntPair GetUserSM(string uid) {
            if (CollectedSMS == null) return null;
            return this.CollectedSMS.GetUserSM(uid);
        }
        public int GetSmAmount(string uid) {
            if (CollectedSMS == null) return 0;
            return CollectedSMS.GetSmAmount(uid);
        }
        public int GetSMLevel(string uid) {
            if (CollectedSMS == null) return -1;
            return this.CollectedSMS.GetSMLevel(uid);
        }
        public int UpgradeSM(string uid, int cost, int maxLevel = 10) {
            if (CollectedSMS == null) return -1;
            return this.CollectedSMS.UpgradeSM(uid, cost, maxLevel);
        }
        public bool HasSM(string uid) {
            if (CollectedSMS == null) return false;
            return this.CollectedSMS.Contains(uid);
        }
        public int SMSAmount() {
            // -1 tells "no collection at all" apart from an empty collection, whose Amount is
            // reported as is.
            if (CollectedSMS == null) return -1;
            return this.CollectedSMS.Amount;
        }
        #endregion SM Collection
        /// <summary>
        /// Asks each chest slot to refresh its remaining time. Nothing happens when ChestSlots is
        /// null.
        /// </summary>
        public void UpdateChestSlots() {
            if (ChestSlots != null) {
                foreach (var chestSlot in ChestSlots) {
                    chestSlot.UpdateRemainedTime();
                }
            }
        }
    }
}
