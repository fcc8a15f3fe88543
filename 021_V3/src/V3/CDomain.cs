using System;

namespace V3
{
    /// <summary>
    /// A domain of a company: the users, devices and links of one site.
    /// </summary>
    public class CDomain : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public CCompany Company { get; set; }
    }
}
