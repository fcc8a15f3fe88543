/*
 * Holds a compact contact row with names, company name, one phone number and its
 * EDirectoryPhoneType, a directory name and an optional user guid. ResultCount and IsHeader travel
 * on the same object. Every member is a plain field-backed property except IsTwsUser, which is
 * computed from UserGuid.
 */
using System;
using TWS_Constants;

namespace V3
{
    public class CMiniContact
    {
        private string _guid;
        private string _firstname;
        private string _lastname;
        private string _companyName;
        private string _phone;
        private EDirectoryPhoneType _phoneType;
        private string _userGuid;
        private string _directoryName;

        /// <summary>
        /// ResultCount is an unchecked int that defaults to 0.
        /// </summary>
        private int _resultCount;

        /// <summary>
        /// IsHeader defaults to false and is independent of the contact fields.
        /// </summary>
        private bool _isHeader;

        #region Prop
        public string Guid {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Firstname {
            get { return _firstname; }
            set { _firstname = value; }
        }
        public string Lastname {
            get { return _lastname; }
            set { _lastname = value; }
        }
        public string CompanyName {
            get { return _companyName; }
            set { _companyName = value; }
        }
        public string Phone {
            get { return _phone; }
            set { _phone = value; }
        }
        public EDirectoryPhoneType PhoneType {
            get { return _phoneType; }
            set { _phoneType = value; }
        }
        /// <summary>
        /// IsTwsUser is recomputed on every read and is true whenever UserGuid is non-null, even if
        /// it is empty. The setter body is empty, so assigning this property leaves its value
        /// unchanged.
        /// </summary>
        public bool IsTwsUser {
            get { return UserGuid != null; }
            set { }
        }
        public string UserGuid {
            get { return _userGuid; }
            set { _userGuid = value; }
        }
        public string DirectoryName {
            get { return _directoryName; }
            set { _directoryName = value; }
        }

        public int ResultCount {
            get { return _resultCount; }
            set { _resultCount = value; }
        }

        public bool IsHeader {
            get { return _isHeader; }
            set { _isHeader = value; }
        }

        #endregion
    }
}
