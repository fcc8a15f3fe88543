using System;

namespace V3
{
    /// <summary>
    /// A directory server (A5000) of a domain.
    /// </summary>
    public class CDirectoryServerA5000 : CDirectoryServer
    {
    }
}
