/*
 * Holds the contact filters of one rule list and keeps their DomainGuid in step with its own.
 * ListDBToListCRuleContact wraps database rows as filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace V3
{
    /// <summary>
    /// The contact filters of one list of a rule (include or exclude), for the rule's user and domain.
    /// </summary>
    public class CRuleFilterList
    {
        private CRuleContacts[] _ruleContacts;
        private string _domainGuid;
        private string _userGuid;

        /// <summary>
        /// The array is stored as given, so this list and the caller share it.
        /// </summary>
        public CRuleFilterList(CRuleContacts[] ruleContacts)
        {
            _ruleContacts = ruleContacts;
        }

        #region Prop
        public CRuleContacts[] RuleContacts {
            get { return _ruleContacts; }
        }
        public string DomainGuid {
            get { return _domainGuid; }
            // Copies the domain to every filter in the array at that moment; a filter put in the
            // array later does not get it.
            set { _domainGuid = value; if (_ruleContacts != null) foreach (CRuleContacts rc in _ruleContacts) rc.DomainGuid = value; }
        }
        public string UserGuid {
            get { return _userGuid; }
            set { _userGuid = value; }
        }
        #endregion

        /// <summary>
        /// Each row gets its own wrapper, and the order of the rows is kept.
        /// </summary>
        public static List<CRuleContacts> ListDBToListCRuleContact(List<CDatabaseRulesContacts> dbRulesContacts)
        {
            return dbRulesContacts.Select(db => new CRuleContacts(db)).ToList();
        }
    }
}
