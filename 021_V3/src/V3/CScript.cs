using System;

namespace V3
{
    /// <summary>
    /// A script a bots application runs for a domain.
    /// </summary>
    public class CScript : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public CApplication Application { get; set; }
        public CDomain Domain { get; set; }
    }
}
