/*
 * Represents one entry of a contact list, derived from CDatabaseMain. An entry can carry user-side
 * identity (UserGuid, UserDomainGuid), contact-side identity (ContactGuid, names, company), or
 * both. It also holds five phone numbers, two e-mails and a URL. Apart from IsTwsUser, which is
 * computed from UserGuid, every property is a plain field-backed accessor. The list is referenced
 * twice, once as a CContactsList object and once as a guid string.
 */
using System;
using TWS_Constants;
using TWS_Database;

namespace V3
{
    public class CPersonalContact : CDatabaseMain
    {

        private string _guid;

        private string _displayName;

        /// <summary>
        /// Position is an unchecked Int32 that defaults to 0. Nothing here keeps positions unique
        /// or contiguous within a list.
        /// </summary>
        private Int32 _position;

        //User ressources
        private string _userGuid;
        /// <summary>
        /// UserGuid and UserDomainGuid are the user-side identifiers. A non-null UserGuid is what
        /// makes IsTwsUser true.
        /// </summary>
        private string _userDomainGuid;

        //Contact Resource
        private string _contactGuid;
        /// <summary>
        /// These contact-side fields sit next to the user-side guids. Nothing here forces one side
        /// or the other, so both can be filled at once.
        /// </summary>
        private string _firstname;
        private string _lastname;
        private string _companyName;

        /// <summary>
        /// These two flags default to false and are independent, so setting one never changes the
        /// other.
        /// </summary>
        private bool _isDeletedFromContacts;
        private bool _isDeletedFromUsers;

        //Telephone

        private EDirectoryServerType _directoryServerType;
        /// <summary>
        /// The default phone type is stored separately from the five number fields below. It is not
        /// checked against them, and none of those numbers is required to be set.
        /// </summary>
        private EDirectoryPhoneType _defaultPhoneType;

        /// <summary>
        /// The phone, e-mail and URL strings are stored as given, with no format check, and any of
        /// them may be null.
        /// </summary>
        private string _gsmPhone;
        private string _professionalPhone;
        private string _assistantPhone;
        private string _personalPhone;
        private string _standardPhone;

        private string _email1;
        private string _email2;
        private string _url;

        private CContactsList _contactsList;

        private string _ContactsList_Guid;

        #region Prop
        public string Guid {
            get { return _guid; }
            set { _guid = value; }
        }

        public string DisplayName {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public Int32 Position
        {
            get { return _position; }
            set { _position = value; }
        }

     //Prop for ressource
         public string UserGuid
        {
            get { return _userGuid; }
            set { _userGuid = value; }
        }

        public string UserDomainGuid
        {
            get { return _userDomainGuid; }
            set { _userDomainGuid = value; }
        }

        

        public string ContactGuid
        {
            get { return _contactGuid; }
            set { _contactGuid = value; }
        }

        public string Firstname
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        public string Lastname
        {
            get { return _lastname; }
            set { _lastname = value; }
        }

        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        public bool IsDeletedFromContacts
        {
            get { return _isDeletedFromContacts; }
            set { _isDeletedFromContacts = value; }
        }

        public bool IsDeletedFromUsers
        {
            get { return _isDeletedFromUsers; }
            set { _isDeletedFromUsers = value; }
        }

        public EDirectoryServerType DirectoryServerType
        {
            get { return _directoryServerType; }
            set { _directoryServerType = value; }
        }

        /// <summary>
        /// IsTwsUser is computed from UserGuid on each read. Its setter is empty, so assigning it
        /// has no effect.
        /// </summary>
        public bool IsTwsUser {
            get { return UserGuid != null; }
            set {}
        }

        //Phone
        public EDirectoryPhoneType DefaultPhoneType
        {
            get { return _defaultPhoneType; }
            set { _defaultPhoneType = value; }
        }

        public string GsmPhone
        {
            get { return _gsmPhone; }
            set { _gsmPhone = value; }
        }

        public string ProfessionalPhone
        {
            get { return _professionalPhone; }
            set { _professionalPhone = value; }
        }

        public string AssistantPhone
        {
            get { return _assistantPhone; }
            set { _assistantPhone = value; }
        }

        public string PersonalPhone
        {
            get { return _personalPhone; }
            set { _personalPhone = value; }
        }

        public string StandardPhone
        {
            get { return _standardPhone; }
            set { _standardPhone = value; }
        }

        //Others infos
        public string Email1
        {
            get { return _email1; }
            set { _email1 = value; }
        }

        public string Email2
        {
            get { return _email2; }
            set { _email2 = value; }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        //Navigation properties
        public CContactsList ContactsList {
            // This is an object reference to the list. ContactsList_Guid keeps a guid string
            // separately, and neither setter updates the other, so the two can disagree.
            get { return _contactsList; }
            set { _contactsList = value; }
        }

        public string ContactsList_Guid {
            get { return _ContactsList_Guid; }
            set { _ContactsList_Guid = value; }
        }

        #endregion

    }
}
