using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Session tokens: one per user, given for a right user name and password, valid for TOKEN_LIFETIME
    /// after its last use. The ADMIN, MAGIC and MOBILE tokens are the server's own, made anew at each start.
    /// </summary>
    public class CTokensController
    {
        public static readonly TimeSpan TOKEN_LIFETIME = TimeSpan.FromHours(12);

        public string ADMIN_TOKEN { get; } = Guid.NewGuid().ToString();
        public string MAGIC_TOKEN { get; } = Guid.NewGuid().ToString();
        public string MOBILE_TOKEN { get; } = Guid.NewGuid().ToString();

        public static string HashPassword(string password)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? "")));
        }

        public CContact GetUserByUsername(string username)
        {
            return CContext.Controllers.Contacts.GetUserByUsername(username);
        }

        /// <summary>
        /// The token of the user whose name and password are given, null when either is wrong or the
        /// account is disabled; isAuthentified: the caller has already checked who the user is.
        /// </summary>
        public CToken GetMyToken(string username, string password, bool isAuthentified = false)
        {
            CContact user = string.IsNullOrEmpty(username) ? null : GetUserByUsername(username);
            if (user == null || user.UserInfos == null || !user.UserInfos.Enabled)
                return null;
            if (!isAuthentified && user.UserInfos.Password != HashPassword(password))
            {
                CLogger.Warn("Tokens.GetMyToken: wrong password for '{0}'.", username);
                return null;
            }
            return GetTokenByUser(user.Guid) ?? NewToken(user);
        }

        /// <summary>
        /// GetMyToken for an application that shows a known API key.
        /// </summary>
        public CResult<CToken> GetMyToken2(string apiKey, string username, string password)
        {
            var result = new CResult<CToken>();
            if (CContext.Controllers.ApiKeys.Find(apiKey) == null)
                result.ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString();
            else if ((result.Result = GetMyToken(username, password)) == null)
                result.ErrorMessage = EError.EER_DENIED_ACCESS.ToString();
            result.Ok = result.Result != null;
            return result;
        }

        /// <summary>
        /// The token of a user, asked by the administrator of an API key (or a super user) with its own
        /// name and password.
        /// </summary>
        public CResult<CToken> GetMyTokenAdmin(string apiKey, string adminUsername, string adminPassword, string username)
        {
            var result = new CResult<CToken>();
            CApiKey key = CContext.Controllers.ApiKeys.Find(apiKey);
            CAdminUser admin = CContext.Controllers.Admin.Authenticate(adminUsername, adminPassword);
            if (key == null || admin == null || (admin.Guid != key.AdminUserGuid && !admin.IsSuperUser))
                result.ErrorMessage = EError.VAERR_USER_NOT_IN_ADMIN_GROUPS.ToString();
            else if ((result.Result = GetMyToken(username, null, true)) == null)
                result.ErrorMessage = EError.UnknownContact.ToString();
            result.Ok = result.Result != null;
            return result;
        }

        /// <summary>
        /// The valid token, its life renewed, with InfoMessage "token_user"; an unknown or expired token is refused.
        /// </summary>
        public CResult<CToken> CheckToken(string tokenGuid)
        {
            var result = new CResult<CToken>();
            CToken token = string.IsNullOrEmpty(tokenGuid) ? null : CContext.Database.Queryable<CToken>().FirstOrDefault(t => t.Guid == tokenGuid);
            if (token == null || token.ExpiresOn < DateTime.UtcNow)
            {
                result.ErrorMessage = EError.EER_DENIED_ACCESS.ToString();
                return result;
            }
            token.ExpiresOn = DateTime.UtcNow + TOKEN_LIFETIME;
            CContext.Database.Save(token);
            result.Result = token;
            result.InfoMessage = "token_user";
            return result;
        }

        /// <summary>
        /// The user's valid token, or null.
        /// </summary>
        public CToken GetTokenByUser(string guid)
        {
            DateTime now = DateTime.UtcNow;
            return CContext.Database.Queryable<CToken>().Where(t => t.UserGuid == guid && t.ExpiresOn > now).OrderByDescending(t => t.ExpiresOn).FirstOrDefault();
        }

        /// <summary>
        /// The guid of the token's user; an invalid token throws, or gives null when nullIfInvalid.
        /// </summary>
        public string GetUserGuidByToken(string guidToken, bool nullIfInvalid = false)
        {
            CResult<CToken> check = CheckToken(guidToken);
            if (check.Ok)
                return check.Result.UserGuid;
            if (nullIfInvalid)
                return null;
            throw new CTwsException(check.ErrorMessage);
        }

        public CContact GetUserByToken(string guidToken, bool nullIfInvalid = false)
        {
            string userGuid = GetUserGuidByToken(guidToken, nullIfInvalid);
            return userGuid == null ? null : CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == userGuid);
        }

        CToken NewToken(CContact user)
        {
            var token = new CToken { UserGuid = user.Guid, DomainGuid = user.DomainGuid, ExpiresOn = DateTime.UtcNow + TOKEN_LIFETIME };
            return CContext.Database.Save(token).Result;
        }
    }
}
