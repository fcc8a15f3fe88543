/*
 * Wraps one rule-contact database row. Every property except DomainGuid reads and writes a field
 * of that row, so DBRulesContact always holds the current values. DomainGuid is kept only on this
 * object and is not stored in the row.
 */
using System;
using System.Xml.Serialization;
using TWS_Constants;

namespace V3
{
    /// <summary>
    /// A contact filter of a rule (who a rule includes or excludes), over its database row.
    /// </summary>
    public class CRuleContacts
    {
        private CDatabaseRulesContacts _dbRulesContact;
        private string _domainGuid;

        /// <summary>
        /// Starts with a new, empty row that the properties then fill in.
        /// </summary>
        public CRuleContacts()
        {
            _dbRulesContact = new CDatabaseRulesContacts();
        }

        /// <summary>
        /// The row passed in is kept as is, not copied, so setting a property here changes that
        /// row.
        /// </summary>
        public CRuleContacts(CDatabaseRulesContacts dbRulesContact)
        {
            _dbRulesContact = dbRulesContact;
        }

        #region Prop
        /// <summary>
        /// Left out of XML so that the row's data is written only once, through the properties
        /// below.
        /// </summary>
        [XmlIgnore]
        public CDatabaseRulesContacts DBRulesContact {
            get { return _dbRulesContact; }
        }
        public string ContactGuid {
            get { return _dbRulesContact.RuleContactGuid; }
            set { _dbRulesContact.RuleContactGuid = value; }
        }
        /// <summary>
        /// This is the one property the row does not back; CRuleFilterList.DomainGuid copies its
        /// value here.
        /// </summary>
        public string DomainGuid {
            get { return _domainGuid; }
            set { _domainGuid = value; }
        }
        public string PhoneNumber {
            get { return _dbRulesContact.PhoneNumber; }
            set { _dbRulesContact.PhoneNumber = value; }
        }
        public ERuleSearchType SearchType {
            get { return _dbRulesContact.SearchType; }
            set { _dbRulesContact.SearchType = value; }
        }
        public ERuleContactType ContactType {
            get { return _dbRulesContact.ContactType; }
            set { _dbRulesContact.ContactType = value; }
        }
        public ERuleFilterType FilterType {
            get { return _dbRulesContact.FilterType; }
            set { _dbRulesContact.FilterType = value; }
        }
        public EDirectoryPhoneType ContactPhoneType {
            get { return _dbRulesContact.ContactPhoneType; }
            set { _dbRulesContact.ContactPhoneType = value; }
        }
        #endregion
    }
}
