using System;

namespace V3
{
    /// <summary>
    /// A link to a switch over ECMA CSTA: the shared link fields only.
    /// </summary>
    public class CPbxLinkCsta : CPbxLink
    {
    }
}
