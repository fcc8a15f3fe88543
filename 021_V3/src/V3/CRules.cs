using System;
using System.Collections.Generic;

namespace V3
{
    /// <summary>
    /// The rules of a domain or a user.
    /// </summary>
    public class CRules : List<CRule>
    {
    }
}
