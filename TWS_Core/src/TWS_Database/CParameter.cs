/*
 * A named parameter value of an application, keyed by its Guid, together with the parameter names
 * the call layer reads.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CParameter
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string ApplicationShortName { get; set; }

        /// <summary>
        /// Names of parameters that the call layer reads.
        /// </summary>
        public static class CEParameters
        {
            /// <summary>
            /// Each of these three constants has its own name as its value; for example,
            /// NOTIFY_ON_NO_ANSWER_CALL is the string "NOTIFY_ON_NO_ANSWER_CALL".
            /// </summary>
            public const string HPES_GENERATE_HISTORY_IF_DND = "HPES_GENERATE_HISTORY_IF_DND";
            public const string NOTIFY_ON_NO_ANSWER_CALL = "NOTIFY_ON_NO_ANSWER_CALL";
            public const string NOTIFY_ON_NO_ANSWER_CALL_IF_NOT_INTERNAL_NUMBER = "NOTIFY_ON_NO_ANSWER_CALL_IF_NOT_INTERNAL_NUMBER";
        }
    }
}
