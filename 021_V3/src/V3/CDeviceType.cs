using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace V3
{
    /// <summary>
    /// Summary description for CDeviceType.
    /// </summary>
    public class CDeviceType : CDatabaseEmbedded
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
        #endregion

        /// <summary>
        /// Guid property
        /// </summary>
        public string Guid
        {
            // This is a plain stored value with no validation.
            set { _guid = value; }
            get { return _guid; }
        }

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            // Duplicate names are not prevented here.
            set { _name = value; }
            get { return _name; }
        }
    }
}
