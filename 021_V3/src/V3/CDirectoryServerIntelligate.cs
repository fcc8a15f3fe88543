using System;

namespace V3
{
    /// <summary>
    /// A directory server (Intelligate) of a domain.
    /// </summary>
    public class CDirectoryServerIntelligate : CDirectoryServer
    {
    }
}
