/*
 * Main first creates and signs in a new user through SignIn. It then subscribes to the two manager
 * messages and calls the softphone in a fixed order, printing after each step what the manager's
 * queries report. The GENERICEVENT_CALL handler passes call states to Main through s_callState and
 * the CallChanged event, and WaitCall blocks on that event. Registration is polled by Wait
 * instead. Any timeout throws out of Main, so 0 is returned only when every step has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using DaldaLia;
using DorraRex;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using NLog;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Context;
using TWS_Context.Controllers;
using TWS_Database;
using TWS_Manager;
using TWS_Models;
using TWS_Models.Interfaces;
using TWS_Models.Messenger;
using TWS_WebManager;

namespace SoftphoneExample
{
    /// <summary>
    /// Plays the client's part with the softphone manager on the PortSIP stand-in, against the back end started
    /// by scripts/start.sh: a user with a SIP device is set up in the datastore (as its administrator would),
    /// signs in, and the softphone is driven through one call. What it does comes back through the manager's
    /// messages (SOFTPHONE_STATES, GENERICEVENT_CALL) and its session queries.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The recipient both messenger subscriptions are registered under.
        /// </summary>
        static readonly object Recipient = new object();
        /// <summary>
        /// Starts unsignalled and is set by each reported call state. As an AutoResetEvent it stays
        /// set until one WaitOne takes it, so a state that arrives before WaitCall starts waiting
        /// is not lost.
        /// </summary>
        static readonly AutoResetEvent CallChanged = new AutoResetEvent(false);
        /// <summary>
        /// The last call state reported by GENERICEVENT_CALL; WaitCall compares it with the state
        /// it waits for.
        /// </summary>
        static EConnectionState s_callState = EConnectionState.UNKNOWN;

        static int Main(string[] args)
        {
            string backEnd = "http://127.0.0.1:" + CContext.Ports[EPortsName.port_iisapi.ToString()] + "/";
            CUser user = SignIn(backEnd);

            // Subscribing before Init means messages sent while the softphone starts are already
            // printed.
            CMessengerManager.SOFTPHONE_STATES.Receive(Recipient, (GalaSoft.MvvmLight.Messaging.NotificationMessage<CResult> m) =>
                Console.WriteLine("SOFTPHONE_STATES: ok={0} {1} {2}", m.Content.Ok, m.Content.InfoMessage, m.Content.ErrorMessage));
            CMessengerManager.GENERICEVENT_CALL.Receive(Recipient, (GalaSoft.MvvmLight.Messaging.NotificationMessage<CGenericCCo[]> m) =>
            {
                if (m.Notification != null)
                    return; // the same call, sent again for the user
                // Only the first connection of the first CCo is read; an empty array there throws
                // inside the handler.
                CGenericConnection connection = m.Content[0].m_Connections[0];
                Console.WriteLine("GENERICEVENT_CALL: call {0} {1}", connection.m_connectionId, connection.m_currentState);
                s_callState = connection.m_currentState;
                // Wakes WaitCall, which then compares s_callState again.
                CallChanged.Set();
            });

            SimpleIoc.Default.Register<IAudioManager, CAudioManager>();
            var softphone = new SoftphoneManager();
            // The device number, "201" as SignIn creates it, passed to HoldCall, UnHoldCall and
            // ReleaseCall.
            string device = user.User.Devices[0].Number;

            // the mistake its code checks for: a call before Init
            softphone.MakeCall("202", null);
            // Gives the manager time to act on the early MakeCall before its state is printed.
            Thread.Sleep(500);
            Console.WriteLine("MakeCall before Init: init={0}, call placed={1}", softphone.IsInit(), softphone.getDeliveredOutSession() != null);

            softphone.Init(user, CWebServicesManager.Instance, new CComputerDevice[0], "{\"AEC\":true,\"ICOF\":false}", LogLevel.Info, "logs");
            // Polls IsRegister for about ten seconds; on a timeout
            // TimeoutException("registration") ends the run.
            Wait(() => softphone.IsRegister(), "registration");
            softphone.Register();
            Console.WriteLine("Init: init={0}, registered={1}", softphone.IsInit(), softphone.IsRegister());

            softphone.MakeCall("202", null);
            // Returns once a call message reports ONHOLD; a message with any other state only
            // starts a new 10-second wait.
            WaitCall(EConnectionState.ONHOLD);
            // The session id, as text, names the call for every call that follows; the ReleaseCall
            // check turns it back into an int with int.Parse.
            string call = softphone.getEstablishedSession().getSessionId().ToString();
            Console.WriteLine("MakeCall: call {0} established with {1}", call, softphone.getEstablishedSession().caller);

            softphone.HoldCall(call, device);
            Console.WriteLine("HoldCall: held calls {0}", softphone.getHeldSessions().Length);
            softphone.UnHoldCall(call, device);
            // The ?. prints an empty id instead of throwing when no session is established after
            // UnHoldCall.
            Console.WriteLine("UnHoldCall: established {0}", softphone.getEstablishedSession()?.getSessionId());

            softphone.SendDTMF(call, 5);
            Console.WriteLine("SendDTMF: sent on call {0}", call);

            softphone.ReleaseCall(call, device);
            Console.WriteLine("ReleaseCall: session left={0}, all cleared={1}", softphone.getSession(int.Parse(call)) != null, softphone.isAllSessionCleared());

            softphone.Unregister();
            softphone.UnInit();
            Console.WriteLine("Unregister, UnInit: registered={0}, init={1}", softphone.IsRegister(), softphone.IsInit());
            return 0;
        }

        /// <summary>
        /// A user of a new domain with a SIP device (its registrar on this machine), saved in the datastore; then
        /// signed in to the back end as the client does (TWS_GetMyToken).
        /// </summary>
        static CUser SignIn(string backEnd)
        {
            // Eight hex digits of a new GUID make the user name new on each run, e.g.
            // "softphone3f2a9c1b". The name holds only letters and digits, so the token request
            // can put it into its query unescaped.
            string name = "softphone" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The datastore gets only the hash of "secret", while the token request sends "secret"
            // itself.
            var contact = new CContact
            {
                IsUser = true, DomainGuid = Guid.NewGuid().ToString(), Firstname = "Example", Lastname = name,
                UserInfos = new CUserInfos { Username = name, Password = CTokensController.HashPassword("secret"), Enabled = true },
                Devices = new List<CDevice>
                {
                    new CDevice
                    {
                        // Number "201" matches the SIP username; the example dials "202" from it.
                        Guid = Guid.NewGuid().ToString(), Number = "201",
                        SipConfiguration = new CSipConfiguration { Username = "201@127.0.0.1", Password = "secret", Proxy = "127.0.0.1", DtmfMethod = EDtmfMethod.INFO }
                    }
                }
            };
            // .Result blocks until the save ends, and the saved contact replaces the local one;
            // this is the contact the user holds.
            contact = CContext.Database.Save(contact).Result;

            CSeldarexManager.SELDAREX_Url = backEnd;
            using (var http = new HttpClient())
            {
                // Posts an empty body, with name and password in the query string; .Result blocks
                // until the answer arrives.
                var answer = http.PostAsync(backEnd + "api/TWS_UserWebApi/TWS_GetMyToken?username=" + name + "&password=secret", new StringContent("")).Result;
                // The answer's JSON body becomes the token the softphone's user carries.
                var token = JsonConvert.DeserializeObject<CToken>(answer.Content.ReadAsStringAsync().Result);
                var user = new CUser { Token = token, User = contact, Contact = new CContactBase { Contact = contact }, IsSoftphone = true };
                // Stored on the shared view model as well as returned.
                ViewModelLocator.Instance.Main.MyUser = user;
                return user;
            }
        }

        static void Wait(Func<bool> done, string what)
        {
            // At most 100 checks, 100 ms apart (about 10 s); the loop stops at the first check
            // that returns true.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
            // One more check after the loop, so a condition met during the final sleep still
            // passes.
            if (!done())
                throw new TimeoutException(what);
        }

        static void WaitCall(EConnectionState state)
        {
            // Each change to another state wakes the loop and starts a new 10-second wait; only 10
            // s with no call message at all throws.
            while (s_callState != state)
                if (!CallChanged.WaitOne(TimeSpan.FromSeconds(10)))
                    throw new TimeoutException("call " + state);
        }
    }
}
