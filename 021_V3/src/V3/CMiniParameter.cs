using System;

namespace V3
{
    /// <summary>
    /// A parameter's name and its value.
    /// </summary>
    public class CMiniParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
