/*
 * Describes one party as shown to a user: name, company, phone and picture, its type and cause,
 * whether it is internal, and a time On. DeviceType is a plain int, unlike the enum-typed Cause
 * and Type.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CSpeaker
    {
        public ESpeakerCause Cause { get; set; }
        public string Company { get; set; }
        public int DeviceType { get; set; }
        public string DomainGuid { get; set; }
        public string Firstname { get; set; }
        public bool IsInterne { get; set; }
        public string Lastname { get; set; }
        public DateTime On { get; set; }
        public string PersonGuid { get; set; }
        public string Phone { get; set; }
        public string Picture { get; set; }
        public ESpeakerType Type { get; set; }
        public string UserGuid { get; set; }
    }
}
