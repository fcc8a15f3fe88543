/*
 * Holds a named script's text content, with its own guid and the guids of its application and
 * domain.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CScript
    {
        public string ApplicationGuid { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public string DomainGuid { get; set; }
    }
}
