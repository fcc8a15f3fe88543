/*
 * A flat call history row. It holds the devices taking part, the contact with its directory and
 * phone, integer parts of the call date, integer timings and the user. ConstPropertyName exposes
 * the names of five of its members as string constants.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCallHistory
    {
        /// <summary>
        /// The stored names of the members that the statistics filter on.
        /// </summary>
        public static class ConstPropertyName
        {
            /// <summary>
            /// nameof yields the member name as written, here "UserGuid". Renaming a property
            /// changes its constant too, so filters built on the old name would no longer match
            /// stored data.
            /// </summary>
            public const string USER = nameof(UserGuid);
            public const string TIMESTART = nameof(TimeStart);
            public const string INTERNALCALL = nameof(InternalCall);
            public const string INCOMINGCALL = nameof(IncomingCall);
            public const string CONTACTGUID = nameof(ContactGuid);
        }

        public string AlertingDevice { get; set; }
        public string AnsweringDevice { get; set; }
        public int CallDay { get; set; }
        public int CallDayOfMonth { get; set; }
        public string CalledDevice { get; set; }
        public int CallHour { get; set; }
        public string CallId { get; set; }
        public string CallingDevice { get; set; }
        public int CallMonth { get; set; }
        public int CallYear { get; set; }
        public string ContactCompanyName { get; set; }
        public string ContactDirectoryGuid { get; set; }
        public string ContactDirectoryName { get; set; }
        public string ContactFirstName { get; set; }
        public string ContactGuid { get; set; }
        public string ContactLastName { get; set; }
        public string ContactPhoneNumber { get; set; }
        public string ContactPhoneType { get; set; }
        public int DirectionCall { get; set; }
        public string Guid { get; set; }
        public int IncomingCall { get; set; }
        public int InternalCall { get; set; }
        public string LastRedirectionDevice { get; set; }
        public int N { get; set; }
        public int Success { get; set; }
        public DateTime TimeEnd { get; set; }
        public int TimeRinging { get; set; }
        public int TimeSpeaking { get; set; }
        public DateTime TimeStart { get; set; }
        public DateTime TimeStart1 { get; set; }
        public int TimeTotal { get; set; }
        public string UserGuid { get; set; }
    }
}
