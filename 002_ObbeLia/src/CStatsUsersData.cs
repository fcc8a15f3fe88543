/*
 * Holds user records: CUsersData pairs one user guid with an array of CStatsData aggregates, and
 * CUsers stores a user's guid, name and device.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace ObbeLia
{
    public class CUsersData
    {
        public string userGuid;
        public CStatsData[] data;

        public CUsersData() { }

        public CUsersData(string _userGuid, CStatsData[] _data)
        {
            userGuid = _userGuid;
            // The array is stored by reference, not copied, so later changes to the caller's array
            // also show here.
            data = _data;
        }
    }

    //user 
    public class CUsers
    {
        private string m_Guid;//user guid
        private string m_UserName;//name or alias
        private string m_Device;//android, web, ios

        public string Guid { get => m_Guid; set => m_Guid = value; }
        public string UserName { get => m_UserName; set => m_UserName = value; }
        public string Device { get => m_Device; set => m_Device = value; }

        public CUsers() { }

        public CUsers(string guid, string userName, string device)
        {
            Guid = guid;
            UserName = userName;
            Device = device;
        }
    }
}
