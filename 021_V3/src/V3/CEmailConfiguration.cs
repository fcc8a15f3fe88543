using System;

namespace V3
{
    /// <summary>
    /// The mailbox an application of a domain sends and reads its e-mails with.
    /// </summary>
    public class CEmailConfiguration : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Address { get; set; }
        public string ServerName { get; set; }
        public Int32 Port { get; set; }
        public string Login { get; set; }
        public string Pwd { get; set; }
        public CApplication Application { get; set; }
        public CDomain Domain { get; set; }
    }
}
