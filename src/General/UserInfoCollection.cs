/*
 * Serializable wrapper that carries a list of leaderboard entries, starting out empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace TypeDefs.General {
    [Serializable]
    public class UserInfoCollection : Utils.Serializable<UserInfoCollection> {
        public List<UserInfo> collection;
        public  UserInfoCollection() { collection = new List<UserInfo>(); }
    }
}
