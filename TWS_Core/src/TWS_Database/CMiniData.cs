/*
 * A light reference made of a Guid, a label and the kind of Guid it is.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CMiniData
    {
        public string Guid { get; set; }
        public string Label { get; set; }
        public EGuidType Type { get; set; }
    }
}
