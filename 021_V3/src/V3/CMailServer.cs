/*
 * Holds one mail server's settings as a plain data object derived from CDatabaseEmbedded: server
 * name, EServerType, port, a domain string, a login and a password. It also refers to a CDomain
 * object. Every property only reads or writes its private field, so values are kept exactly as
 * assigned and nothing is checked or combined.
 */
using System;
using TWS_Constants;
using TWS_Database;

namespace V3
{
    public class CMailServer : CDatabaseEmbedded
    {
        private string _guid;
        private CDomain _domain;
        private string _serverName;
        private EServerType _serverType;
        /// <summary>
        /// The port is an unchecked Int32 that defaults to 0, and zero or negative values are
        /// stored as given.
        /// </summary>
        private Int32 _port;
        private string _msDomain;
        private string _login;
        private string _pwd;

        #region Prop
        public string Guid {
            get { return _guid; }
            set { _guid = value; }
        }
        public CDomain Domain {
            get { return _domain; }
            set { _domain = value; }
        }
        public string ServerName {
            get { return _serverName; }
            set { _serverName = value; }
        }
        public EServerType ServerType {
            get { return _serverType; }
            set { _serverType = value; }
        }
        public Int32 Port {
            get { return _port; }
            set { _port = value; }
        }
        public string MsDomain {
            get { return _msDomain; }
            set { _msDomain = value; }
        }
        public string Login {
            get { return _login; }
            set { _login = value; }
        }
        public string Pwd {
            get { return _pwd; }
            set { _pwd = value; }
        }
        #endregion



    }
}
