using System;
using System.Linq;
using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A call (call control object) as a device sees it: its state and type and the connections in it.
    /// </summary>
    public class CGenericCCo
    {
        public string m_ccoId;
        public ECCoState m_ccoState;
        public ECCoType m_ccoType;
        public CGenericConnection[] m_Connections;
        public CCallAction m_callAction;
        public int m_conferenceBridgeId;

        /// <summary>
        /// A copy of the call with copies of its connections.
        /// </summary>
        public CGenericCCo Copy()
        {
            var copy = (CGenericCCo)MemberwiseClone();
            copy.m_Connections = m_Connections?.Select(c => { var connection = c; return c == null ? null : new CGenericConnection(ref connection); }).ToArray();
            return copy;
        }
    }
}
