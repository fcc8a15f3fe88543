using System;

namespace V3
{
    /// <summary>
    /// A group of users of a domain.
    /// </summary>
    public class CGroup : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public CDomain Domain { get; set; }
    }
}
