/*
 * Pairs a phone Number with an Alias string and holds references to a CDomain and a CUser. It
 * derives from CDatabaseEmbedded. The number and alias are stored as given with no format check.
 * Domain and user are object references rather than guid strings, and nothing here requires them
 * to be set.
 */
using System;
using TWS_Database;

namespace V3
{
    public class CPhoneAlias : CDatabaseEmbedded
    {
        private string _guid;
        private string _number;
        private string _alias;
        private CDomain _domain;
        private CUser _user;

        #region Prop
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }
        public CDomain Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }
        public CUser User
        {
            get { return _user; }
            set { _user = value; }
        }
        #endregion

    }
}
