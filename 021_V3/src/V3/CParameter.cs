using System;

namespace V3
{
    /// <summary>
    /// A parameter of an application, with its default value.
    /// </summary>
    public class CParameter : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string ApplicationShortName { get; set; }
    }
}
