using System;
using System.ComponentModel;
using System.Linq;
using TWS_Context;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The members the pieces of CGenericConnection call and none of them holds.
    /// </summary>
    public partial class CGenericConnection
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the connected clients that an ongoing call changed (still open) ...
        /// </summary>
        static void NotifyShortOngoingCall() => NotifyOngoingCall("Short");

        /// <summary>
        /// ... or ended, so that they read the ongoing calls again.
        /// </summary>
        static void NotifyCompleteOngoingCall() => NotifyOngoingCall("Complete");

        static void NotifyOngoingCall(string what)
        {
            CGenericSocketClient.SendGenericEventAndClose(new CGenericEvent("", "", "", new CGenericMessageEvent("OngoingCall", "TWS-CAL", what)));
        }

        /// <summary>
        /// Whether the number is one of the domain's media devices (voice mail, announcements ...), listed
        /// in its MediaDevices parameter (separated by ';' or ',').
        /// </summary>
        static bool IsDeviceNumberInMediaDevicesList(string domainGuid, string number)
        {
            string list = CContext.Controllers.Parameters.GetValue("MediaDevices", "", domainGuid);
            return !string.IsNullOrEmpty(number) && list.Split(';', ',').Select(n => n.Trim()).Contains(number);
        }

        /// <summary>
        /// The call's id as the softphones give it: "/" + the first party's public number + "/" + the start (UTC ticks).
        /// </summary>
        public string m_callid => "/" + (m_Users != null && m_Users.Length > 0 && m_Users[0] != null ? m_Users[0].m_publicUserNumber : "") + "/" + m_timeStart.ToUniversalTime().Ticks;

        static string ToUpperCaseFirst(string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}
