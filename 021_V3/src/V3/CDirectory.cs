using System;
using TWS_Constants;

namespace V3
{
    /// <summary>
    /// A directory of a domain: the shared fields of the directory connectors and the user imports: where
    /// it is read (ConnectionString), with which account and what (Query).
    /// </summary>
    public class CDirectory : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public EDirectoryType DirectoryType { get; set; }
        public EDirectoryServerType ServerType { get; set; }
        public Int32 Priority { get; set; }
        public CDomain Domain { get; set; }
        public string ConnectionString { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Query { get; set; }
    }
}
