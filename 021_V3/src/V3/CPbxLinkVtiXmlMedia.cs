/*
 * Same shape as CPbxLinkVtiXml, CPbxLink plus a SiteGrappe string, but declared as a separate
 * sibling type.
 */
using System;
using TWS_Constants;

namespace V3
{
    public class CPbxLinkVtiXmlMedia : CPbxLink
    {
        private String _siteGrappe;

        #region Prop
        public String SiteGrappe
        {
            get { return _siteGrappe; }
            set { _siteGrappe = value; }
        }

        #endregion
    }
}
