/*
 * One labelled entry in a contact's phones, e-mails, addresses, urls or customs;
 * GenerateNewPassword reads Value from the Emails entries.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CContactInfo
    {
        public string Key { get; set; }
        public string Label { get; set; }
        public string RawValue { get; set; }
        public string RedList { get; set; }
        public EContactInfoType Type { get; set; }
        public string Value { get; set; }
    }
}
