using System;

namespace V3
{
    /// <summary>
    /// The SMS gateway (SMPP) a domain sends its SMS through.
    /// </summary>
    public class CSmsProvider : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Host { get; set; }
        public Int32 Port { get; set; }
        public string Login { get; set; }
        public string Pwd { get; set; }
        public CDomain Domain { get; set; }
    }
}
