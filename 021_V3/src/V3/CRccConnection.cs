/*
 * Stores a connection record with a guid, an OcsIp address string, a LocalPort int and a CDomain
 * reference. The IP and port are kept as given, with no format or range check, and the port
 * defaults to 0.
 */
using System;
using TWS_Database;

namespace V3
{
    public class CRccConnection : CDatabaseEmbedded
    {
        private string _guid;
        private string _ocsIp;
        private int _localPort;

        private CDomain _domain;

        #region Prop

        public string Guid {
            get { return _guid; }
            set { _guid = value; }
        }

        public string OcsIp {
            get { return _ocsIp; }
            set { _ocsIp = value; }
        }

        public int LocalPort {
            get { return _localPort; }
            set { _localPort = value; }
        }

        public CDomain Domain {
            get { return _domain; }
            set { _domain = value; }
        }

        #endregion
    }
}
