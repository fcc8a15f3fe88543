using System;

namespace V3
{
    /// <summary>
    /// A directory read from a server (its ConnectionString, or Host and Port) and how its fields map to a
    /// contact's (ContactField).
    /// </summary>
    public class CDirectoryConnector : CDirectory
    {
        public string Host { get; set; }
        public Int32 Port { get; set; }
        public bool IsAllContacts { get; set; }
        public CContactsField ContactField { get; set; }
    }
}
