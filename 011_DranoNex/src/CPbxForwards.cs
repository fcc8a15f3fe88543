using TWS_Context;
using TWS_Database;
using TWS_Interfaces;

namespace DranoNex
{
    /// <summary>
    /// The PBX forwards of the rules controller, through the Toolkit's forward monitors (as the server itself,
    /// with the magic token).
    /// </summary>
    public class CPbxForwards : IPbxForwards
    {
        /// <summary>
        /// The forward type that sends all calls on.
        /// </summary>
        const short ALL_CALLS = 1;

        public CForwardInfo QueryDeviceForwardInfo(string userGuid)
        {
            return new TWS_ToolkitWebApiController().TWS_QueryDeviceForwardInfo(CContext.Controllers.Tokens.MAGIC_TOKEN, userGuid);
        }

        public int SetForward(string userGuid, string number)
        {
            var toolkit = new TWS_ToolkitWebApiController();
            string token = CContext.Controllers.Tokens.MAGIC_TOKEN;
            return string.IsNullOrEmpty(number) ? toolkit.TWS_SetForwardOff(token, userGuid, ALL_CALLS) : toolkit.TWS_SetForwardOn(token, userGuid, number, ALL_CALLS);
        }
    }
}
