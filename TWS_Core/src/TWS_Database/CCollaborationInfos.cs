/*
 * A user's account on a collaboration server, found by UserGuid. CUserController stores it with
 * the owner taken from the caller's token.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCollaborationInfos
    {
        public string DirectoryGuid { get; set; }
        public string Email { get; set; }
        public string Guid { get; set; }
        public CSyncResult LastSync { get; set; }
        public string Password { get; set; }
        public EServerType ServerType { get; set; }
        public string UserGuid { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares the same LastSync object with the original.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }
}
