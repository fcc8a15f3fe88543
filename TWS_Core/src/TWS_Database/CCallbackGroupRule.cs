/*
 * One rule of a callback group: a number type, authorized numbers held in one string, and an
 * integer priority.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCallbackGroupRule
    {

        public string Guid { get; set; }
        public ECallbackNumberType NumberType { get; set; }
        public string AuthorizedNumbers { get; set; }
        public int Priority { get; set; }
    }
}
