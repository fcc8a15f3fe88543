/*
 * Calls the WCF services of the web services site through generated clients, with fresh users made
 * for each test. Users creates one new domain, saves one user per protocol given on devices 201,
 * 202 and onward, and logs each in for a token. The toolkit tests then create and clear calls, set
 * forwards and send messages with those tokens. Accepted calls return 0, and EError codes or null
 * mark an unknown or refused token. The class joins the service collection, so the fixture's
 * processes, site and service are already running.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Telvirex.TWS.GenericClass;
using BelmeRa;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_ToolkitWebSvcV5;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The WCF services of the web services site (scripts/site.sh, started by the fixture), called through
    /// 021's generated clients at the addresses 021 gives them.
    /// </summary>
    [Collection("service")]
    public class SiteTests
    {
        readonly ServiceFixture m_service;

        public SiteTests(ServiceFixture service) { m_service = service; }

        internal static EndpointAddress Address(string path, EPortsName port = EPortsName._TWS_WCFUSER) => new EndpointAddress("http://localhost:" + CContext.Ports[port.ToString()] + path);

        /// <summary>
        /// A new client each time, with the raised message size so long replies such as call lists
        /// get through.
        /// </summary>
        static ToolkitWebSvcClient Toolkit() => new ToolkitWebSvcClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, Address("/tws/tws_toolkitwebsvc/tws_toolkitwebsvc.svc"));

        /// <summary>
        /// Users of one new domain, devices 201, 202 ... on the protocols given, and their tokens.
        /// </summary>
        Task<(CContact[] users, string[] tokens)> Users(params EProtocol[] protocols) => Users(m_service, protocols);

        /// <summary>
        /// The fixture is passed in so other classes can reuse this. The domain GUID is made once,
        /// so all the users share one domain.
        /// </summary>
        internal static async Task<(CContact[] users, string[] tokens)> Users(ServiceFixture service, params EProtocol[] protocols)
        {
            string domainGuid = Guid.NewGuid().ToString();
            var users = protocols.Select((protocol, i) =>
            {
                CContact user = ServiceFixture.NewUser(domainGuid: domainGuid);
                // The admin-saved device is replaced by one with a GUID, the protocol and number
                // 201 + i; for example, the second protocol gives 202. The contact is then saved
                // again through the program's database, and the saved copy is kept.
                user.Devices[0] = new CDevice { Guid = Guid.NewGuid().ToString(), Number = (201 + i).ToString(), Protocole = protocol };
                return CContext.Database.Save(user).Result;
            }).ToArray();
            // Logins run concurrently, and Task.WhenAll keeps the results in the order of users,
            // so tokens[i] belongs to users[i].
            return (users, await Task.WhenAll(users.Select(u => service.Login(u))));
        }

        [Fact]
        public async Task ToolkitServiceMakesQueriesAndClearsCalls()
        {
            var (users, tokens) = await Users(EProtocol.STANDARD, EProtocol.STANDARD);
            var toolkit = Toolkit();
            // An unknown token gives EER_NO_OPENED_CONNEXION. The token of 201's user calling from
            // 202 gives EER_DENIED_ACCESS.
            Assert.Equal((int)EError.EER_NO_OPENED_CONNEXION, toolkit.EvriTia("unknown", "201", "202"));
            Assert.Equal((int)EError.EER_DENIED_ACCESS, toolkit.EvriTia(tokens[0], "202", "201"));

            Assert.Equal(0, toolkit.EvriTia(tokens[0], "201", "202"));
            // The accepted call shows for the called user, with device 202 alerting.
            var call = Assert.Single(toolkit.TWS_QueryCCosByDevice(tokens[1], "202"));
            Assert.Equal(EConnectionState.ECONNECTION_STATE_ALERTING, call.m_Connections.Single(c => c.m_deviceNumber == "202").m_currentState);
            // Clearing from 201 removes the call, so 202's query comes back empty.
            Assert.Equal(0, toolkit.TWS_ClearConnectionActive(tokens[0], "201"));
            Assert.Empty(toolkit.TWS_QueryCCosByDevice(tokens[1], "202"));

            Assert.Equal(0, toolkit.EvriTiaByDefaultDevice(tokens[1], "201"));
            // The call made with 202's token toward 201 lists both devices when queried from 201.
            // Sorting keeps the check independent of connection order.
            Assert.Equal(new[] { "201", "202" }, Assert.Single(toolkit.TWS_QueryCCosByDevice(tokens[0], "201")).m_Connections.Select(c => c.m_deviceNumber).OrderBy(d => d));
        }

        [Fact]
        public async Task ToolkitServiceSetsAndReadsForwards()
        {
            var (users, tokens) = await Users(EProtocol.STANDARD);
            var toolkit = Toolkit();
            // The number is stored without its spaces, so "06 12 34 56 78" reads back as
            // 0612345678.
            Assert.Equal(0, toolkit.TWS_SetForwardOn(tokens[0], users[0].Guid, "06 12 34 56 78", 1));
            Assert.Equal("0612345678", toolkit.TWS_QueryDeviceForwardInfo(tokens[0], users[0].Guid).ForwardNumber);
            Assert.Equal(0, toolkit.TWS_SetForwardOff(tokens[0], users[0].Guid, 1));
            // After the forward is turned off, the number reads back as an empty string, not null.
            Assert.Equal("", toolkit.TWS_QueryDeviceForwardInfo(tokens[0], users[0].Guid).ForwardNumber);
            // An unknown token gives null instead of forward info.
            Assert.Null(toolkit.TWS_QueryDeviceForwardInfo("unknown", users[0].Guid));
        }

        [Fact]
        public async Task ToolkitServiceUsesTheMonitorOfTheDevicesProtocol()
        {
            // The second device is on ETHERNET, so the two users go through different monitors.
            var (users, tokens) = await Users(EProtocol.STANDARD, EProtocol.ETHERNET);
            var toolkit = Toolkit();
            Assert.Equal(0, toolkit.EvriTia(tokens[0], "201", "202"));
            Assert.Single(toolkit.TWS_QueryCCosByDevice(tokens[0], "201"));
            // The call placed from the STANDARD device does not show in 202's query. The one
            // placed with 202's own token below does.
            Assert.Empty(toolkit.TWS_QueryCCosByDevice(tokens[1], "202"));
            Assert.Equal(0, toolkit.EvriTiaByDefaultDevice(tokens[1], "201"));
            Assert.Single(toolkit.TWS_QueryCCosByDevice(tokens[1], "202"));
        }

        [Fact]
        public async Task ToolkitServiceSendsMessagesThroughTheEventServer()
        {
            var (users, tokens) = await Users(EProtocol.STANDARD);
            // Filled from the socket callback on another thread; TryTake below waits on it.
            var messages = new BlockingCollection<CGenericMessageEvent>();
            // users[0].Guid is given to the client, and the messages below are sent to that Guid.
            // The callback casts each event to CGenericEvent.
            using (var client = new CGenericSocketClient("", e => messages.Add(((Telvirex.TWS.GenericClass.CGenericEvent)e).genericMessageEvent), false, false, ESocketServerType.SYNCHRONE, users[0].Guid, 0))
            {
                // Waits up to 10 seconds for the connection, so nothing is sent before the client
                // is listening.
                Assert.True(SpinWait.SpinUntil(() => client.IsConnected, 10000));
                // The message with an unknown token goes first. The first message received must be
                // the genuine one, so the forged one never arrives ahead of it.
                Toolkit().TWS_SendMessageEvent("unknown", users[0].Guid, "Chat", "TWS-CAL", "forged");
                Toolkit().TWS_SendMessageEvent(tokens[0], users[0].Guid, "Chat", "TWS-CAL", "hello " + users[0].Guid);
                Assert.True(messages.TryTake(out CGenericMessageEvent message, 10000));
                Assert.Equal("hello " + users[0].Guid, message.Message);
            }
        }

        [Fact]
        public async Task BelmeRaGivesTheUsersProfile()
        {
            var (users, tokens) = await Users(EProtocol.STANDARD);
            // Set through the program's own controllers, so the profile must read it back from
            // storage.
            CContext.Controllers.Parameters.SetParameter(users[0].Guid, new CMiniParameter { Name = "AlerterContent", Value = "news" });
            var client = new UserServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, Address("/tws/belmera/belmera.svc"));
            CUserProfile profile = client.TWS_GetMyProfile(tokens[0]);
            Assert.Equal(users[0].UserInfos.Username, profile.User.UserInfos.Username);
            // The profile carries the user without the password.
            Assert.Null(profile.User.UserInfos.Password);
            Assert.Equal("news", Assert.Single(profile.Parameters, p => p.Name == "AlerterContent").Value);
            // An unknown token yields null.
            Assert.Null(client.TWS_GetMyProfile("unknown"));
        }
    }
}
