/*
 * Links something to a directory: the directory's Guid, an external key, internal keys, an owner,
 * a priority and a book order. It has no Guid of its own.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDirectoryInfos
    {
        public int BookOrder { get; set; }
        public string DirectoryGuid { get; set; }
        public string ExternalKey { get; set; }
        public List<string> InternalKeys { get; set; }
        public string OwnerGuid { get; set; }
        public int Priority { get; set; }
    }
}
