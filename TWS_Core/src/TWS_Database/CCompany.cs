/*
 * A company record holding only a guid and a name.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCompany
    {
        public string Guid { get; set; }
        public string Name { get; set; }
    }
}
