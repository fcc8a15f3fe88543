/*
 * Carries a small authorization entry: a guid string tagged with an EGuidType value, plus a label.
 * Each property only reads and writes its field.
 */
using System;
using TWS_Constants;

namespace V3
{
    public class CMiniAuthorization
    {
        private string _guid;
        private EGuidType _guidType;
        private string _Label;


        #region Prop
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public EGuidType GuidType
        {
            get { return _guidType; }
            set { _guidType = value; }
        }
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        #endregion
        
        
    }
}
