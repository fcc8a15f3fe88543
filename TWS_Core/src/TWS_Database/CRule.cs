using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CRule
    {
        public ERuleActivationState ActivationState { get; set; }
        public List<CMiniData> AdminAuthorizations { get; set; }
        public string ApplicationGuid { get; set; }
        public string DomainGuid { get; set; }
        public string ForwardNumber { get; set; }
        public string Guid { get; set; }
        public bool IsModel { get; set; }
        public string Name { get; set; }
        public int Priority { get; set; }
        public string UserGuid { get; set; }
    }
}
