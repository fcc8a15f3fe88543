/*
 * An API key record. GetMyToken2 and GetMyTokenAdmin refuse a caller unless ApiKeys.Find returns
 * one for the key shown.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CApiKey
    {
        public string Guid { get; set; }
        /// <summary>
        /// The admin user who may ask tokens for users with this key; a super user may do so as
        /// well.
        /// </summary>
        public string AdminUserGuid { get; set; }
        public EApiKeyType Type { get; set; }
        public EApiKeyScope Scope { get; set; }
        public string CompanyGuid { get; set; }
        public string ServerName { get; set; }
        public string OwnerGuid { get; set; }
        public string Description { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Secret { get; set; }
    }
}
