using System;
using System.Collections.Generic;
using TypeDefs.General;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    ///<summary>
    /// Composite class that stores main information about user and his clan role.
    ///</summary>        
    [Serializable]
    public class ClanUserInfo : Serializable<ClanUserInfo>
    {
        public UserInfo userInfo;
        public ClanMember clanMemberInfo;

        public ClanUserInfo(UserInfo userInfo, ClanMember clanMemberInfo)
        {
            this.userInfo = userInfo;
            this.clanMemberInfo = clanMemberInfo;
        }
    }

    /// <summary>
    /// Keyed by user ID; the dictionary starts empty.
    /// </summary>
    [Serializable]
    public class ClanUserInfoCollection : Serializable<ClanUserInfoCollection>
    {
        ///<summary>
        /// Key=uid, Value=ClanUserInfo
        ///</summary>
        public Dictionary<long, ClanUserInfo> collection;

        public ClanUserInfoCollection()
        {
            collection = new Dictionary<long, ClanUserInfo>();
        }
    }
}
