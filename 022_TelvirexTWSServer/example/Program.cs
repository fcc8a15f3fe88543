using System;
using System.Linq;
using PopcV3.MODULEPOPC;
using Telvirex.TWS.GenericClass;
using Telvirex.TWS.Server.VTI;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace VtiCallExample
{
    /// <summary>
    /// Plays the provider's part for the VTI device handler: the first device of a user stored in MongoDB gets the
    /// two TelCom events of a call that rings on it and is given up by the caller (delivered, then cleared), and
    /// writes the call log. Usage: mono VtiCallExample.exe USER_GUID [CALLER] (with the MongoDB and event server
    /// stand-ins of the settings running); prints the call log's guid.
    /// </summary>
    public static class Program
    {
        static int Main(string[] args)
        {
            CContact user = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == args[0]);
            if (user?.Devices == null || user.Devices.Count == 0)
            {
                Console.Error.WriteLine("no user with a device: " + args[0]);
                return 1;
            }
            PlayCall(user, args.Length > 1 ? args[1] : "0612345678");
            Console.WriteLine(CContext.Database.Queryable<CDocument>().Where(d => d.OwnerGuid == user.Guid && d.ActionType == EActionType.SCR)
                .OrderByDescending(d => d.CreateOn).Select(d => d.Guid).FirstOrDefault());
            return 0;
        }

        /// <summary>
        /// The TelComs of a call from the caller to the user's first device, as the VTI provider hands them to the
        /// device: offered (the device alerting), then cleared.
        /// </summary>
        public static void PlayCall(CContact user, string caller)
        {
            var application = new CGenericApplication(null, new CGenericEventProvider(EToken.WBS_TOKEN, null, null, false, false));
            var device = new Device(user, user.Devices[0], null, ref application) { isNameServiceEnable = true };
            string number = user.Devices[0].Number;
            const int ccoId = 17;
            device.onDeviceTelCom(new TelComArgument(1, 1, ccoId, number, new Com(new Call(1, new RemoteUser(1, caller)))), EServiceDeviceType.sdAgent);
            device.onDeviceTelCom(new TelComArgument(0, 0, ccoId, number, new Com(new Call(0, new RemoteUser(0, caller)))), EServiceDeviceType.sdAgent);
        }
    }
}
