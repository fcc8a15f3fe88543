using System.Collections.Generic;

namespace TWS_Constants
{
    /// <summary>
    /// The fixed guids of the applications, by their short names ("TWS-CAL" ...).
    /// </summary>
    public static class CTwsApplicationsGuids
    {
        public const string CAL = "5f1c2a90-0c3e-4d6b-9a51-0000000000ca";
        public const string OMK = "5f1c2a90-0c3e-4d6b-9a51-0000000000ab";
        public const string MAL = "5f1c2a90-0c3e-4d6b-9a51-0000000000ac";

        static readonly Dictionary<string, string> m_guids = new Dictionary<string, string>
        {
            { "TWS-CAL", CAL }, { "TWS-OMK", OMK }, { "TWS-MAL", MAL },
            { "TWS-RUL", "5f1c2a90-0c3e-4d6b-9a51-0000000000ad" }, { "TWS-PHP", "5f1c2a90-0c3e-4d6b-9a51-0000000000ae" },
            { "TWS-TLK", "5f1c2a90-0c3e-4d6b-9a51-0000000000af" }, { "TWS-CNF", "5f1c2a90-0c3e-4d6b-9a51-0000000000b0" },
            { "TWS-CNV", "5f1c2a90-0c3e-4d6b-9a51-0000000000b1" }
        };

        /// <summary>
        /// The guid of the application with that short name; null for an unknown one.
        /// </summary>
        public static string Get(string shortName)
        {
            return shortName != null && m_guids.TryGetValue(shortName, out string guid) ? guid : null;
        }
    }
}
