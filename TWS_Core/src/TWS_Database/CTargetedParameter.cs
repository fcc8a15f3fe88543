/*
 * Binds a parameter's value to one target, named by GuidWho and of the kind that GuidWhoType
 * gives, within a domain.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CTargetedParameter
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string GuidWho { get; set; }
        public EGuidType GuidWhoType { get; set; }
        public string ParameterGuid { get; set; }
        public string Value { get; set; }
    }
}
