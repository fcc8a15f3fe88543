/*
 * Describes a directory in short form: guid, name, EDirectoryType, EDirectoryServerType and a list
 * of cMiniField entries. Each entry pairs a TWS field name with a database field name and an
 * optional display name. The properties only read and write their fields.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace V3
{
    public class CMiniDirectory
    {
        private string _guid;
        private string _directoryName;
        private EDirectoryType _directoryType;
        private EDirectoryServerType _directoryServerType;
        /// <summary>
        /// This list starts as null and is not created here, so a list must be assigned before
        /// fields are added to it.
        /// </summary>
        private List<cMiniField> _miniField;


        #region Prop
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public string DirectoryName
        {
            get { return _directoryName; }
            set { _directoryName = value; }
        }
        public EDirectoryType DirectoryType
        {
            get { return _directoryType; }
            set { _directoryType = value; }
        }

        public EDirectoryServerType DirectoryServerType
        {
            get { return _directoryServerType; }
            set { _directoryServerType = value; }
        }

        public List<cMiniField> MiniField
        {
            get { return _miniField; }
            set { _miniField = value; }
        }
        #endregion
        
        
    }

   
}
