using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TWS_Database;
using TWS_Constants;

namespace V3
{
    /// <summary>
    /// Summary description for CDatabaseRulesContacts.
    /// </summary>
    public class CDatabaseRulesContacts : CDatabaseMain
    {
        #region Fields
        /// <summary>
        /// _id variable
        /// </summary>
        private int _id = default;

        /// <summary>
        /// _rule variable
        /// </summary>
        private string _rule = default;

        /// <summary>
        /// _contactPhoneType variable
        /// </summary>
        private TWS_Constants.EDirectoryPhoneType _contactPhoneType = default;

        /// <summary>
        /// _ruleContactGuid variable
        /// </summary>
        private string _ruleContactGuid = default;

        /// <summary>
        /// _contactType variable
        /// </summary>
        private TWS_Constants.ERuleContactType _contactType = default;

        /// <summary>
        /// _filterType variable
        /// </summary>
        private TWS_Constants.ERuleFilterType _filterType = default;

        /// <summary>
        /// _searchType variable
        /// </summary>
        private TWS_Constants.ERuleSearchType _searchType = default;

        /// <summary>
        /// _phoneNumber variable
        /// </summary>
        private string _phoneNumber = default;

        /// <summary>
        /// _phoneOwnerName variable
        /// </summary>
        private string _phoneOwnerName = default;
        #endregion

        /// <summary>
        /// Id property
        /// </summary>
        public int Id
        {
            set { _id = value; }
            // Id is not virtual, unlike the other members.
            get { return _id; }
        }

        /// <summary>
        /// RuleGuid property
        /// </summary>
        public virtual string RuleGuid
        {
            //V4Compliant
            set { _rule = value; }
            // The backing field is _rule.
            get { return _rule; }
        }

        /// <summary>
        /// ContactPhoneType property
        /// </summary>
        public virtual TWS_Constants.EDirectoryPhoneType ContactPhoneType
        {
            //V4Compliant
            set
            { _contactPhoneType = value; }
            get { return _contactPhoneType; }
        }

        /// <summary>
        /// RuleContactGuid property
        /// </summary>
        public virtual string RuleContactGuid
        {
            //V4Compliant
            set
            { _ruleContactGuid = value; }
            // Stored as given. This type does not require it alongside PhoneNumber or check it
            // against it.
            get { return _ruleContactGuid; }
        }

        /// <summary>
        /// FilterType property
        /// </summary>
        public virtual TWS_Constants.ERuleFilterType FilterType
        {
            //V4Compliant
            set { _filterType = value; }
            get { return _filterType; }
        }

        /// <summary>
        /// ContactType property
        /// </summary>
        public virtual TWS_Constants.ERuleContactType ContactType
        {
            //V4Compliant
            set
            { _contactType = value; }
            get { return _contactType; }
        }

        /// <summary>
        /// SearchType property
        /// </summary>
        public virtual TWS_Constants.ERuleSearchType SearchType
        {
            //V4Compliant
            set
            { _searchType = value; }
            get { return _searchType; }
        }

        /// <summary>
        /// PhoneNumber property
        /// </summary>
        public virtual string PhoneNumber
        {
            //V4Compliant
            set
            { _phoneNumber = value; }
            // The number is stored without normalization.
            get { return _phoneNumber; }
        }

        /// <summary>
        /// PhoneOwnerName property
        /// </summary>
        public virtual string PhoneOwnerName
        {
            //V4Compliant
            set
            { _phoneOwnerName = value; }
            get { return _phoneOwnerName; }
        }
    }
}
