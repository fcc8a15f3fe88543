/*
 * A contact kept for an owner, with names, company and default phone, plus the Guids of the owner,
 * the owner's domain, a person and a user. It is keyed by its own Guid, which Save sets when
 * empty.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPersonalContact
    {
        public string Guid { get; set; }
        public string DisplayName { get; set; }
        public string Company { get; set; }
        public string DefaultPhone { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string OwnerDomainGuid { get; set; }
        public string OwnerGuid { get; set; }
        public string PersonGuid { get; set; }
        public string UserGuid { get; set; }
    }
}
