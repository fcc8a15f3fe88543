/*
 * A display name, a default phone and the Guids of contact lists; it has no key.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPersonalInfos
    {
        public List<string> ContactsListsGuids { get; set; }
        public string DefaultPhone { get; set; }
        public string DisplayName { get; set; }
    }
}
