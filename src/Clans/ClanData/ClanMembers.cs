/*
 * Groups clan members into lists keyed by the int value of their role. Role lookup, removal and
 * role changes all find a member through its role field, so that field must match the list the
 * member sits in. ChangeMemberRole keeps the two in step, and AddMember creates the map on first
 * use; every method tolerates a null map.
 */
using System;
using System.Collections.Generic;
using TypeDefs.Utils;

namespace TypeDefs.Clans.ClanData
{
    [Serializable]
    public class ClanMembers : Serializable<ClanMembers>
    {
        ///<summary>
        /// Key - member role, value - members with this role
        ///</summary>
        public Dictionary<int, List<ClanMember>> allMembers;

        /// <summary>
        /// Builds a new flat list on every call, in the map's key order.
        /// </summary>
        public List<ClanMember> AllMembers
        {
            get
            {
                List<ClanMember> result = new List<ClanMember>();
                if(allMembers != null)
                {
                    foreach (List<ClanMember> members in allMembers.Values)
                    {
                        foreach(ClanMember member in members)
                        {
                            result.Add(member);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Counts every entry across all role lists.
        /// </summary>
        public int MemberAmount
        {
            get
            {
                int result = 0;
                if (allMembers != null)
                {
                    foreach (List<ClanMember> members in allMembers.Values)
                    {
                        foreach (ClanMember member in members)
                        {
                            result++;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Counts the list stored under key 1, named leaderKey here, and gives 0 when that key or
        /// the map is missing.
        /// </summary>
        public int LeadersAmount { get { if (allMembers != null) { int leaderKey = 1; if (allMembers.ContainsKey(leaderKey)) { return allMembers[leaderKey].Count; } } return 0; } }

        /// <summary>
        /// Skips null entries. With a null or all-null input, allMembers stays null.
        /// </summary>
        public ClanMembers(List<ClanMember> members)
        {
            if (members != null)
            {
                foreach (ClanMember member in members)
                {
                    if (member != null)
                    {
                        AddMember(member);
                    }
                }
            }
        }

        public bool UserInClan(long userID)
        {
            if(allMembers == null){ return false; }

            foreach (List<ClanMember> members in allMembers.Values)
            {
                foreach (ClanMember member in members)
                {
                    if(member.userID == userID)
                    { 
                        return true; 
                    }
                }
            }
            return false;
        }

        ///<summary>
        ///Finds member who has a particular role.
        ///</summary>
        ///<param name="role">Role the member should have.</param>
        ///<param name="uid">User ID of the member.</param>
        ///<returns>Returns member with the specified role or null if not found.</returns>
        public ClanMember GetMember(int role, long uid)
        {
            if (allMembers == null) { return null; }

            if (allMembers.ContainsKey(role))
            {
                List<ClanMember> members = allMembers[role];
                if (members != null)
                {
                    foreach (ClanMember member in members)
                    {
                        if (member != null && member.userID == uid) { return member; }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries each role key in the map's order and returns the first member with that userID.
        /// </summary>
        public ClanMember GetMember(long uid)
        {
            if (allMembers == null) { return null; }

            foreach (int role in allMembers.Keys)
            {
                ClanMember member = GetMember(role, uid);
                if (member != null)
                { 
                    return member; 
                }
            }
            return null;
        }

        /// <summary>
        /// Appends without checking for an existing entry with the same userID, so adding a member
        /// twice stores it twice. A null list under an existing key is replaced with a new one.
        /// </summary>
        public ClanMember AddMember(ClanMember member)
        {
            if(allMembers == null)
            {
                allMembers = new Dictionary<int, List<ClanMember>>();
            }
            int role = (int)member.role;
            if(allMembers.ContainsKey(role))
            {
                List<ClanMember> memberList = allMembers[role];
                if(memberList == null)
                {
                    memberList = new List<ClanMember>();
                }
                memberList.Add(member);
                allMembers[role] = memberList;
                return member;
            }
            else
            {
                List<ClanMember> memberList = new List<ClanMember>();
                memberList.Add(member);
                allMembers.Add(role, memberList);
                return member;
            }
        }

        /// <summary>
        /// Looks only in the list for the argument's current role and removes the first entry with
        /// a matching userID. It sets that stored instance's role to NONE and returns it; it
        /// returns null when no match is found.
        /// </summary>
        public ClanMember RemoveMember(ClanMember member)
        {
            if(allMembers != null)
            {
                int role = (int) member.role;
                if (allMembers.ContainsKey(role))
                {
                    List<ClanMember> memberList = allMembers[role];
                    if(memberList != null)
                    {
                        for (int i = 0; i < memberList.Count; i++)
                        {
                            if(memberList[i] != null && memberList[i].userID == member.userID)
                            {
                                ClanMember removedMember = memberList[i];
                                memberList.RemoveAt(i);
                                removedMember.role = ClanMember.Role.NONE;
                                return removedMember;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <param name="newRole">New role to be assigned to a member.</param>
        /// <returns>Returns updated member.</returns>
        public ClanMember ChangeMemberRole(ClanMember member, ClanMember.Role newRole)
        {
            if (member == null)
                return null;

            // The member must be found under its current role, or null is returned.
            ClanMember foundMember = GetMember((int)member.role, member.userID);
            if (foundMember != null)
            {
                if (newRole == ClanMember.Role.NONE)
                {
                    RemoveMember(foundMember);
                    return foundMember;
                }
                else
                {
                    // Removes the member under the old role before assigning the new one, since
                    // AddMember files by the role field. With an unchanged role, the member moves
                    // to the end of the same list.
                    allMembers[(int)member.role].Remove(foundMember);
                    foundMember.role = newRole;
                    AddMember(foundMember);
                    return foundMember;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies each member's current internalRating count into the last chest or last war
        /// result, chosen by event type. Other event types change nothing.
        /// </summary>
        public void UpdateStats(ClanEventData.EventType eType)
        {
            if (allMembers != null)
            {
                foreach (List<ClanMember> members in allMembers.Values)
                {
                    foreach (ClanMember member in members)
                    {
                        if(eType == ClanEventData.EventType.CHEST)
                        {
                            member.lastChestResult = member.internalRating.count;
                        }
                        else if (eType == ClanEventData.EventType.WAR)
                        {
                            member.lastWarResult = member.internalRating.count;
                        }
                    }
                }
            }
        }
    }
}
