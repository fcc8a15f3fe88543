using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TWS_Database;
using TWS_Constants;
using System.Collections.Generic;

namespace V3
{
    /// <summary>
    /// Summary description for CDevice.
    /// </summary>
    public class CDevice : CDatabaseEmbedded
    {
        #region Fields

        /// <summary>
        /// _guid variable
        /// </summary>
        private string _guid;

        /// <summary>
        /// _number variable
        /// </summary>
        private string _number;

        /// <summary>
        /// IsVirtual variable
        /// cable and not virtual phones
        /// </summary>
        private bool _isVirtual;

        /// <summary>
        /// _ip variable
        /// </summary>
        private string _ip;

        /// <summary>
        /// _type variable
        /// </summary>
        private TWS_Constants.EDeviceType _type;

        /// <summary>
        /// _cco variable
        /// </summary>
        private int _cco;

        /// <summary>
        /// _pass variable
        /// </summary>
        private string _pass;

        /// <summary>
        ///	_users variable
        /// </summary>			
        private IList<CUser> _users;

        /// <summary>
        ///	_protocole variable
        /// </summary>			
        private TWS_Constants.EProtocol _protocole;

        /// <summary>
        /// _mediaProtocole variable
        /// </summary>
        private TWS_Constants.EMediaProtocol _mediaProtocole;

        /// <summary>
        ///	_autoStart variable
        /// </summary>			
        private int _autoStart;

        /// <summary>
        /// _alias variable
        /// </summary>
        private string _alias;

        /// <summary>
        /// _domain variable
        /// </summary>
        private CDomain _domain;

        /// <summary>
        /// _isOneNumber variable
        /// </summary>
        private bool _isOneNumber;

        /// <summary>
        /// _pbxLink variable
        /// </summary>
        private string _pbxLinkGuid;

        /// <summary>
        /// _pbxDomain variable
        /// </summary>
        private string _pbxDomain;

        /// <summary>
        /// _username variable
        /// </summary>
        private string _username;

        /// <summary>
        /// _sipPassword variable
        /// </summary>
        private string _sipPassword;

        /// <summary>
        /// _proxy variable
        /// </summary>
        private string _proxy;

        /// <summary>
        /// _proxyPort variable
        /// </summary>
        private int _proxyPort;

        /// <summary>
        /// _stun variable
        /// </summary>
        private string _stun;

        /// <summary>
        /// _clientPort variable
        /// </summary>
        private int _clientPort;

        /// <summary>
        /// _useG729 variable
        /// </summary>
        private bool _useG729;

        /// <summary>
        /// _useH264 variable
        /// </summary>
        private bool _useH264;

        /// <summary>
        /// _tls variable
        /// </summary>
        private bool _tls;

        /// <summary>
        /// _realm variable
        /// </summary>
        private string _realm;

        /// <summary>
        /// _expireInterval variable
        /// </summary>
        private int _expireInterval;

        /// <summary>
        /// _dtmfMethod variable
        /// </summary>
        private TWS_Constants.EDtmfMethod _dtmfMethod;

        /// <summary>
        /// _isMonitoredByServer variable
        /// </summary>
        private bool _isMonitoredByServer;
        #endregion

        /// <summary>
        /// IsOneNumber property
        /// </summary>
        public bool IsOneNumber
        {
            //V4Compliant
            set { _isOneNumber = value; }
            // These are plain stored values. Nothing here links IsOneNumber to PbxLinkGuid or
            // PbxDomain.
            get { return _isOneNumber; }
        }

        /// <summary>
        /// PbxLinkGuid property
        /// </summary>
        public string PbxLinkGuid
        {
            //V4Compliant
            set { _pbxLinkGuid = value; }
            get { return _pbxLinkGuid; }
        }

        /// <summary>
        /// PbxDomain property
        /// </summary>
        public string PbxDomain
        {
            //V4Compliant
            set { _pbxDomain = value; }
            get { return _pbxDomain; }
        }

        /// <summary>
        /// Username property
        /// </summary>
        public string Username
        {
            //V4Compliant
            set { _username = value; }
            get { return _username; }
        }

        /// <summary>
        /// Proxy property
        /// </summary>
        public string Proxy
        {
            //V4Compliant
            set { _proxy = value; }
            get { return _proxy; }
        }

        /// <summary>
        /// ProxyPort property
        /// </summary>
        public int ProxyPort
        {
            //V4Compliant
            set { _proxyPort = value; }
            // This is an int with no port-range check, so 0 or values above 65535 are stored as
            // given.
            get { return _proxyPort; }
        }

        /// <summary>
        /// Stun property
        /// </summary>
        public string Stun
        {
            //V4Compliant
            set { _stun = value; }
            get { return _stun; }
        }

        /// <summary>
        /// ClientPort property
        /// </summary>
        public int ClientPort
        {
            //V4Compliant
            set { _clientPort = value; }
            // This is an int with no port-range check.
            get { return _clientPort; }
        }

        /// <summary>
        /// UseG729 property
        /// </summary>
        public bool UseG729
        {
            //V4Compliant
            set { _useG729 = value; }
            get { return _useG729; }
        }

        /// <summary>
        /// UseH264 property
        /// </summary>
        public bool UseH264
        {
            //V4Compliant
            set { _useH264 = value; }
            get { return _useH264; }
        }

        /// <summary>
        /// Tls property
        /// </summary>
        public bool Tls
        {
            //V4Compliant
            set { _tls = value; }
            get { return _tls; }
        }

        /// <summary>
        /// Realm property
        /// </summary>
        public string Realm
        {
            //V4Compliant
            set { _realm = value; }
            get { return _realm; }
        }

        /// <summary>
        /// ExpireInterval property
        /// </summary>
        public int ExpireInterval
        {
            //V4Compliant
            set { _expireInterval = value; }
            // There is no bounds check, so zero or negative values are kept.
            get { return _expireInterval; }
        }

        /// <summary>
        /// SipPassword property
        /// </summary>
        public string SipPassword
        {
            //V4Compliant
            set { _sipPassword = value; }
            // The value is held and serialized as given; nothing here hashes or masks it.
            get { return _sipPassword; }
        }

        /// <summary>
        /// DtmfMethod property
        /// </summary>
        public TWS_Constants.EDtmfMethod DtmfMethod
        {
            //V4Compliant
            set { _dtmfMethod = value; }
            get { return _dtmfMethod; }
        }

        /// <summary>
        /// Guid property
        /// </summary>
        public string Guid
        {
            //V4Compliant
            set { _guid = value; }
            get { return _guid; }
        }

        /// <summary>
        /// Number property
        /// </summary>
        public string Number
        {
            //V4Compliant
            set { _number = value; }
            get { return _number; }
        }

        /// <summary>
        /// IsVirtual property
        /// cable and not virtual phones
        /// </summary>
        public bool IsVirtual
        {
            //V4Compliant
            set { _isVirtual = value; }
            get { return _isVirtual; }
        }

        /// <summary>
        /// Ip property
        /// </summary>
        public string Ip
        {
            //V4Compliant
            set { _ip = value; }
            get { return _ip; }
        }

        /// <summary>
        /// Type property
        /// </summary>
        public TWS_Constants.EDeviceType Type
        {
            //V4Compliant
            set { _type = value; }
            get { return _type; }
        }

        /// <summary>
        /// Cco property
        /// </summary>
        public int Cco
        {
            //V4Compliant
            set { _cco = value; }
            get { return _cco; }
        }

        /// <summary>
        /// Pass property
        /// </summary>
        public string Pass
        {
            //V4Compliant
            set { _pass = value; }
            // The value is serialized as given, alongside SipPassword.
            get { return _pass; }
        }

        /// <summary>
        /// Protocole property
        /// </summary>
        public TWS_Constants.EProtocol Protocole
        {
            //V4Compliant
            set { _protocole = value; }
            get { return _protocole; }
        }

        /// <summary>
        /// MediaProtocole property
        /// </summary>
        public TWS_Constants.EMediaProtocol MediaProtocole
        {
            //V4Compliant
            set { _mediaProtocole = value; }
            get { return _mediaProtocole; }
        }

        /// <summary>
        /// AutoStart property
        /// </summary>
        public int AutoStart
        {
            //V4Compliant
            set { _autoStart = value; }
            get { return _autoStart; }
        }

        /// <summary>
        /// Alias property
        /// </summary>
        public string Alias
        {
            //V4Compliant
            set { _alias = value; }
            get { return _alias; }
        }

        /// <summary>
        /// IsMonitoredByServer property
        /// </summary>
        public bool IsMonitoredByServer
        {
            set { _isMonitoredByServer = value; }
            // This has no matching Specified flag, so it is always written.
            get { return _isMonitoredByServer; }
        }

        /// <summary>
        /// Domain property
        /// </summary>
        public CDomain Domain
        {
            set { _domain = value; }
            // A nested object, serialized as a child element. When null it is left out or written
            // as empty, according to the serializer's rules.
            get { return _domain; }
        }

        #region Collection accessors

        /// <summary>
        /// Users property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<CUser> Users
        {
            // The list reference is stored as is, not copied.
            set { _users = value; }
            // This is excluded from XML, so it must be filled in code.
            get { return _users; }
        }
        #endregion	

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool GuidSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool NumberSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool IpSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool TypeSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool CcoSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool PassSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool ProtocoleSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool MediaProtocoleSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool AutoStartSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool AliasSpecified = true;

        /// <summary>
        /// Update is done for this field
        /// </summary>		
        [System.Xml.Serialization.XmlIgnore]
        public bool DomainSpecified = true;
    }
}
