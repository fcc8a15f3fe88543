/*
 * Holds one number entry for a CDomain: a guid, the number as an unchecked string, and a domain
 * reference. All three are plain get/set properties on a CDatabaseEmbedded type.
 */
using System;
using TWS_Database;

namespace V3
{
    public class CPhoneBlackList : CDatabaseEmbedded
    {
        private string _guid;
        private string _number;
        private CDomain _domain;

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
        public CDomain Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }
        #endregion
    }
}
