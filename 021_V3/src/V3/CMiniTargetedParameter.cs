/*
 * Holds one parameter with its own guid. Who identifies the target as a string, WhoType gives that
 * target's EGuidType, and Value keeps the setting as raw text. The properties only read and write
 * their fields.
 */
using System;
using TWS_Constants;

namespace V3
{
    public class CMiniTargetedParameter
    {
        private string _guid;
        private string _who;
        private EGuidType _whoType;
        private string _value;

        #region Prop
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Who
        {
            get { return _who; }
            set { _who = value; }
        }
        public EGuidType WhoType
        {
            get { return _whoType; }
            set { _whoType = value; }
        }
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion
        
        
    }
}
