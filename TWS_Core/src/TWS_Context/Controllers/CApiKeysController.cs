/*
 * Manages a company's API keys. Create draws a random secret and stores an administrator named
 * after the server, with the hashed secret as its password. It then stores the key with its Secret
 * blanked and hands the key back with the secret in place. Get clears Secret on every key it
 * lists, and Find looks a key up by its Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// API keys of a company: each has its own administrator (named after the server that uses the key),
    /// whose password is the key's Secret.
    /// </summary>
    public class CApiKeysController
    {
        public CApiKey Find(string apiKey)
        {
            // A null or empty key gives null without querying the database.
            return string.IsNullOrEmpty(apiKey) ? null : CContext.Database.Queryable<CApiKey>().FirstOrDefault(k => k.Guid == apiKey);
        }

        public CResult<CApiKey[]> Get(string guidCompany)
        {
            var keys = CContext.Database.Queryable<CApiKey>().Where(k => k.CompanyGuid == guidCompany).ToArray();
            // The secret is cleared on each returned key, so a listing never carries it.
            foreach (CApiKey key in keys)
                key.Secret = null;
            return new CResult<CApiKey[]> { Ok = true, Result = keys };
        }

        public CApiKey Create(EApiKeyType type, EApiKeyScope scope, string guidCompany, string servername, string ownerguid, string description = null)
        {
            // 18 random bytes make exactly 24 Base64 characters with no padding, because 18 is
            // divisible by 3 (18 / 3 × 4 = 24).
            var secret = new byte[18];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(secret);
            var key = new CApiKey { Type = type, Scope = scope, CompanyGuid = guidCompany, ServerName = servername, OwnerGuid = ownerguid, Description = description,
                CreatedOn = DateTime.UtcNow, Secret = Convert.ToBase64String(secret) };
            // The password is hashed with the same HashPassword that CAdminController.Authenticate
            // uses, so that servername plus the plain secret authenticates as this administrator.
            var admin = new CAdminUser { Username = servername, Password = CTokensController.HashPassword(key.Secret), CompaniesGuids = new List<string> { guidCompany } };
            // The administrator is saved first so the key can record its Guid.
            key.AdminUserGuid = CContext.Database.Save(admin).Result.Guid;
            string keySecret = key.Secret;
            // Secret is blanked only while the key is saved, then put back, so the returned object
            // is what gives the caller the secret.
            key.Secret = null;
            CContext.Database.Save(key);
            key.Secret = keySecret;
            return key;
        }
    }
}
