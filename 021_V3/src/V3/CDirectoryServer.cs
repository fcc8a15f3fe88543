using System;

namespace V3
{
    /// <summary>
    /// A directory server of a domain; the subclasses are its kinds.
    /// </summary>
    public class CDirectoryServer : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Ip { get; set; }
        public Int32 Port { get; set; }
        public CDomain Domain { get; set; }
    }
}
