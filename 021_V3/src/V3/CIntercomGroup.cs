using System;

namespace V3
{
    /// <summary>
    /// A group of devices called together (intercom).
    /// </summary>
    public class CIntercomGroup : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public CDomain Domain { get; set; }
        public CDevice[] Devices { get; set; }
    }
}
