/*
 * A named list of people by guid, owned by one user in a domain, with an integer Position and a
 * public flag.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CContactsList
    {
        public string Guid { get; set; }
        public string OwnerGuid { get; set; }
        public string DomainGuid { get; set; }
        public string Name { get; set; }
        public int Position { get; set; }
        public bool IsPublic { get; set; }
        public List<string> PeopleGuids { get; set; }
    }
}
