/*
 * Extends CPbxLink with one extra string, SiteGrappe, held as a plain property.
 */
using System;


namespace V3
{
    public class CPbxLinkVtiXml : CPbxLink
    {
        private String _siteGrappe;

        #region Prop
        public String SiteGrappe {
            get { return _siteGrappe; }
            set { _siteGrappe = value; }
        }

        #endregion
    }
}
