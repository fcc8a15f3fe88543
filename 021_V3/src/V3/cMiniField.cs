/*
 * Maps one field name used by the application (TWSFieldName) to a database field name
 * (DBFieldName), with an optional display name. CMiniDirectory holds a list of these.
 */
namespace V3
{
    public class cMiniField
    {
        private string _twsFieldName;
        private string _dbFieldName;

        private string _displayName;

        #region Prop
        public string TWSFieldName
        {
            get { return _twsFieldName; }
            set { _twsFieldName = value; }
        }

        public string DBFieldName
        {
            get { return _dbFieldName; }
            set { _dbFieldName = value; }
        }

        public string DisplayName {
            get { return _displayName; }
            set { _displayName = value; }
        }
        #endregion


        /// <summary>
        /// All three names stay null until they are assigned.
        /// </summary>
        public cMiniField() { }
        /// <summary>
        /// The second argument, named value, is stored as DBFieldName, and DisplayName stays null
        /// with this overload.
        /// </summary>
        public cMiniField(string fieldName, string value) {
            TWSFieldName = fieldName;
            DBFieldName = value;
        }

        public cMiniField(string fieldName, string value, string displayName) {
            TWSFieldName = fieldName;
            DBFieldName = value;
            DisplayName = displayName;
        }

    }
}
