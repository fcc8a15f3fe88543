/*
 * Closes out call history for queued calls, checks a user's app version, and rounds timestamps
 * down. When a queued call is saved, its first open history record for that call is marked
 * successful and stamped with a speaker's phone. The version check reads the user's most recent
 * presence record. Truncation removes the remainder of the ticks when divided by the interval.
 */
using System;
using System.Linq;
using TWS_Constants;
using System.ComponentModel;
using TWS_Interfaces;
using TWS_Logger;
using TWS_Context;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TWS_Database;
using System.Runtime.CompilerServices;

namespace Telvirex.TWS.GenericClass
{
    public partial class CGenericConnection : INotifyPropertyChanged
    {
        public static void SaveCallHistoryQueue(CDocument docQueue)
        {
            var call = TWS_Context.CContext.Database.Queryable<CCallHistory>()
                .FirstOrDefault(cHistory => cHistory.CallId == docQueue.Call.Guid && cHistory.Success == 0);
            TWS_Logger.CLogger.Debug("update CCallHistory call:{0} callhistory:{1}", docQueue.Call.Guid, call != null ? call.Guid : "null");
            if (call != null)
            {
                call.Success = 1;
                // This is null when no speaker has DeviceType 0.
                call.LastRedirectionDevice = docQueue.Call.Speakers.FirstOrDefault(x => x.DeviceType == 0)?.Phone;
                TWS_Logger.CLogger.Debug("update CCallHistory callhistory:{0} LastRedirectionDevice:{1}", call.Guid, call.LastRedirectionDevice);
                TWS_Context.CContext.Database.Save(call);
            }
        }

        private static bool IsV5orHigher(string userGuid)
        {
            // An empty guid, or a parse exception, leaves this true.
            bool ret = true;
            try
            {
                if (!string.IsNullOrEmpty(userGuid))
                {
                    var presHistory = TWS_Context.CContext.Database.Queryable<CPresenceHistory>().Where(x => x.UserGuid == userGuid).OrderByDescending(x => x.ConnectedTime).FirstOrDefault();
                    // Only the first character is parsed, so "5.3.1" gives 5, which is true, and a
                    // blank version or no record gives false.
                    ret = presHistory != null && !string.IsNullOrWhiteSpace(presHistory.AppVersion) ? Convert.ToInt32(presHistory.AppVersion.Substring(0, 1)) >= 5 : false;
                }
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.Error(e);
            }

            return ret;
        }

        public DateTime Truncate(DateTime dateTime, TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero) return dateTime;
            // For example, 10:07:45 truncated to 5 minutes leaves 10:05:00.
            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }
    }
}
