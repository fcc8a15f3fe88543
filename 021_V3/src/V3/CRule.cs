/*
 * Wraps one rule record (CDatabaseAppRule) for the rule engine. Most properties read and write
 * straight through to that record, so it is the single store for a rule's scalar fields. The date
 * range and the forward action are richer objects: a setter flattens them into record fields, and
 * a getter rebuilds them lazily from those fields once and then caches them. The include and
 * exclude contact filters are held only in this object, not in the record. Every constructor
 * creates or adopts the record before any property is touched, because the pass-through setters
 * dereference it.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;
using TWS_Logger;
using TWS_Context;
using TWS_Database;
using TWS_Factory;

namespace V3
{
    public partial class CRule
    {
        #region Fields

        private String _guid;
        private String _appShortName;
        private String _domainGuid;
        private String _userGuid;
        private String _name;
        private ERuleActivationState _activationState;
        private Int32 _priority;
        /// <summary>
        /// Cache for RangeDate. It is built from the record on first read while null, and the
        /// setter replaces it.
        /// </summary>
        private CRuleRangeDate _rgeDate;

        /// <summary>
        /// Cache for ForwardAction, kept the same way as _rgeDate.
        /// </summary>
        private CRuleForwardAction _fwdAction;

        private ERuleType _ruleType;
        private ECallDirectionType _callDir;

        private CRuleFilterList _list_include;
        private CRuleFilterList _list_exclude;

        private string _publicGuid;

        private string _XtendedParameter;

        /// <summary>
        /// Set by the Priority setter; see there for the range it tests.
        /// </summary>
        private bool _isPriorityMax;

        /// <summary>
        /// Backing record. Every constructor assigns it first, since the pass-through properties
        /// dereference it without a null check.
        /// </summary>
        private CDatabaseAppRule _dbRule;
        #endregion

        #region Properties

        public String Guid
        {
            set { _dbRule.Guid = value; }
            get
            {
                return _dbRule.Guid;
            }
        }
        public String ApplicationShortName
        {
            // Stores the short name and, when a record exists, maps it to the record's application
            // guid so the two stay paired.
            set { _appShortName = value; if (_dbRule != null) _dbRule.ApplicationGuid = CTwsApplicationsGuids.Get(_appShortName); }
            get
            {
                // When no short name was set, recovers it lazily from the record's application
                // guid and caches the parsed value in _appShortName.
                if (_appShortName == null || _appShortName == string.Empty)
                {
                    if (_dbRule != null)
                        _appShortName = CTwsApplicationsGuids.Parse(_dbRule.ApplicationGuid);
                }
                return _appShortName;
            }
        }
        public string UserGuid
        {
            set { _dbRule.UserGuid = value; }
            get { return _dbRule.UserGuid; }
        }
        public String DomainGuid 
        {
            set 
            { 
                _dbRule.DomainGuid = value;
            }
            get 
            { 
                return _dbRule.DomainGuid;
            }
        }
        public Int32 Priority
        {
            get { return _dbRule.Priority; }
            set
            {
                _dbRule.Priority = value;
                // Priorities 1 through 999 mark the rule as max priority: 5 sets true, while 0 or
                // 1000 set false. The flag is recomputed on every assignment, replacing any
                // earlier IsPriorityMax value.
                if (_dbRule.Priority > 0 && _dbRule.Priority < 1000)
                    _isPriorityMax = true;
                else
                    _isPriorityMax = false;
            }
        }
        public String Name
        {
            set { _dbRule.Name = value; }
           get
            {
                return _dbRule.Name;
            }
        }
        public ERuleActivationState ActivationState 
        {
            set { _dbRule.ActivationState = value; }
            get
            {
                return _dbRule.ActivationState;
            }
        }

        public CRuleRangeDate RangeDate
        {
            set 
            { 
                // The value must be non-null. Its fields are copied into the record, with times
                // stored as milliseconds since midnight and days as the summed bit code.
                _rgeDate = value;

                _dbRule.Instant = _rgeDate.Instant;
                _dbRule.DateStart = _rgeDate.DateStart;
                _dbRule.DateEnd = _rgeDate.DateEnd;
                _dbRule.TimeStart = _rgeDate.TimeStartInMSecond;
                _dbRule.TimeEnd = _rgeDate.TimeEndInMSecond;
                _dbRule.Days = _rgeDate.DaysInInt;
            }
            get 
            {
                // Built only while no cached object exists, so later direct edits to the record's
                // date fields are not seen through this property.
                if (_rgeDate == null && _dbRule != null)
                    _rgeDate = new CRuleRangeDate(_dbRule.Instant, _dbRule.DateStart, _dbRule.DateEnd, _dbRule.TimeStart, _dbRule.TimeEnd, _dbRule.Days);
                return _rgeDate;
            }
        }

        public ERuleType RuleType
        {
            get { return _dbRule.RulesType; }
            set { _dbRule.RulesType = value; }
        }
        public ECallDirectionType CallDirection
        {
            // Rules whose short name is "TWS-RUL" always get Everybody, whatever the value, so
            // ApplicationShortName must be set first for the override to apply.
            set { _dbRule.CallDirection = ApplicationShortName == "TWS-RUL"? ECallDirectionType.Everybody: value; }
            get
            {
                return _dbRule.CallDirection;
            }
        }

        public CRuleForwardAction ForwardAction
        {
            get
            {
                // Built from the record's six forward fields on first read, then cached like
                // RangeDate.
                if (_fwdAction == null && _dbRule != null)
                    _fwdAction = new CRuleForwardAction(_dbRule.ForwardToVoiceMail, _dbRule.ForwardNumber, _dbRule.ForwardAnnouncementGuid, _dbRule.ForwardContactGuid, _dbRule.ForwardPhoneType, _dbRule.ForwardType);
                return _fwdAction;
            }
            set
            {
                // As with RangeDate, the value must be non-null. All six forward fields are copied
                // into the record.
                _fwdAction = value;
                _dbRule.ForwardAnnouncementGuid = _fwdAction.ForwardAnnouncementGuid;
                _dbRule.ForwardContactGuid = _fwdAction.ForwardContactGuid;
                _dbRule.ForwardNumber = _fwdAction.ForwardNumber;
                _dbRule.ForwardPhoneType = _fwdAction.ForwardPhoneType;
                _dbRule.ForwardToVoiceMail = _fwdAction.ForwardToVoiceMail;
                _dbRule.ForwardType = _fwdAction.ForwardType;
            }
        }
        public CRuleContacts[] IncludeContactsList
        {
            set
            {
                // Unlike the constructors, this setter leaves the new list's DomainGuid and
                // UserGuid unset.
                _list_include = new CRuleFilterList(value);
            }
            get
            {
                // Returns null when the list was never set.
                if (_list_include != null)
                    return _list_include.RuleContacts;
                else
                    return null;
            }
        }

        public CRuleContacts[] ExcludeContactsList
        {
            set
            {
                _list_exclude = new CRuleFilterList(value);
            }
            get
            {
                if (_list_exclude != null)
                    return _list_exclude.RuleContacts;
                else
                    return null;
            }
        }

        public string PublicGuid
        {
            set { _dbRule.PublicIdentifier = value; }
            get { return _dbRule.PublicIdentifier; }
        }

        public bool IsPriorityMax
        {
            // Overrides the flag derived from Priority until Priority is assigned again.
            set { _isPriorityMax = value; }
            get { return _isPriorityMax; }
        }
        #endregion

        #region Contructors & destructor

        public CRule()
        {
            // Starts with an empty record so every pass-through setter can be used right away.
            _dbRule = new CDatabaseAppRule();
        }
        /// <summary>
        /// Guid writes to the database record and not to _guid, so _guid is set separately before Get.
        /// </summary>
        public CRule(string guid)
        {
            _dbRule = new CDatabaseAppRule();
            Guid = guid;
            _guid = guid;
            Get(_guid);
        }

        public CRule(String appShortName, string domainGuid, string userGuid, string name, ERuleActivationState activationState, Int32 priority, ERuleType ruleType, ECallDirectionType callDirection, Int32 instant, DateTime dateStart,
                        DateTime dateEnd, Int32 timeStart, Int32 timeEnd, Int32 days, Boolean fwdToVoiceMail, String fwdNber,
                        String fwdAnnouncementGuid, String fwdContactGuid, EDirectoryPhoneType fwdPhoneType, EForwardType fwdType,
                        string publicIdentifier,
                        CRuleContacts[] contactListInc, CRuleContacts[] contactListExc)
        {
            // The record is created first. ApplicationShortName is then set before CallDirection
            // so the "TWS-RUL" check in both places sees the short name.
            _dbRule = new CDatabaseAppRule();
            ApplicationShortName = appShortName;
            DomainGuid = domainGuid;
            UserGuid = userGuid;
            Name = name;
            ActivationState = activationState;
            Priority = priority;
            RuleType = ruleType;
            CallDirection = (appShortName == "TWS-RUL") ? ECallDirectionType.Everybody : callDirection;
            RangeDate = new CRuleRangeDate(instant, dateStart, dateEnd, timeStart, timeEnd, days);
            ForwardAction = new CRuleForwardAction(fwdToVoiceMail, fwdNber, fwdAnnouncementGuid, fwdContactGuid, fwdPhoneType, fwdType);

            // Each filter list carries the rule's domain and user guids, taken from the arguments
            // rather than from the record.
            _list_include = new CRuleFilterList(contactListInc);
            _list_include.DomainGuid = domainGuid;
            _list_include.UserGuid = userGuid;

            _list_exclude = new CRuleFilterList(contactListExc);
            _list_exclude.DomainGuid = domainGuid;
            _list_exclude.UserGuid = userGuid;
            PublicGuid = publicIdentifier;
        }

        public CRule(CDatabaseAppRule dbRule)
        {
            DateTime dtStartInc;
            TimeSpan ts = new TimeSpan();
            // The passed record itself becomes the backing store, so the setters below and any
            // later property changes write into it.
            _dbRule = dbRule;

            // Assigning through the setters builds the cached objects and writes the same values
            // back into the record.
            RangeDate = new CRuleRangeDate(dbRule.Instant, dbRule.DateStart, dbRule.DateEnd, dbRule.TimeStart, dbRule.TimeEnd, dbRule.Days);
            ForwardAction = new CRuleForwardAction(dbRule.ForwardToVoiceMail, dbRule.ForwardNumber, dbRule.ForwardAnnouncementGuid, dbRule.ForwardContactGuid, dbRule.ForwardPhoneType, dbRule.ForwardType);
            
            // Re-assigned only so that _isPriorityMax is computed from the stored priority.
            Priority = dbRule.Priority;

            /// récupération des listes de contacts des useGuid
            List<CRuleContacts> lst = CRuleFilterList.ListDBToListCRuleContact(new List<CDatabaseRulesContacts>(dbRule.RuleContactsInclude));

            // Times only the conversion of the include list into a CRuleFilterList. The duration
            // is traced at the end of the constructor.
            dtStartInc = DateTime.Now;
            _list_include = new CRuleFilterList(lst.ToArray());
            DateTime dtEndInc = DateTime.Now;
            
            if (_list_include != null)
            {
                _list_include.DomainGuid = dbRule.DomainGuid;
                _list_include.UserGuid = dbRule.UserGuid;
            }

            // The exclude contacts are copied into a new list before conversion, like the include
            // contacts. Both filter lists then get the record's domain and user guids.
            lst = CRuleFilterList.ListDBToListCRuleContact(new List<CDatabaseRulesContacts>(dbRule.RuleContactsExclude));
            _list_exclude = new CRuleFilterList(lst.ToArray());
            if (_list_exclude != null)
            {
                _list_exclude.DomainGuid = dbRule.DomainGuid;
                _list_exclude.UserGuid = dbRule.UserGuid;
            }

            ts = dtEndInc - dtStartInc;
            ClTrace.WriteLine("CRule->CRule(DBRule) - inc contacts constructor does " + ts.TotalMilliseconds.ToString() + " msec");
        }

        #endregion

        #region Public Methods

        public Boolean IsApplicable(DateTime dt, string numberOfUser, string numberOfUser2, ENumMapNumberType userNumberType, EDirectoryPhoneType contactPhoneType, bool resolveConflict)
        {
            // Checks with an empty user guid and Everybody as the call direction, delegating to
            // the full overload.
            return IsApplicable(String.Empty, dt, numberOfUser, numberOfUser2, userNumberType, contactPhoneType, ECallDirectionType.Everybody, resolveConflict);
        }

        public Boolean IsApplicable(string userGuid, DateTime dt, string numberOfUser, string numberOfUser2, ENumMapNumberType userNumberType, EDirectoryPhoneType contactPhoneType, bool resolveConflict)
        {
            // Like the overload above but passes the given user guid; the direction is still
            // Everybody.
            return IsApplicable(userGuid, dt, numberOfUser, numberOfUser2, userNumberType, contactPhoneType, ECallDirectionType.Everybody, resolveConflict);
        }

        #endregion

    }
}
