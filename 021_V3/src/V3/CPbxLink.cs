/*
 * Stores the settings shared by link records: IP, port, capacity, an audit value, EPbxType, a
 * protocol version string and a CDomain reference. It derives from CDatabaseEmbedded.
 * CPbxLinkMitai, CPbxLinkSip, CPbxLinkVtiXml and CPbxLinkVtiXmlMedia extend it with their own
 * fields.
 */
using System;
using TWS_Constants;
using TWS_Database;

namespace V3
{
    public class CPbxLink : CDatabaseEmbedded
    {
        /// <summary>
        /// These fields are protected rather than private, so derived link classes can use them
        /// directly. Port, Capacity and Audit are unchecked Int32 values that default to 0.
        /// </summary>
        protected string _guid;
        protected string _ip;
        protected Int32 _port;
        protected Int32 _capacity;
        protected Int32 _audit;
        protected EPbxType _pbxType;
        protected string _protocoleVersion;
        protected CDomain _domain;

        #region Prop
        public string Guid {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Ip {
            get { return _ip; }
            set { _ip = value; }
        }
        public Int32 Port {
            get { return _port; }
            set { _port = value; }
        }
        public Int32 Capacity {
            get { return _capacity; }
            set { _capacity = value; }
        }
        public Int32 Audit {
            get { return _audit; }
            set { _audit = value; }
        }
        public EPbxType PbxType {
            get { return _pbxType; }
            set { _pbxType = value; }
        }
        public string ProtocoleVersion {
            get { return _protocoleVersion; }
            set { _protocoleVersion = value; }
        }
        public CDomain Domain {
            get { return _domain; }
            set { _domain = value; }
        }
        #endregion

    }
}
