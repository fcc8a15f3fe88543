/*
 * Describes one filter of a rule as settable properties: a filter type, a person or phone number
 * to match, a search type and a target. All of them stay unset until a caller fills them.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CRuleFilter
    {
        public ERuleFilterType FilterType { get; set; }
        public CContact Person { get; set; }
        public string PersonDisplay { get; set; }
        public string PersonPhoneType { get; set; }
        public string PhoneNumber { get; set; }
        public ERuleSearchType SearchType { get; set; }
        public string WhatGuid { get; set; }
        public ERuleFilterWhatType WhatType { get; set; }
    }
}
