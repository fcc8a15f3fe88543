using System;

namespace V3
{
    /// <summary>
    /// Where the users of a domain are imported from (a directory server) and which source field
    /// gives each user field (ImportUsersOptions).
    /// </summary>
    public class CImportUsersParameter : CDirectory
    {
        public CImportUsersOptions[] ImportUsersOptions { get; set; }
    }
}
