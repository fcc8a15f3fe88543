using System;

namespace V3
{
    /// <summary>
    /// A link to a switch over the Ascotel protocol: the shared link fields only.
    /// </summary>
    public class CPbxLinkAscotel : CPbxLink
    {
    }
}
