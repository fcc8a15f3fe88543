/*
 * Drives the client's softphone manager against the running back end, from sign-in and SIP
 * registration to placing, holding and releasing a call. The constructor points the client's web
 * services at the fixture's http host, registers an audio manager, and subscribes to two messenger
 * channels. Softphone results go to m_states, and the first connection state of each call event
 * goes to m_callStates. Start makes a user, logs in and initializes a registered manager, and Call
 * then dials 202 and expects INITIATED then ONHOLD. xUnit builds a new instance for each test, and
 * Dispose drops its subscriptions.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DaldaLia;
using DorraRex;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Database;
using TWS_Manager;
using TWS_Models;
using TWS_Models.Interfaces;
using TWS_Models.Messenger;
using TWS_WebManager;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 009: DorraRex's softphone manager as the client drives it, on the PortSIP stand-in, with the back end
    /// answering its web services (number normalized and resolved for a call).
    /// </summary>
    [Collection("service")]
    public class SoftphoneTests : IDisposable
    {
        readonly ServiceFixture m_service;
        /// <summary>
        /// One token for both subscriptions, so Dispose can unregister them together and later
        /// instances do not feed this one's queues.
        /// </summary>
        readonly object m_recipient = new object();
        /// <summary>
        /// Blocking, so NextCallState can wait for an event that arrives on a messenger callback.
        /// </summary>
        readonly BlockingCollection<EConnectionState> m_callStates = new BlockingCollection<EConnectionState>();
        /// <summary>
        /// Only counted or searched after the fact, so no waiting is needed.
        /// </summary>
        readonly ConcurrentQueue<CResult> m_states = new ConcurrentQueue<CResult>();

        public SoftphoneTests(ServiceFixture service)
        {
            m_service = service;
            // A static setting that each instance points at the fixture's http host.
            CSeldarexManager.SELDAREX_Url = service.Http;
            // SimpleIoc.Default is process-wide, so the interface is registered only once across
            // test instances.
            if (!SimpleIoc.Default.IsRegistered<IAudioManager>())
                SimpleIoc.Default.Register<IAudioManager, CAudioManager>();
            CMessengerManager.SOFTPHONE_STATES.Receive(m_recipient, (NotificationMessage<CResult> m) => m_states.Enqueue(m.Content));
            CMessengerManager.GENERICEVENT_CALL.Receive(m_recipient, (NotificationMessage<CGenericCCo[]> m) =>
            {
                // Only events with a null notification are recorded, and only the first connection
                // of the first call is read.
                if (m.Notification == null)
                    m_callStates.Add(m.Content[0].m_Connections[0].m_currentState);
            });
        }

        /// <summary>
        /// A signed-in softphone user with a SIP device, and the manager initialized for it (registered).
        /// </summary>
        async Task<SoftphoneManager> Start()
        {
            CContact contact = ServiceFixture.NewUser();
            contact.Devices[0].Guid = Guid.NewGuid().ToString();
            contact.Devices[0].SipConfiguration = new CSipConfiguration { Username = "201@127.0.0.1", Password = "secret", Proxy = "127.0.0.1", DtmfMethod = EDtmfMethod.INFO };
            var user = new CUser
            {
                Token = new CToken { Guid = await m_service.Login(contact) }, User = contact, Contact = new CContactBase { Contact = contact }, IsSoftphone = true
            };
            // A global that each Start replaces, set before Init.
            ViewModelLocator.Instance.Main.MyUser = user;

            var softphone = new SoftphoneManager();
            // Passes no computer devices, a JSON options string, the log level and a log folder.
            // Until then waits up to about 10 seconds for IsRegister.
            softphone.Init(user, CWebServicesManager.Instance, new CComputerDevice[0], "{\"AEC\":true}", LogLevel.Info, "logs");
            Until(softphone.IsRegister);
            return softphone;
        }

        static void Until(Func<bool> done)
        {
            // Polls up to 100 times, 100 ms apart, about 10 seconds in all. It then asserts once
            // more, so a success on the last tick still passes.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done());
        }

        EConnectionState NextCallState()
        {
            // Fails with "no call event" after 10 seconds instead of blocking forever.
            Assert.True(m_callStates.TryTake(out EConnectionState state, TimeSpan.FromSeconds(10)), "no call event");
            return state;
        }

        async Task<string> Call(SoftphoneManager softphone)
        {
            await softphone.MakeCallSipAsync("202");
            Assert.Equal(EConnectionState.INITIATED, NextCallState());
            Assert.Equal(EConnectionState.ONHOLD, NextCallState());
            // The session id is returned as text, the form HoldCall, UnHoldCall and ReleaseCall
            // take; ReleaseCallClearsIt parses it back with int.Parse.
            return softphone.getEstablishedSession().getSessionId().ToString();
        }

        [Fact]
        public async Task InitAndRegisterRegisterTheSipAccount()
        {
            SoftphoneManager softphone = await Start();

            Assert.True(softphone.IsInit());
            // Init alone produced exactly one successful SoftphoneRegistered result.
            Assert.Single(m_states, s => s.Ok && s.InfoMessage == "SoftphoneRegistered");

            softphone.Register();
            // Registering again adds a second one, so the count reaches 2.
            Until(() => m_states.Count(s => s.Ok && s.InfoMessage == "SoftphoneRegistered") == 2);
            softphone.UnInit();
        }

        [Fact]
        public async Task MakeCallReachesTheCalledNumber()
        {
            SoftphoneManager softphone = await Start();

            string call = await Call(softphone);

            // The established session's caller field holds the dialled number.
            Assert.Equal("202", softphone.getEstablishedSession().caller);
            softphone.UnInit();
        }

        [Fact]
        public async Task HoldAndUnHoldTheCall()
        {
            SoftphoneManager softphone = await Start();
            string call = await Call(softphone);

            softphone.HoldCall(call, "201");
            // Holding reports REMOTEHELD, moves the session into the held list and leaves no
            // established session.
            Assert.Equal(EConnectionState.REMOTEHELD, NextCallState());
            Assert.Equal(call, Assert.Single(softphone.getHeldSessions()).getSessionId().ToString());
            Assert.Null(softphone.getEstablishedSession());

            softphone.UnHoldCall(call, "201");
            // Unholding reports ONHOLD again and empties the held list.
            Assert.Equal(EConnectionState.ONHOLD, NextCallState());
            Assert.Empty(softphone.getHeldSessions());
            softphone.UnInit();
        }

        [Fact]
        public async Task ReleaseCallClearsIt()
        {
            SoftphoneManager softphone = await Start();
            string call = await Call(softphone);

            softphone.ReleaseCall(call, "201");

            Assert.Equal(EConnectionState.DISCONNECTED, NextCallState());
            // After release, the id no longer finds a session.
            Assert.Null(softphone.getSession(int.Parse(call)));
            softphone.UnInit();
        }

        [Fact]
        public async Task CallActionsNeedTheRegistration()
        {
            // A manager that was never initialized accepts the dial but creates no delivered
            // outgoing session.
            var early = new SoftphoneManager();
            await early.MakeCallSipAsync("202");
            Assert.Null(early.getDeliveredOutSession());

            SoftphoneManager softphone = await Start();
            string call = await Call(softphone);
            softphone.Unregister();

            // After Unregister, the hold is not carried out, so the call stays established.
            softphone.HoldCall(call, "201");

            Assert.NotNull(softphone.getEstablishedSession());
            softphone.UnInit();
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(m_recipient);
        }
    }
}
