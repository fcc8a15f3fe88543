using System.Collections.Generic;
using TWS_Database;

namespace EvlaNex
{
    /// <summary>
    /// A reader of a directory's contacts, as CContactsReaderBase.FromDirectory gives it for the directory.
    /// </summary>
    public interface IContactsReader
    {
        CDirectory Directory { set; }
        CResult LastError { get; }
        string SourceContactsOwnerGuid { get; set; }
        List<object> SourceContacts { get; set; }
    }
}
