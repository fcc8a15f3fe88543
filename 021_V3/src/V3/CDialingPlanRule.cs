using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TWS_Database;

namespace V3
{
    /// <summary>
    /// Summary description for CDialingPlanRule.
    /// </summary>
    public class CDialingPlanRule : CDatabaseEmbedded
    {
        #region Fields
        /// <summary>
        /// _guid variable
        /// </summary>
        private string _guid;

        /// <summary>
        /// _name variable
        /// </summary>
        private string _name;

        /// <summary>
        /// _priority variable
        /// </summary>
        private int _priority;

        /// <summary>
        /// _pattern variable
        /// </summary>
        private string _pattern;

        /// <summary>
        /// _value variable
        /// </summary>
        private string _value;

        /// <summary>
        /// _direction variable
        /// </summary>
        private TWS_Constants.EDialingPlanRuleDirection _direction;

        /// <summary>
        /// _type variable
        /// </summary>
        private TWS_Constants.EDialingPlanRuleType _type;
        #endregion

        /// <summary>
        /// Guid property
        /// </summary>
        public string Guid
        {
            //V4Compliant
            set { _guid = value; }
            get { return _guid; }
        }

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            //V4Compliant
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// Priority property
        /// </summary>
        public int Priority
        {
            //V4Compliant
            set { _priority = value; }
            // Priority is stored unchecked, so equal priorities are not prevented and no order is
            // applied here.
            get { return _priority; }
        }

        /// <summary>
        /// Pattern property
        /// </summary>
        public string Pattern
        {
            //V4Compliant
            set { _pattern = value; }
            // Stored as given. The pattern is not validated here.
            get { return _pattern; }
        }

        /// <summary>
        /// Value property
        /// </summary>
        public string Value
        {
            //V4Compliant
            set { _value = value; }
            // Stored as given. Value is paired with Pattern by the code that applies the rule.
            get { return _value; }
        }

        /// <summary>
        /// Direction property
        /// </summary>
        public TWS_Constants.EDialingPlanRuleDirection Direction
        {
            //V4Compliant
            set { _direction = value; }
            get { return _direction; }
        }

        /// <summary>
        /// Type property
        /// </summary>
        public TWS_Constants.EDialingPlanRuleType Type
        {
            //V4Compliant
            set { _type = value; }
            get { return _type; }
        }
    }
}
