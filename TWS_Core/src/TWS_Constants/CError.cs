using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TWS_Constants
{
    /// <summary>
    /// The errors of the web services, as EError values (their int is what the services return).
    /// </summary>
    public static class CError
    {
        public const EError AUTHORIZATION_ERROR = EError.AUTHORIZATION_ERROR;
        public const EError WS_APP_NOT_AUTHORIZED = EError.WS_APP_NOT_AUTHORIZED;
        public const EError WS_INVALID_LOGIN = EError.WS_INVALID_LOGIN;
        public const EError WS_NOT_MY_DEVICE = EError.WS_NOT_MY_DEVICE;
        public const EError WS_NO_MONITOR = EError.WS_NO_MONITOR;
        public const EError WS_RESOLVE_USER = EError.WS_RESOLVE_USER;
        public const EError WS_START_MONITOR_ERROR = EError.WS_START_MONITOR_ERROR;
    }

    public static class EErrorParser
    {
        /// <summary>
        /// The EError named (or numbered) by the text; BASE_EXCEPTION for any other text.
        /// </summary>
        public static EError Parse(string error)
        {
            return Enum.TryParse(error, out EError value) ? value : EError.BASE_EXCEPTION;
        }
    }

    /// <summary>
    /// The guids of the applications, each made from its short name ("TWS-CAL" ...).
    /// </summary>
    public static class CTwsApplicationsGuids
    {
        static readonly Dictionary<string, string> m_guids = new[] { "TWS-CAL", "TWS-OMK", "TWS-MAL", "TWS-RUL", "TWS-TLK", "TWS-aTLK", "TWS-PHP", "TWS-CNV", "TWS-CNF" }
            .ToDictionary(name => name, GuidOf);

        public static readonly string CAL = m_guids["TWS-CAL"];
        public static readonly string OMK = m_guids["TWS-OMK"];
        public static readonly string MAL = m_guids["TWS-MAL"];

        static string GuidOf(string shortName)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(shortName))).ToString();
        }

        /// <summary>
        /// The guid of the application with that short name, null for an unknown one.
        /// </summary>
        public static string Get(string shortName) => shortName != null && m_guids.TryGetValue(shortName, out string guid) ? guid : null;

        /// <summary>
        /// The short name of the application with that guid, null for an unknown one.
        /// </summary>
        public static string Parse(string guid) => m_guids.FirstOrDefault(g => g.Value == guid).Key;

        public static IEnumerable<string> ShortNames => m_guids.Keys;
    }
}
