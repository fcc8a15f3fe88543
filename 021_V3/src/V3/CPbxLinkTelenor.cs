/*
 * Holds the settings of a link reached through web services: a username and password, an
 * application id, three service address strings, an EPbxType and a CDomain reference. Each
 * property only reads and writes its private field, and nothing here validates the addresses or
 * combines the values.
 */
using System;
using TWS_Constants;
using TWS_Database;

namespace V3
{
    /// <summary>
    /// This class derives from CDatabaseEmbedded directly, not from CPbxLink. It therefore has no
    /// Ip, Port or Capacity, and it declares its own Guid, PbxType and Domain.
    /// </summary>
    public class CPbxLinkTelenor : CDatabaseEmbedded
    {

        #region Attributs
        private string _guid;
        private string _username;
        private string _password;
        private string _applicationId;
        private string _cstaLineWebSvc;
        private string _tsgBasicWebSvc;
        private string _eventWebSvc;
        private EPbxType _pbxType;
        private CDomain _domain;


        #endregion

        #region Prop
        public string Guid {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Username {
            get { return _username; }
            set { _username = value; }
        }
        public string Password {
            get { return _password; }
            set { _password = value; }
        }
        public string ApplicationId {
            get { return _applicationId; }
            set { _applicationId = value; }
        }
        public string CSTALineWebSvc {
            get { return _cstaLineWebSvc; }
            set { _cstaLineWebSvc = value; }
        }
        public string TSGBasicWebSvc {
            get { return _tsgBasicWebSvc; }
            set { _tsgBasicWebSvc = value; }
        }
        public string EventWebSvc {
            get { return _eventWebSvc; }
            set { _eventWebSvc = value; }
        }
        public EPbxType PbxType {
            get { return _pbxType; }
            set { _pbxType = value; }
        }
        public CDomain Domain {
            get { return _domain; }
            set { _domain = value; }
        }
        #endregion

    }
}
