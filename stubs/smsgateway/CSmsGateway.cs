// Stand-in for the SMS gateway, an outside service (an SMS centre reached over SMPP on the port of the
// domain's CSmsProvider) that cannot be had here: every message sent reports that the gateway is out of reach.
// Compiled into TWS_Core.
using TWS_Database;

namespace SmsGateway
{
    public static class CSmsGateway
    {
        public const int OK = 0;
        public const int OUT_OF_REACH = -1;

        /// <summary>
        /// Sends the message to the number through the provider; OK or an error code.
        /// </summary>
        public static int Send(CSmsProvider provider, string number, string message)
        {
            TWS_Logger.CLogger.Warn("SMS gateway (port {0}) out of reach: SMS to {1} not sent.", provider?.Port, number);
            return OUT_OF_REACH;
        }
    }
}
