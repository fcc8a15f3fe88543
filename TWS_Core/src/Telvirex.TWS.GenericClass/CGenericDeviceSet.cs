using System;
using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// One of the sets of devices a user can call from (its desk phone, its softphone ...).
    /// </summary>
    public class CGenericDeviceSet
    {
        public string m_id;
        public string m_name;
        public EPbxType m_pbxType;
        public EProtocol m_protocol;
        public string m_number;
        public bool m_isActive;
        public string m_description;

        public CGenericDeviceSet() { }

        public CGenericDeviceSet(string id, string name, EPbxType pbxType, EProtocol protocol, string number, bool isActive, string description)
        {
            m_id = id;
            m_name = name;
            m_pbxType = pbxType;
            m_protocol = protocol;
            m_number = number;
            m_isActive = isActive;
            m_description = description;
        }
    }
}
