// The data contracts of the toolkit service's client proxy (the data part of the generated reference): the
// service's Telvirex.TWS.GenericClass types as the clients read them, with the members they read.
using System;
using TWS_Constants;

[assembly: System.Runtime.Serialization.ContractNamespace("http://schemas.datacontract.org/2004/07/Telvirex.TWS.GenericClass", ClrNamespace = "TWS_ToolkitWebSvcV5")]

namespace TWS_ToolkitWebSvcV5
{
    public partial class CGenericCCo
    {
        /// <summary>
        /// Identifier of the call that this object describes.
        /// </summary>
        public string m_ccoId;
        public ECCoState m_ccoState;
        public ECCoType m_ccoType;
        /// <summary>
        /// The call's connections. Each connection carries the call id again in its own m_ccoId.
        /// </summary>
        public CGenericConnection[] m_Connections;
    }

    public partial class CGenericConnection
    {
        public string m_ccoId;
        /// <summary>
        /// Identifies this connection within the call.
        /// </summary>
        public string m_connectionId;
        public EConnectionState m_currentState;
        public EConnectionDirection m_connectionDirection;
        public string m_deviceNumber;
        public string m_domainGuid;
        /// <summary>
        /// When the connection started.
        /// </summary>
        public DateTime m_timeStart;
        /// <summary>
        /// The users on this connection. They derive from the database contact type and add two
        /// number forms.
        /// </summary>
        public CGenericUser[] m_Users;
    }

    public partial class CGenericUser : TWS_Database.CContact
    {
        /// <summary>
        /// The user's number as received, kept alongside the public form in m_publicUserNumber.
        /// </summary>
        public string m_rawUserNumber;
        public string m_publicUserNumber;
    }

    public partial class CGenericDeviceSet
    {
        public string m_id;
        public string m_name;
        public string m_number;
        /// <summary>
        /// Whether this device set is active.
        /// </summary>
        public bool m_isActive;
    }

    public partial class CGenericEvent
    {
        public string objectName;
        public string objectGuid;
        public string userGuid;
        public string eventType;
        /// <summary>
        /// Call objects carried by a generic event. The toolkit event type below has no such
        /// member.
        /// </summary>
        public CGenericCCo[] genericCallEvent;
    }

    public partial class CTLKGenericEvent
    {
        public string objectGuid;
        public string objectName;
        public string userGuid;
        public string eventType;
    }
}
