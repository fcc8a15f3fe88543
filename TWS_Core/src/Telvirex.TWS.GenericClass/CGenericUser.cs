using System;
using TWS_Constants;
using TWS_Database;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A party of a call: the contact resolved from its number, with the number as the PBX gave it
    /// (raw) and as the user sees it (public).
    /// </summary>
    public class CGenericUser : CContact
    {
        public string m_domainGuid;
        public EConnectionDirection m_connectionDirection;
        public string m_rawUserNumber;
        public string m_publicUserNumber;
        public string m_PbxName;
        public string m_UserInfoName;
        public string m_UserInfoDisplay;
        public string m_displayPrefix;
        public bool m_IsRedList;
        public bool m_needUpdate;

        public CGenericUser() { }

        /// <summary>
        /// The party with that number, to be resolved (m_needUpdate) into a contact of the domain.
        /// </summary>
        public CGenericUser(string domainGuid, EConnectionDirection connectionDirection, string user)
        {
            m_domainGuid = domainGuid;
            DomainGuid = domainGuid;
            m_connectionDirection = connectionDirection;
            m_rawUserNumber = user;
            m_publicUserNumber = user;
            m_needUpdate = true;
        }
    }
}
