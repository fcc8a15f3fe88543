using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using TWS_Database;
using TWS_Constants;

namespace V3
{
    /// <summary>
    /// Summary description for CDatabaseAppRule.
    /// </summary>
    public class CDatabaseAppRule : CDatabaseMain
    {
        #region Fields

        /// <summary>
        /// _ruleGuid variable
        /// </summary>
        private string _ruleGuid = default;

        /// <summary>
        /// _domainGuid variable
        /// </summary>
        private string _domainGuid = default;

        /// <summary>
        /// _userGuid variable
        /// </summary>
        private string _userGuid = default;

        /// <summary>
        /// _appGuid variable
        /// </summary>
        private string _appGuid = default;

        /// <summary>
        /// _name variable
        /// </summary>
        private string _name = default;

        /// <summary>
        /// _publicIdentifier variable
        /// Store the guid of master userphones if the userphone is public or empty string
        /// </summary>
        private string _publicIdentifier = default;

        /// <summary>
        /// _rulesType variable
        /// Rule type
        /// </summary>
        private TWS_Constants.ERuleType _rulesType = default;

        /// <summary>
        /// _callDir variable
        /// </summary>
        private TWS_Constants.ECallDirectionType _callDir = default;

        /// <summary>
        /// _priority variable
        /// </summary>
        private int _priority = default;

        /// <summary>
        /// _activationState variable
        /// </summary>
        private TWS_Constants.ERuleActivationState _activationState = default;

        /// <summary>
        /// _forwardToVoiceMail variable
        /// </summary>
        private bool _forwardToVoiceMail = default;

        /// <summary>
        /// _forwardNumber variable
        /// Forward number if ForwardType enumeration = ari_forward_number_redlist
        /// </summary>
        private string _forwardNumber = default;

        /// <summary>
        /// _forwardType variable
        /// Forward set to :
        /// </summary>
        private TWS_Constants.EForwardType _forwardType = default;

        /// <summary>
        /// _forwardPhoneType variable
        /// Forward to contact phone type
        /// </summary>
        private TWS_Constants.EDirectoryPhoneType _forwardPhoneType = default;

        /// <summary>
        /// _contactGuid variable
        /// Forward to contact guid selected in the contacs list
        /// </summary>
        private string _forwardContactGuid = default;

        /// <summary>
        /// _forwardAnnouncementGuid variable
        /// </summary>
        private string _forwardAnnouncementGuid = default;

        /// <summary>
        /// _instant variable
        /// Instant option ( Now / For / Never )
        /// </summary>
        private int _instant = default;

        /// <summary>
        /// _dateStart variable
        /// </summary>
        private DateTime _dateStart = default;

        /// <summary>
        /// _dateEnd variable
        /// </summary>
        private DateTime _dateEnd = default;

        /// <summary>
        /// _timeStart variable
        /// </summary>
        private int _timeStart = default;

        /// <summary>
        /// _timeEnd variable
        /// </summary>
        private int _timeEnd = default;

        /// <summary>
        /// _days variable
        /// </summary>
        private int _days = default;

        /// <summary>
        /// _ruleContactsInclude variable
        /// </summary>
        private IList<CDatabaseRulesContacts> _ruleContactsInclude = default;

        /// <summary>
        /// _ruleContactsExclude variable
        /// </summary>
        private IList<CDatabaseRulesContacts> _ruleContactsExclude = default;

        /// <summary>
        /// _lastTimeModified variable
        /// </summary>
        private DateTime _lastTimeModified = default;
        #endregion

        /// <summary>
        /// Guid property
        /// </summary>
        public virtual string Guid
        {
            //V4Compliant
            set
            { _ruleGuid = value; }
            // The backing field is _ruleGuid, not a field named _guid.
            get { return _ruleGuid; }
        }

        /// <summary>
        /// UserGuid property
        /// </summary>
        public virtual string UserGuid
        {
            //V4Compliant
            set
            { _userGuid = value; }
            get { return _userGuid; }
        }

        /// <summary>
        /// DomainGuid property
        /// </summary>
        public virtual string DomainGuid
        {
            //V4Compliant
            set
            { _domainGuid = value; }
            get { return _domainGuid; }
        }

        /// <summary>
        /// ApplicationGuid property
        /// </summary>
        public virtual string ApplicationGuid
        {
            //V4Compliant
            set
            { _appGuid = value; }
            // The property name differs from its field (_appGuid).
            get { return _appGuid; }
        }

        /// <summary>
        /// Name property
        /// </summary>
        public virtual string Name
        {
            //V4Compliant
            set
            { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// RulesType property
        /// Rule type
        /// </summary>
        public virtual TWS_Constants.ERuleType RulesType
        {
            //V4Compliant
            set
            { _rulesType = value; }
            get { return _rulesType; }
        }

        /// <summary>
        /// CallDirection property
        /// </summary>
        public virtual TWS_Constants.ECallDirectionType CallDirection
        {
            //V4Compliant
            set
            { _callDir = value; }
            get { return _callDir; }
        }

        /// <summary>
        /// PublicIdentifier property
        /// Store the guid of master userphones if the userphone is public or empty string
        /// </summary>
        public virtual string PublicIdentifier
        {
            //V4Compliant
            set { _publicIdentifier = value; }
            // Null and empty both read as "not public" only if callers treat them alike. Nothing
            // here distinguishes them.
            get { return _publicIdentifier; }
        }

        /// <summary>
        /// Priority property
        /// </summary>
        public virtual int Priority
        {
            //V4Compliant
            set
            { _priority = value; }
            // This is stored unchecked, so duplicate priorities across rules are not prevented
            // here.
            get { return _priority; }
        }

        /// <summary>
        /// ActivationState property
        /// </summary>
        public virtual TWS_Constants.ERuleActivationState ActivationState
        {
            //V4Compliant
            set
            { _activationState = value; }
            get { return _activationState; }
        }

        /// <summary>
        /// ForwardToVoiceMail property
        /// </summary>
        public virtual bool ForwardToVoiceMail
        {
            //V4Compliant
            set
            { _forwardToVoiceMail = value; }
            get { return _forwardToVoiceMail; }
        }

        /// <summary>
        /// ForwardNumber property
        /// Forward number if ForwardType enumeration = ari_forward_number_redlist
        /// </summary>
        public virtual string ForwardNumber
        {
            //V4Compliant
            set
            { _forwardNumber = value; }
            // Used as the target only together with ForwardType, as the field comment describes.
            // It is stored regardless of ForwardType.
            get { return _forwardNumber; }
        }

        /// <summary>
        /// ForwardType property
        /// Forward set to :
        /// </summary>
        public virtual TWS_Constants.EForwardType ForwardType
        {
            //V4Compliant
            set
            { _forwardType = value; }
            get { return _forwardType; }
        }

        /// <summary>
        /// ForwardPhoneType property
        /// Forward to contact phone type
        /// </summary>
        public virtual TWS_Constants.EDirectoryPhoneType ForwardPhoneType
        {
            //V4Compliant
            set
            { _forwardPhoneType = value; }
            get { return _forwardPhoneType; }
        }

        /// <summary>
        /// ContactGuid property
        /// Forward to contact guid selected in the contacs list
        /// </summary>
        public virtual string ForwardContactGuid
        {
            //V4Compliant
            set
            { _forwardContactGuid = value; }
            // The property name differs from its field (_forwardContactGuid).
            get { return _forwardContactGuid; }
        }

        /// <summary>
        /// ForwardAnnouncementGuid property
        /// </summary>
        public virtual string ForwardAnnouncementGuid
        {
            //V4Compliant
            set
            { _forwardAnnouncementGuid = value; }
            get { return _forwardAnnouncementGuid; }
        }

        /// <summary>
        /// Instant property
        /// Instant option ( Now / For / Never )
        /// </summary>
        public virtual int Instant
        {
            //V4Compliant
            set
            { _instant = value; }
            // This is a plain int, so any value is stored, including ones outside the options
            // named above.
            get { return _instant; }
        }

        /// <summary>
        /// DateStart property
        /// </summary>
        public virtual DateTime DateStart
        {
            //V4Compliant
            set
            { _dateStart = value; }
            // The default is DateTime.MinValue until set.
            get { return _dateStart; }
        }

        /// <summary>
        /// DateEnd property
        /// </summary>
        public virtual DateTime DateEnd
        {
            //V4Compliant
            set
            { _dateEnd = value; }
            // There is no check that DateEnd is after DateStart.
            get { return _dateEnd; }
        }

        /// <summary>
        /// TimeStart property
        /// </summary>
        public virtual int TimeStart
        {
            //V4Compliant
            set
            { _timeStart = value; }
            // This is an int without bounds. TimeEnd is not checked against it.
            get { return _timeStart; }
        }

        /// <summary>
        /// TimeEnd property
        /// </summary>
        public virtual int TimeEnd
        {
            //V4Compliant
            set
            { _timeEnd = value; }
            get { return _timeEnd; }
        }

        /// <summary>
        /// Days property
        /// </summary>
        public virtual int Days
        {
            //V4Compliant
            set
            { _days = value; }
            // Stored as an int with no validation.
            get { return _days; }
        }

        /// <summary>
        /// RuleContactsInclude property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual IList<CDatabaseRulesContacts> RuleContactsInclude
        {
            //V4Compliant
            set
            { _ruleContactsInclude = value; }
            // This is excluded from XML, so it is null after deserialization unless it is set in
            // code.
            get { return _ruleContactsInclude; }
        }

        /// <summary>
        /// RuleContactsExclude property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual IList<CDatabaseRulesContacts> RuleContactsExclude
        {
            //V4Compliant
            set
            { _ruleContactsExclude = value; }
            // This is excluded from XML, so it is null after deserialization unless it is set in
            // code.
            get { return _ruleContactsExclude; }
        }

        /// <summary>
        /// LastTimeModified property
        /// </summary>
        public virtual DateTime LastTimeModified
        {
            //V4Compliant
            set
            { _lastTimeModified = value; }
            // Nothing here updates this value automatically when other members change.
            get { return _lastTimeModified; }
        }
    }
}
