/*
 * Holds one recorder setting: a name, an ERecordConfigType, a string Value and an Enabled flag. It
 * is scoped by a DomainGuid string rather than a CDomain reference. Each property only reads and
 * writes its private field.
 */
using System;
using TWS_Constants;
using TWS_Database;

namespace V3
{
    public class CRecorderConfig : CDatabaseEmbedded
    {
        
        private string _guid;
        private string _domainGuid;
        private string _name;
        private ERecordConfigType _recordConfigType;
        /// <summary>
        /// Value is kept as a raw string, and nothing here parses it or checks it against
        /// RecordConfigType.
        /// </summary>
        private String _value;
        /// <summary>
        /// Enabled defaults to false, so a newly created setting is off until it is set.
        /// </summary>
        private bool _enabled;

        #region Prop
        /// <summary>
        /// Every property in this class is virtual, so a derived type can override the accessors.
        /// </summary>
        public virtual string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public virtual string DomainGuid
        {
            get { return _domainGuid; }
            set { _domainGuid = value; }
        }

        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public virtual ERecordConfigType RecordConfigType
        {
            get { return _recordConfigType; }
            set { _recordConfigType = value; }
        }

        public virtual String Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public virtual bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        #endregion

    }
}
