using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using TWS_Database;

namespace V3
{
    /// <summary>
    /// Summary description for CDialingPlan.
    /// </summary>
    public class CDialingPlan : CDatabaseEmbedded
    {
        #region Fields
        /// <summary>
        /// _guid variable
        /// </summary>
        private string _guid;

        /// <summary>
        /// _domain variable
        /// </summary>
        private CDomain _domain;

        /// <summary>
        /// _internationalPrefix variable
        /// </summary>
        private string _internationalPrefix;

        /// <summary>
        /// _localCountryPrefix variable
        /// </summary>
        private string _localCountryPrefix;

        /// <summary>
        /// _externalPrefix variable
        /// </summary>
        private string _externalPrefix;

        /// <summary>
        /// _addIncoming variable
        /// </summary>
        private string _addIncoming;

        /// <summary>
        /// _removeIncoming variable
        /// </summary>
        private string _removeIncoming;

        /// <summary>
        /// _addOutgoing variable
        /// </summary>
        private string _addOutgoing;

        /// <summary>
        /// _removeOutgoing variable
        /// </summary>
        private string _removeOutgoing;

        /// <summary>
        /// _internalLength variable
        /// </summary>
        private int _internalLength;

        /// <summary>
        /// _internalReverseLength variable
        /// </summary>
        private int _internalReverseLength;

        /// <summary>
        /// _internalPattern variable
        /// </summary>
        private string _internalPattern;

        /// <summary>
        ///	_dialingPlanRules variable
        /// </summary>			
        private IList<CDialingPlanRule> _dialingPlanRules;
        #endregion

        /// <summary>
        /// Guid property
        /// </summary>
        public string Guid
        {
            //V4Compliant
            set { _guid = value; }
            // This is a plain stored value.
            get { return _guid; }
        }

        /// <summary>
        /// Domain property
        /// </summary>
        public CDomain Domain
        {
            //V4Compliant
            set { _domain = value; }
            // A nested object that the XML serializer writes as a child element.
            get { return _domain; }
        }

        /// <summary>
        /// InternationalPrefix property
        /// </summary>
        public string InternationalPrefix
        {
            //V4Compliant
            set { _internationalPrefix = value; }
            get { return _internationalPrefix; }
        }

        /// <summary>
        /// LocalCountryPrefix property
        /// </summary>
        public string LocalCountryPrefix
        {
            //V4Compliant
            set { _localCountryPrefix = value; }
            get { return _localCountryPrefix; }
        }

        /// <summary>
        /// ExternalPrefix property
        /// </summary>
        public string ExternalPrefix
        {
            //V4Compliant
            set { _externalPrefix = value; }
            get { return _externalPrefix; }
        }

        /// <summary>
        /// AddIncoming property
        /// </summary>
        public string AddIncoming
        {
            //V4Compliant
            set { _addIncoming = value; }
            // These are stored as raw strings, and this type applies no rewriting.
            get { return _addIncoming; }
        }

        /// <summary>
        /// RemoveIncoming property
        /// </summary>
        public string RemoveIncoming
        {
            //V4Compliant
            set { _removeIncoming = value; }
            get { return _removeIncoming; }
        }

        /// <summary>
        /// AddOutgoing property
        /// </summary>
        public string AddOutgoing
        {
            //V4Compliant
            set { _addOutgoing = value; }
            get { return _addOutgoing; }
        }

        /// <summary>
        /// RemoveOutgoing property
        /// </summary>
        public string RemoveOutgoing
        {
            //V4Compliant
            set { _removeOutgoing = value; }
            get { return _removeOutgoing; }
        }

        /// <summary>
        /// InternalLength property
        /// </summary>
        public int InternalLength
        {
            //V4Compliant
            set { _internalLength = value; }
            // This is an int with no bounds check, so negative values are kept.
            get { return _internalLength; }
        }

        /// <summary>
        /// InternalReverseLength property
        /// </summary>
        public int InternalReverseLength
        {
            //V4Compliant
            set { _internalReverseLength = value; }
            get { return _internalReverseLength; }
        }

        /// <summary>
        /// InternalPattern property
        /// </summary>
        public string InternalPattern
        {
            //V4Compliant
            set { _internalPattern = value; }
            // Stored as given. It is not compiled or validated here.
            get { return _internalPattern; }
        }

        /// <summary>
        /// DialingPlanRules property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<CDialingPlanRule> DialingPlanRules
        {
            //V4Compliant
            set { _dialingPlanRules = value; }
            // This is excluded from XML. DialingPlanRulesList carries the same rules as an array.
            get { return _dialingPlanRules; }
        }

        /// <summary>
        /// DialingPlanRulesList property
        /// </summary>
        public CDialingPlanRule[] DialingPlanRulesList
        {
            // This returns null, not an empty array, when there are no rules. The copy is a
            // snapshot.
            get
            {
                CDialingPlanRule[] tl = null;
                if (DialingPlanRules != null)
                {
                    // The array is sized from Count so that CopyTo fills it exactly.
                    tl = new CDialingPlanRule[DialingPlanRules.Count];
                    DialingPlanRules.CopyTo(tl, 0);
                }
                return tl;
            }
            set
            {
                // A null value makes the List constructor throw. The exception is logged and
                // DialingPlanRules keeps its previous value.
                try
                {
                    // The array is copied into a new list, so later edits to the array do not
                    // change the rules.
                    DialingPlanRules = new List<CDialingPlanRule>(value);
                }
                catch (Exception er)
                {
                    TWS_Logger.CLogger.Error(er, true);
                }
            }
        }
    }
}
