using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TWS_Constants;


namespace V3
{
    /// <summary>
    /// Summary description for CContactsField.
    /// </summary>
    public class CContactsField
    {
        #region Fields

        /// <summary>
        /// _Guid variable
        /// </summary>
        private string _guid = default;

        /// <summary>
        /// _ContactLastName variable
        /// </summary>
        private string _contactLastName = default;

        /// <summary>
        /// _FirstName variable
        /// </summary>
        private string _contactFirstName = default;

        /// <summary>
        /// _Company variable
        /// </summary>
        private string _company = default;

        /// <summary>
        /// _DtmfLastName variable
        /// </summary>
        private string _dtmfContactLastName = default;

        /// <summary>
        /// _DtmfFirstName variable
        /// </summary>
        private string _dtmfContactFirstName = default;

        /// <summary>
        /// _AssistantPhone variable
        /// </summary>
        private string _assistantPhone = default;

        /// <summary>
        /// _AssistantRedList variable
        /// </summary>
        private string _assistantRedList = default;

        /// <summary>
        /// _StandardPhone variable
        /// </summary>
        private string _standardPhone = default;

        /// <summary>
        /// _StandardRedList variable
        /// </summary>
        private string _standardRedList = default;

        /// <summary>
        /// _ProfessionalPhone variable
        /// </summary>
        private string _professionalPhone = default;

        /// <summary>
        /// _ProfessionalRedList variable
        /// </summary>
        private string _professionalRedList = default;

        /// <summary>
        /// _GsmPhone variable
        /// </summary>
        private string _gsmPhone = default;

        /// <summary>
        /// _GsmRedList variable
        /// </summary>
        private string _gsmRedList = default;

        /// <summary>
        /// _PersonalPhone variable
        /// </summary>
        private string _personalPhone = default;

        /// <summary>
        /// _PersonalRedList variable
        /// </summary>
        private string _personalRedList = default;

        /// <summary>
        /// _Mail1 variable
        /// </summary>
        private string _mail1 = default;

        /// <summary>
        /// _Mail2 variable
        /// </summary>
        private string _mail2 = default;

        /// <summary>
        /// _Url variable
        /// </summary>
        private string _url = default;

        /// <summary>
        /// _Private0 variable
        /// </summary>
        private string _private0 = default;

        /// <summary>
        /// _Private1 variable
        /// </summary>
        private string _private1 = default;

        /// <summary>
        /// _Private2 variable
        /// </summary>
        private string _private2 = default;

        /// <summary>
        /// _Private3 variable
        /// </summary>
        private string _private3 = default;

        /// <summary>
        /// _Private4 variable
        /// </summary>
        private string _private4 = default;

        /// <summary>
        /// _Private5 variable
        /// </summary>
        private string _private5 = default;

        /// <summary>
        /// _Private6 variable
        /// </summary>
        private string _private6 = default;

        /// <summary>
        /// _Private7 variable
        /// </summary>
        private string _private7 = default;

        /// <summary>
        /// _Private8 variable
        /// </summary>
        private string _private8 = default;

        /// <summary>
        /// _Private9 variable
        /// </summary>
        private string _private9 = default;

        /// <summary>
        /// _PrivateDisplay0 variable
        /// </summary>
        private string _privateDisplay0 = default;

        /// <summary>
        /// _PrivateDisplay1 variable
        /// </summary>
        private string _privateDisplay1 = default;

        /// <summary>
        /// _PrivateDisplay2 variable
        /// </summary>
        private string _privateDisplay2 = default;

        /// <summary>
        /// _PrivateDisplay3 variable
        /// </summary>
        private string _privateDisplay3 = default;

        /// <summary>
        /// _PrivateDisplay4 variable
        /// </summary>
        private string _privateDisplay4 = default;

        /// <summary>
        /// _PrivateDisplay5 variable
        /// </summary>
        private string _privateDisplay5 = default;

        /// <summary>
        /// _PrivateDisplay6 variable
        /// </summary>
        private string _privateDisplay6 = default;

        /// <summary>
        /// _PrivateDisplay7 variable
        /// </summary>
        private string _privateDisplay7 = default;

        /// <summary>
        /// _PrivateDisplay8 variable
        /// </summary>
        private string _privateDisplay8 = default;

        /// <summary>
        /// _PrivateDisplay9 variable
        /// </summary>
        private string _privateDisplay9 = default;

        /// <summary>
        /// _ActionType0 variable
        /// </summary>
        private string _actionType0 = default;

        /// <summary>
        /// _ActionType1 variable
        /// </summary>
        private string _actionType1 = default;

        /// <summary>
        /// _ActionType2 variable
        /// </summary>
        private string _actionType2 = default;

        /// <summary>
        /// _ActionType3 variable
        /// </summary>
        private string _actionType3 = default;

        /// <summary>
        /// _ActionType4 variable
        /// </summary>
        private string _actionType4 = default;

        /// <summary>
        /// _ActionType5 variable
        /// </summary>
        private string _actionType5 = default;

        /// <summary>
        /// _ActionType6 variable
        /// </summary>
        private string _actionType6 = default;

        /// <summary>
        /// _ActionType7 variable
        /// </summary>
        private string _actionType7 = default;

        /// <summary>
        /// _ActionType8 variable
        /// </summary>
        private string _actionType8 = default;

        /// <summary>
        /// _ActionType9 variable
        /// </summary>
        private string _actionType9 = default;

        /// <summary>
        /// _Action0 variable
        /// </summary>
        private string _action0 = default;

        /// <summary>
        /// _Action1 variable
        /// </summary>
        private string _action1 = default;

        /// <summary>
        /// _Action2 variable
        /// </summary>
        private string _action2 = default;

        /// <summary>
        /// _Action3 variable
        /// </summary>
        private string _action3 = default;

        /// <summary>
        /// _Action4 variable
        /// </summary>
        private string _action4 = default;

        /// <summary>
        /// _Action5 variable
        /// </summary>
        private string _action5 = default;

        /// <summary>
        /// _Action6 variable
        /// </summary>
        private string _action6 = default;

        /// <summary>
        /// _Action7 variable
        /// </summary>
        private string _action7 = default;

        /// <summary>
        /// _Action8 variable
        /// </summary>
        private string _action8 = default;

        /// <summary>
        /// _Action9 variable
        /// </summary>
        private string _action9 = default;

        /// <summary>
        /// _User variable
        /// </summary>
        private string _user = default;

        /// <summary>
        /// _AssociatedDirectoryGuid variable
        /// </summary>
        private string _associatedDirectoryGuid = default;

        /// <summary>
        /// _Token variable
        /// </summary>
        private string _token = default;

        /// <summary>
        /// _NormalizeNumber variable
        /// </summary>
        private bool _normalizeNumber = default;

        /// <summary>
        /// _InvertName variable
        /// </summary>
        private bool _invertName = default;

        /// <summary>
        /// _Filter variable
        /// </summary>
        private string _filter = default;

        /// <summary>
        /// _PageSize variable
        /// </summary>
        private int _pageSize = default;

        /// <summary>
        /// _SizeLimit variable
        /// </summary>
        private int _sizeLimit = default;

        /// <summary>
        /// _DirectoryName variable
        /// </summary>
        private string _directoryName = default;

        /// <summary>
        /// _DirectoryGuid variable
        /// </summary>
        private string _directoryGuid = default;

        /// <summary>
        /// _PrecisionSoundexValue variable
        /// </summary>
        private int _precisionSoundexValue = default;

        /// <summary>
        /// _PrecisionLivenshteinValue variable
        /// </summary>
        private int _precisionLivenshteinValue = default;

        /// <summary>
        /// _PrecisionLivenshteinPercent variable
        /// </summary>
        private double _precisionLivenshteinPercent = default;

        /// <summary>
        /// _Select variable
        /// </summary>
        private string _select = default;

        /// <summary>
        /// _Picture variable
        /// </summary>
        private string _picture = default;

        /// <summary>
        /// Picture property
        /// </summary>
        public string Picture
        {
            //V4Compliant
            set { this._picture = value; }
            get { return this._picture; }
        }

        /// <summary>
        /// Guid property
        /// </summary>
        public string Guid
        {
            //V4Compliant
            set
            { this.Select = value; this._guid = value; }
            // Every search-field setter below also appends its value to Select. When the XML
            // serializer fills this object, Select is built in the order the elements arrive.
            get { return this._guid; }
        }

        /// <summary>
        /// ContactLastName property
        /// </summary>
        public string ContactLastName
        {
            //V4Compliant
            set
            { this.Select = value; this._contactLastName = value; }
            get { return this._contactLastName; }
        }

        /// <summary>
        /// ContactFirstName property
        /// </summary>
        public string ContactFirstName
        {
            //V4Compliant
            set
            { this.Select = value; this._contactFirstName = value; }
            get { return this._contactFirstName; }
        }

        /// <summary>
        /// Company property
        /// </summary>
        public string Company
        {
            //V4Compliant
            set
            { this.Select = value; this._company = value; }
            get { return this._company; }
        }

        /// <summary>
        /// DtmfLastName property
        /// </summary>
        public string DtmfContactLastName
        {
            //V4Compliant
            set
            { this.Select = value; this._dtmfContactLastName = value; }
            get { return this._dtmfContactLastName; }
        }

        /// <summary>
        /// DtmfFirstName property
        /// </summary>
        public string DtmfContactFirstName
        {
            //V4Compliant
            set
            { this.Select = value; this._dtmfContactFirstName = value; }
            get { return this._dtmfContactFirstName; }
        }

        /// <summary>
        /// AssistantPhone property
        /// </summary>
        public string AssistantPhone
        {
            //V4Compliant
            set
            { this.Select = value; this._assistantPhone = value; }
            get { return this._assistantPhone; }
        }

        /// <summary>
        /// AssistantRedList property
        /// </summary>
        public string AssistantRedList
        {
            //V4Compliant
            set
            { this.Select = value; this._assistantRedList = value; }
            get { return this._assistantRedList; }
        }

        /// <summary>
        /// StandardPhone property
        /// </summary>
        public string StandardPhone
        {
            //V4Compliant
            set
            { this.Select = value; this._standardPhone = value; }
            get { return this._standardPhone; }
        }

        /// <summary>
        /// StandardRedList property
        /// </summary>
        public string StandardRedList
        {
            //V4Compliant
            set
            { this.Select = value; this._standardRedList = value; }
            get { return this._standardRedList; }
        }

        /// <summary>
        /// ProfessionalPhone property
        /// </summary>
        public string ProfessionalPhone
        {
            //V4Compliant
            set
            { this.Select = value; this._professionalPhone = value; }
            get { return this._professionalPhone; }
        }

        /// <summary>
        /// ProfessionalRedList property
        /// </summary>
        public string ProfessionalRedList
        {
            //V4Compliant
            set
            { this.Select = value; this._professionalRedList = value; }
            get { return this._professionalRedList; }
        }

        /// <summary>
        /// GsmPhone property
        /// </summary>
        public string GsmPhone
        {
            //V4Compliant
            set
            { this.Select = value; this._gsmPhone = value; }
            get { return this._gsmPhone; }
        }

        /// <summary>
        /// GsmRedList property
        /// </summary>
        public string GsmRedList
        {
            //V4Compliant
            set
            { this.Select = value; this._gsmRedList = value; }
            get { return this._gsmRedList; }
        }

        /// <summary>
        /// PersonalPhone property
        /// </summary>
        public string PersonalPhone
        {
            //V4Compliant
            set
            { this.Select = value; this._personalPhone = value; }
            get { return this._personalPhone; }
        }

        /// <summary>
        /// PersonalRedList property
        /// </summary>
        public string PersonalRedList
        {
            //V4Compliant
            set
            { this.Select = value; this._personalRedList = value; }
            get { return this._personalRedList; }
        }

        /// <summary>
        /// Mail1 property
        /// </summary>
        public string Mail1
        {
            //V4Compliant
            set
            { this.Select = value; this._mail1 = value; }
            get { return this._mail1; }
        }

        /// <summary>
        /// Mail2 property
        /// </summary>
        public string Mail2
        {
            //V4Compliant
            set
            { this.Select = value; this._mail2 = value; }
            get { return this._mail2; }
        }

        /// <summary>
        /// Url property
        /// </summary>
        public string Url
        {
            //V4Compliant
            set
            { this.Select = value; this._url = value; }
            get { return this._url; }
        }

        /// <summary>
        /// Private0 property
        /// </summary>
        public string Private0
        {
            //V4Compliant
            set
            { this.Select = value; this._private0 = value; }
            get { return this._private0; }
        }

        /// <summary>
        /// Private1 property
        /// </summary>
        public string Private1
        {
            //V4Compliant
            set
            { this.Select = value; this._private1 = value; }
            get { return this._private1; }
        }

        /// <summary>
        /// Private2 property
        /// </summary>
        public string Private2
        {
            //V4Compliant
            set
            { this.Select = value; this._private2 = value; }
            get { return this._private2; }
        }

        /// <summary>
        /// Private3 property
        /// </summary>
        public string Private3
        {
            //V4Compliant
            set
            { this.Select = value; this._private3 = value; }
            get { return this._private3; }
        }

        /// <summary>
        /// Private4 property
        /// </summary>
        public string Private4
        {
            //V4Compliant
            set
            { this.Select = value; this._private4 = value; }
            get { return this._private4; }
        }

        /// <summary>
        /// Private5 property
        /// </summary>
        public string Private5
        {
            //V4Compliant
            set
            { this.Select = value; this._private5 = value; }
            get { return this._private5; }
        }

        /// <summary>
        /// Private6 property
        /// </summary>
        public string Private6
        {
            //V4Compliant
            set
            { this.Select = value; this._private6 = value; }
            get { return this._private6; }
        }

        /// <summary>
        /// Private7 property
        /// </summary>
        public string Private7
        {
            //V4Compliant
            set
            { this.Select = value; this._private7 = value; }
            get { return this._private7; }
        }

        /// <summary>
        /// Private8 property
        /// </summary>
        public string Private8
        {
            //V4Compliant
            set
            { this.Select = value; this._private8 = value; }
            get { return this._private8; }
        }

        /// <summary>
        /// Private9 property
        /// </summary>
        public string Private9
        {
            //V4Compliant
            set
            { this.Select = value; this._private9 = value; }
            get { return this._private9; }
        }

        /// <summary>
        /// User property
        /// </summary>
        public string User
        {
            //V4Compliant
            set
            { this.Select = value; this._user = value; }
            get { return this._user; }
        }

        /// <summary>
        /// AssociatedDirectoryGuid property
        /// </summary>
        public string AssociatedDirectoryGuid
        {
            //V4Compliant
            set
            { this._associatedDirectoryGuid = value; }
            // This setter does not feed Select, unlike the contact and directory fields.
            get { return this._associatedDirectoryGuid; }
        }

        /// <summary>
        /// Token property
        /// </summary>
        public string Token
        {
            //V4Compliant
            set
            { this._token = value; }
            // This setter does not feed Select.
            get { return this._token; }
        }

        /// <summary>
        /// NormalizeNumber property
        /// </summary>
        public bool NormalizeNumber
        {
            //V4Compliant
            set
            { this._normalizeNumber = value; }
            // This is an option flag, so it is kept out of Select.
            get { return this._normalizeNumber; }
        }

        /// <summary>
        /// InvertName property
        /// </summary>
        public bool InvertName
        {
            //V4Compliant
            set
            { this._invertName = value; }
            // This is an option flag, so it is kept out of Select.
            get { return this._invertName; }
        }

        /// <summary>
        /// DirectoryName property
        /// </summary>
        public string DirectoryName
        {
            //V4Compliant
            set
            { this.Select = value; this._directoryName = value; }
            // The directory fields feed Select just like the contact fields do.
            get { return this._directoryName; }
        }

        /// <summary>
        /// DirectoryGuid property
        /// </summary>
        public string DirectoryGuid
        {
            //V4Compliant
            set
            { this.Select = value; this._directoryGuid = value; }
            get { return this._directoryGuid; }
        }

        /// <summary>
        /// PrivateDisplay0 property
        /// </summary>
        public string PrivateDisplay0
        {
            //V4Compliant
            set
            { this._privateDisplay0 = value; }
            // The display and action slots do not feed Select.
            get { return this._privateDisplay0; }
        }

        /// <summary>
        /// PrivateDisplay1 property
        /// </summary>
        public string PrivateDisplay1
        {
            //V4Compliant
            set
            { this._privateDisplay1 = value; }
            get { return this._privateDisplay1; }
        }

        /// <summary>
        /// PrivateDisplay2 property
        /// </summary>
        public string PrivateDisplay2
        {
            //V4Compliant
            set
            { this._privateDisplay2 = value; }
            get { return this._privateDisplay2; }
        }

        /// <summary>
        /// PrivateDisplay3 property
        /// </summary>
        public string PrivateDisplay3
        {
            //V4Compliant
            set
            { this._privateDisplay3 = value; }
            get { return this._privateDisplay3; }
        }

        /// <summary>
        /// PrivateDisplay4 property
        /// </summary>
        public string PrivateDisplay4
        {
            //V4Compliant
            set
            { this._privateDisplay4 = value; }
            get { return this._privateDisplay4; }
        }

        /// <summary>
        /// PrivateDisplay5 property
        /// </summary>
        public string PrivateDisplay5
        {
            //V4Compliant
            set
            { this._privateDisplay5 = value; }
            get { return this._privateDisplay5; }
        }

        /// <summary>
        /// PrivateDisplay6 property
        /// </summary>
        public string PrivateDisplay6
        {
            //V4Compliant
            set
            { this._privateDisplay6 = value; }
            get { return this._privateDisplay6; }
        }

        /// <summary>
        /// PrivateDisplay7 property
        /// </summary>
        public string PrivateDisplay7
        {
            //V4Compliant
            set
            { this._privateDisplay7 = value; }
            get { return this._privateDisplay7; }
        }

        /// <summary>
        /// PrivateDisplay8 property
        /// </summary>
        public string PrivateDisplay8
        {
            //V4Compliant
            set
            { this._privateDisplay8 = value; }
            get { return this._privateDisplay8; }
        }

        /// <summary>
        /// PrivateDisplay9 property
        /// </summary>
        public string PrivateDisplay9
        {
            //V4Compliant
            set
            { this._privateDisplay9 = value; }
            get { return this._privateDisplay9; }
        }

        /// <summary>
        /// ActionType0 property
        /// </summary>
        public virtual string ActionType0
        {
            //V4Compliant
            set
            { this._actionType0 = value; }
            get { return this._actionType0; }
        }

        /// <summary>
        /// ActionType1 property
        /// </summary>
        public virtual string ActionType1
        {
            //V4Compliant
            set
            { this._actionType1 = value; }
            get { return this._actionType1; }
        }

        /// <summary>
        /// ActionType2 property
        /// </summary>
        public virtual string ActionType2
        {
            //V4Compliant
            set
            { this._actionType2 = value; }
            get { return this._actionType2; }
        }

        /// <summary>
        /// ActionType3 property
        /// </summary>
        public virtual string ActionType3
        {
            //V4Compliant
            set
            { this._actionType3 = value; }
            get { return this._actionType3; }
        }

        /// <summary>
        /// ActionType4 property
        /// </summary>
        public virtual string ActionType4
        {
            //V4Compliant
            set
            { this._actionType4 = value; }
            get { return this._actionType4; }
        }

        /// <summary>
        /// ActionType5 property
        /// </summary>
        public virtual string ActionType5
        {
            //V4Compliant
            set
            { this._actionType5 = value; }
            get { return this._actionType5; }
        }

        /// <summary>
        /// ActionType6 property
        /// </summary>
        public virtual string ActionType6
        {
            //V4Compliant
            set
            { this._actionType6 = value; }
            get { return this._actionType6; }
        }

        /// <summary>
        /// ActionType7 property
        /// </summary>
        public virtual string ActionType7
        {
            //V4Compliant
            set
            { this._actionType7 = value; }
            get { return this._actionType7; }
        }

        /// <summary>
        /// ActionType8 property
        /// </summary>
        public virtual string ActionType8
        {
            //V4Compliant
            set
            { this._actionType8 = value; }
            get { return this._actionType8; }
        }

        /// <summary>
        /// ActionType9 property
        /// </summary>
        public virtual string ActionType9
        {
            //V4Compliant
            set
            { this._actionType9 = value; }
            get { return this._actionType9; }
        }

        /// <summary>
        /// Action0 property
        /// </summary>
        public virtual string Action0
        {
            //V4Compliant
            set
            { this._action0 = value; }
            get { return this._action0; }
        }

        /// <summary>
        /// Action1 property
        /// </summary>
        public virtual string Action1
        {
            //V4Compliant
            set
            { this._action1 = value; }
            get { return this._action1; }
        }

        /// <summary>
        /// Action2 property
        /// </summary>
        public virtual string Action2
        {
            //V4Compliant
            set
            { this._action2 = value; }
            get { return this._action2; }
        }

        /// <summary>
        /// Action3 property
        /// </summary>
        public virtual string Action3
        {
            //V4Compliant
            set
            { this._action3 = value; }
            get { return this._action3; }
        }

        /// <summary>
        /// Action4 property
        /// </summary>
        public virtual string Action4
        {
            //V4Compliant
            set
            { this._action4 = value; }
            get { return this._action4; }
        }

        /// <summary>
        /// Action5 property
        /// </summary>
        public virtual string Action5
        {
            //V4Compliant
            set
            { this._action5 = value; }
            get { return this._action5; }
        }

        /// <summary>
        /// Action6 property
        /// </summary>
        public virtual string Action6
        {
            //V4Compliant
            set
            { this._action6 = value; }
            get { return this._action6; }
        }

        /// <summary>
        /// Action7 property
        /// </summary>
        public virtual string Action7
        {
            //V4Compliant
            set
            { this._action7 = value; }
            get { return this._action7; }
        }

        /// <summary>
        /// Action8 property
        /// </summary>
        public virtual string Action8
        {
            //V4Compliant
            set
            { this._action8 = value; }
            get { return this._action8; }
        }

        /// <summary>
        /// Action9 property
        /// </summary>
        public virtual string Action9
        {
            //V4Compliant
            set
            { this._action9 = value; }
            get { return this._action9; }
        }

        /// <summary>
        /// Filter property
        /// </summary>
        public string Filter
        {
            //V4Compliant
            set
            { this._filter = value; }
            // Filter is stored as given and is kept apart from Select.
            get { return this._filter; }
        }

        /// <summary>
        /// PageSize property
        /// </summary>
        public int PageSize
        {
            //V4Compliant
            set
            { this._pageSize = value; }
            // This is stored without range checks, so zero or negative values pass through
            // unchanged.
            get { return this._pageSize; }
        }

        /// <summary>
        /// SizeLimit property
        /// </summary>
        public int SizeLimit
        {
            //V4Compliant
            set
            { this._sizeLimit = value; }
            // This is stored without range checks, so zero or negative values pass through
            // unchanged.
            get { return this._sizeLimit; }
        }

        /// <summary>
        /// Select property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Select
        {
            //V4Compliant
            set
            {
                // The comma goes in only when both the list so far and the new value are
                // non-empty. Null or empty values therefore never leave stray separators. For
                // example, setting "Smith" and then "Acme" gives "Smith,Acme".
                if (!String.IsNullOrEmpty(this._select) && !String.IsNullOrEmpty(value))
                    this._select += ",";

                // Appending a null or empty value leaves the string unchanged. There is no way to
                // clear or replace Select: setting the same field twice adds its value twice.
                this._select += value;
            }
            // This stays null until a non-empty value is appended. It holds the values, not the
            // field names, in the order their setters ran.
            get { return this._select; }
        }

        /// <summary>
        /// PrecisionSoundexValue property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int PrecisionSoundexValue
        {
            //V4Compliant
            set
            { this._precisionSoundexValue = value; }
            // This is marked XmlIgnore, so it is neither sent nor received over XML. It has to be
            // set in code.
            get { return this._precisionSoundexValue; }
        }

        /// <summary>
        /// PrecisionLivenshteinValue property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int PrecisionLivenshteinValue
        {
            //V4Compliant
            set
            { this._precisionLivenshteinValue = value; }
            // This is marked XmlIgnore, so it is neither sent nor received over XML.
            get { return this._precisionLivenshteinValue; }
        }

        /// <summary>
        /// PrecisionLivenshteinPercent property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double PrecisionLivenshteinPercent
        {
            //V4Compliant
            set
            { this._precisionLivenshteinPercent = value; }
            // This is stored as a double with no bounds check.
            get { return this._precisionLivenshteinPercent; }
        }
        #endregion
    }
}
