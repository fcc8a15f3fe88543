using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using TWS_Database;

namespace EvlaNex
{
    /// <summary>
    /// A reader that gives the directory's contacts: those pushed to it (SourceContacts) when there are, else
    /// the records of its server. Each record is mapped through the directory's Fields by CContactsReaderBase.
    /// </summary>
    public abstract class CContactsReader : CContactsReaderBase
    {
        object m_record;

        /// <summary>
        /// The records of the server, each a map of field name to value (string, or byte[] for a picture);
        /// on failure, sets LastError and gives none.
        /// </summary>
        protected abstract IEnumerable<IDictionary<string, object>> ReadRecords();

        /// <summary>
        /// The contacts read, one per record: null for a record that could not be mapped. A contact already
        /// stored (same directory and external key) keeps its Guid and IsNew is false.
        /// </summary>
        public IEnumerable<CContact> ReadContacts()
        {
            foreach (object record in SourceContacts ?? ReadRecords().Cast<object>())
            {
                m_record = record;
                CContact contact = getCurrentContact(SourceContactsOwnerGuid);
                if (contact != null && _directory.Fields.DirectoryInfos?.InternalKeys != null)
                {
                    contact.DirectoryInfos.InternalKeys = _directory.Fields.DirectoryInfos.InternalKeys
                        .Select(k => getFieldValue(k, "InternalKeys", contact)).Where(v => !string.IsNullOrEmpty(v)).ToList();
                }
                yield return contact;
            }
        }

        /// <summary>
        /// The field of the current record: a key of a server record or of a JSON object, else a property
        /// (dotted path) of a pushed object. A picture's bytes are stored and give its URL.
        /// </summary>
        protected override string getFieldRawValue(string fieldName, string fieldMap, CContact currentContact)
        {
            object value;
            if (m_record is IDictionary<string, object> record)
                record.TryGetValue(fieldName, out value);
            else if (m_record is JObject json)
                value = (json.SelectToken(fieldName) as JValue)?.Value;
            else
                return getObjectPropertyValue(m_record, fieldName);

            if (value is byte[] data)
                return fieldMap == "Picture" ? GetPictureURL(data, currentContact.Guid) : null;
            return value?.ToString();
        }
    }

    /// <summary>
    /// The reader of a directory that no server reader reads (Outlook): it gives only the contacts pushed to it.
    /// </summary>
    public class CContactsReaderImport : CContactsReader
    {
        protected override IEnumerable<IDictionary<string, object>> ReadRecords() => new IDictionary<string, object>[0];
    }
}
