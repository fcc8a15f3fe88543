/*
 * Drives the toolkit web API against the PBX monitors and the event server. Each test builds a
 * fresh domain of three CSTA users through Domain, logs them in and issues call-control requests
 * with their tokens. Call posts an action with a query string and returns the raw body, which is 0
 * on success or an EError code as text. Calls reads a device's calls as CGenericCCo objects. Later
 * tests cover redial and callback forms, forwarding, number resolution, agents, event delivery to
 * a socket client, call data, presence and API keys.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The jobs of api/TWS_ToolkitWebApi with the PBX monitors' stand-in and the event server running.
    /// </summary>
    [Collection("service")]
    public class ToolkitTests
    {
        const string Api = "api/TWS_ToolkitWebApi/";
        readonly ServiceFixture m_service;

        public ToolkitTests(ServiceFixture service) { m_service = service; }

        /// <summary>
        /// Three users of one domain on a CSTA link, devices 201, 202 and 203.
        /// </summary>
        async Task<(CContact[] users, string[] tokens)> Domain()
        {
            // Each call makes a new domain Guid, so each test works with its own three users
            // numbered 201, 202 and 203.
            string domain = Guid.NewGuid().ToString();
            // ToArray runs the Select once, so each user is saved a single time before the logins.
            var users = new[] { "201", "202", "203" }.Select(number =>
            {
                var user = ServiceFixture.NewUser(domainGuid: domain);
                user.Devices = new List<CDevice> { new CDevice { Number = number, Protocole = EProtocol.CSTA_PROTOCOL, Guid = Guid.NewGuid().ToString() } };
                return CContext.Database.Save(user).Result;
            }).ToArray();
            // tokens[i] belongs to users[i], so index 0 acts for 201, index 1 for 202 and index 2
            // for 203.
            var tokens = new string[3];
            for (int i = 0; i < 3; i++)
                tokens[i] = await m_service.Login(users[i]);
            return (users, tokens);
        }

        Task<string> Call(string action, string query) => m_service.Post(Api + action + "?" + query);

        /// <summary>
        /// A null body, returned when the token's user does not own the device, deserializes to a
        /// null array; an owned device with no calls gives an empty array.
        /// </summary>
        async Task<CGenericCCo[]> Calls(string token, string device)
            => Newtonsoft.Json.JsonConvert.DeserializeObject<CGenericCCo[]>(await Call("TWS_QueryCCosByDevice", "tokenGuid=" + token + "&szDevice=" + device));

        [Fact]
        public async Task CallIsMadeAnsweredHeldRetrievedTransferredAndCleared()
        {
            var (users, tokens) = await Domain();
            // 201 dials 202; the call shows once on 201 and is hidden from user2 querying 201,
            // while 202 is still ringing.
            Assert.Equal("0", await Call("EvriTia", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=202"));
            var call = Assert.Single(await Calls(tokens[0], "201"));
            Assert.Null(await Calls(tokens[1], "201"));
            Assert.Equal(EConnectionState.ECONNECTION_STATE_ALERTING, call.m_Connections.Single(c => c.m_deviceNumber == "202").m_currentState);

            // Answering needs the call id taken from the query and the answering user's own
            // device.
            Assert.Equal("0", await Call("TWS_AnswerCall", "tokenGuid=" + tokens[1] + "&szCall=" + call.m_ccoId + "&szDevice=202"));
            Assert.Equal(call.m_ccoId, JObject.Parse(await Call("TWS_GetActiveCCo", "tokenGuid=" + tokens[1] + "&szDevice=202"))["m_ccoId"]);
            // While the call is held, 201 has no active connection; retrieving it makes 201 the
            // active connection again.
            Assert.Equal("0", await Call("TWS_HoldCallActive", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Equal("null", await Call("TWS_GetActiveConnection", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Equal("0", await Call("TWS_RetrieveCallHeld", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Equal("201", (string)JObject.Parse(await Call("TWS_GetActiveConnection", "tokenGuid=" + tokens[0] + "&szDevice=201"))["m_deviceNumber"]);

            // A consultation to 203 adds a second call on 201; the transfer then joins 202 and 203
            // in one call and leaves 201 with none.
            Assert.Equal("0", await Call("TWS_ConsultationCallActive", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=203"));
            Assert.Equal(2, (await Calls(tokens[0], "201")).Length);
            Assert.Equal("0", await Call("TWS_TransferCallTransActive", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Empty(await Calls(tokens[0], "201"));
            var transferred = Assert.Single(await Calls(tokens[1], "202"));
            Assert.Equal(new[] { "202", "203" }, transferred.m_Connections.Select(c => c.m_deviceNumber).OrderBy(d => d));

            // When 202 hangs up, the two-party call also ends for 203, and 201 has nothing left to
            // hold.
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", "tokenGuid=" + tokens[1] + "&szDevice=202"));
            Assert.Empty(await Calls(tokens[2], "203"));
            Assert.NotEqual("0", await Call("TWS_HoldCallActive", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            // An unknown token returns the WS_INVALID_LOGIN code as text.
            Assert.Equal(((int)EError.WS_INVALID_LOGIN).ToString(), await Call("EvriTia", "tokenGuid=unknown&szDevice=201&szTo=202"));
        }

        [Fact]
        public async Task CallState()
        {
            var (users, tokens) = await Domain();
            string t = "tokenGuid=" + tokens[0];
            // The ByDefaultDevice forms act on 201, the user's only device.
            Assert.Equal("true", await Call("TWS_IsMyDevice", t + "&Device=201"));
            Assert.Equal("0", await Call("EvriTiaByDefaultDevice", t + "&szTo=202"));
            string ccoId = (string)Assert.Single(JArray.Parse(await Call("TWS_QueryCCosByDefaultDevice", t)))["m_ccoId"];
            // This query takes no token and still returns the call just made on 201.
            Assert.Equal(ccoId, (string)JObject.Parse(await Call("TWS_QueryConnectionActiveFromAllDomain", "szDevice=201"))["m_ccoId"]);
            Assert.Equal("0", await Call("TWS_SnapshotDevice", t + "&szDevice=201"));
            // The snapshot is refused for 203, which belongs to another user.
            Assert.NotEqual("0", await Call("TWS_SnapshotDevice", t + "&szDevice=203"));
        }

        [Fact]
        public async Task MakeCallForms()
        {
            var (users, tokens) = await Domain();
            string t = "tokenGuid=" + tokens[0];
            // OpenMakeCall is refused until the domain holds an authorization on the CAL
            // application.
            Assert.Equal(((int)EError.WS_APP_NOT_AUTHORIZED).ToString(), await Call("TWS_OpenMakeCall", t + "&szDevice=201&szTo=202"));
            CContext.Database.Save(new CAuthorization { GuidWho = users[0].DomainGuid, GuidWhat = CTwsApplicationsGuids.CAL });
            Assert.Equal("0", await Call("TWS_OpenMakeCall", t + "&szDevice=201&szTo=202"));
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", t + "&szDevice=201"));
            Assert.Equal("0", await Call("TWS_OpenMakeCallByDefaultDevice", t + "&szTo=203"));
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", t + "&szDevice=201"));

            // The last number dialled from 201 is 203, and both TWS_BisByDefaultDevice and TWS_Bis
            // redial it.
            Assert.Equal("\"203\"", await Call("TWS_GetBisNumber", t + "&szDevice=201"));
            Assert.Equal("0", await Call("TWS_BisByDefaultDevice", t));
            Assert.Single(await Calls(tokens[2], "203"));
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", t + "&szDevice=201"));
            Assert.Equal("0", await Call("TWS_Bis", t + "&szDevice=201"));
            Assert.Single(await Calls(tokens[2], "203"));
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", t + "&szDevice=201"));

            // The callback form yields one call that holds both 202 and 203.
            Assert.Equal("0", await Call("EvriTiabackByDefaultDevice", t + "&szNum1=202&szNum2=203"));
            var joined = Assert.Single(await Calls(tokens[1], "202"));
            Assert.Equal(new[] { "202", "203" }, joined.m_Connections.Select(c => c.m_deviceNumber).OrderBy(d => d));
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", "tokenGuid=" + tokens[1] + "&szDevice=202"));

            // TWS_Make2CallTransferInGroup takes no token; it finds the domain and the callback
            // group by name, and that group's device is 201; an unknown domain name gives
            // WS_APP_NOT_AUTHORIZED.
            string domainName = "domain-" + users[0].DomainGuid;
            CContext.Database.Save(new CDomain { Guid = users[0].DomainGuid, Name = domainName });
            CContext.Database.Save(new CCallbackGroup { DomainGuid = users[0].DomainGuid, Name = "group", Devices = new List<CDevice> { users[0].Devices[0] } });
            Assert.Equal("0", await Call("TWS_Make2CallTransferInGroup", "DomainName=" + domainName + "&GroupName=group&FirstCall=202&SecondCall=203"));
            Assert.Single(await Calls(tokens[1], "202"));
            Assert.Equal(((int)EError.WS_APP_NOT_AUTHORIZED).ToString(), await Call("TWS_Make2CallTransferInGroup", "DomainName=none&GroupName=group&FirstCall=202&SecondCall=203"));
        }

        [Fact]
        public async Task ProvidersState()
        {
            var (users, tokens) = await Domain();
            string domain = "domainGuid=" + users[0].DomainGuid;
            // With protocol None, no state is returned and the body is JSON null.
            Assert.Equal("null", await Call("TWS_GetProvidersState", domain + "&protocol=None"));
        }

        [Fact]
        public async Task EachProtocolHasItsOwnMonitor()
        {
            var (users, tokens) = await Domain();
            // With user2's device switched to VTI, the CSTA call from 201 shows on 201 but not on
            // 202, yet 202 can still place a call of its own.
            users[1].Devices[0].Protocole = EProtocol.VTI_PROTOCOL;
            CContext.Database.Save(users[1]);
            Assert.Equal("0", await Call("EvriTia", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=202"));
            Assert.Single(await Calls(tokens[0], "201"));
            Assert.Empty(await Calls(tokens[1], "202"));
            Assert.Equal("0", await Call("EvriTia", "tokenGuid=" + tokens[1] + "&szDevice=202&szTo=203"));
            Assert.Single(await Calls(tokens[1], "202"));
        }

        [Fact]
        public async Task ConferenceAlternateAndDivert()
        {
            var (users, tokens) = await Domain();
            await Call("EvriTia", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=202");
            Assert.Equal("0", await Call("TWS_AnswerCallQueued", "tokenGuid=" + tokens[1] + "&szDevice=202"));
            Assert.Equal("0", await Call("TWS_ConsultationCallActive", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=203"));
            // After alternating between the two calls, the conference merges 201, 202 and 203 into
            // one call with three connections; when 201 leaves, 202 and 203 stay connected.
            Assert.Equal("0", await Call("TWS_AlternateCallActive", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Equal("0", await Call("TWS_ConferenceCallActive", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Equal(3, Assert.Single(await Calls(tokens[0], "201")).m_Connections.Length);
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", "tokenGuid=" + tokens[0] + "&szDevice=201"));
            Assert.Equal(2, Assert.Single(await Calls(tokens[1], "202")).m_Connections.Length);
            Assert.Equal("0", await Call("TWS_ClearConnectionActive", "tokenGuid=" + tokens[1] + "&szDevice=202"));

            await Call("EvriTia", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=202");
            // Diverting the ringing call moves it off 202 to 203, where it is answered and the
            // digits 12 are sent as DTMF.
            Assert.Equal("0", await Call("TWS_DivertCallQueued", "tokenGuid=" + tokens[1] + "&szDevice=202&szTo=203"));
            Assert.Empty(await Calls(tokens[1], "202"));
            Assert.Equal("0", await Call("TWS_AnswerCallQueued", "tokenGuid=" + tokens[2] + "&szDevice=203"));
            Assert.Equal("0", await Call("TWS_ActionSendDTMFActiveCall", "tokenGuid=" + tokens[2] + "&szDevice=203&szDTMF=12"));
        }

        [Fact]
        public async Task ForwardsAreSetReadBackAndCancelled()
        {
            var (users, tokens) = await Domain();
            string me = "tokenGuid=" + tokens[0] + "&userGuid=" + users[0].Guid;
            // The second request, made with user1's token for user0, leaves the forward number
            // unchanged, since the read-back still shows 0612345678.
            Assert.Equal("0", await Call("TWS_SetForwardOn", me + "&szTo=0612345678&intType=1"));
            await Call("TWS_SetForwardOn", "tokenGuid=" + tokens[1] + "&userGuid=" + users[0].Guid + "&szTo=0699&intType=1");
            var info = JObject.Parse(await Call("TWS_QueryDeviceForwardInfo", me));
            Assert.Equal("0612345678", (string)info["ForwardNumber"]);
            // QueryDevice with f=1 answers 1 while that forward is set.
            Assert.Equal("1", await Call("TWS_QueryDevice", me + "&f=1"));

            Assert.Equal("0", await Call("TWS_SetForwardOff", me + "&intType=1"));
            // Once the forward is cancelled, the number reads back as an empty string.
            Assert.Equal("", (string)JObject.Parse(await Call("TWS_QueryDeviceForwardInfoByDevice", "tokenGuid=" + tokens[0] + "&szDevice=201"))["ForwardNumber"]);
            Assert.Equal("0", await Call("TWS_SetForwardOnByDevice", "tokenGuid=" + tokens[0] + "&szDevice=201&szTo=203&intType=2"));
            Assert.Equal("0", await Call("TWS_SetForwardOffByDevice", "tokenGuid=" + tokens[0] + "&szDevice=201&intType=2"));
            // The facility form leaves a call with a connection on 201.
            Assert.Equal("0", await Call("TWS_SetForwardByFacility", "tokenGuid=" + tokens[0] + "&szTo=203&szType=Immediate"));
            Assert.Contains(await Calls(tokens[0], "201"), c => c.m_Connections.Any(l => l.m_deviceNumber == "201"));
        }

        [Fact]
        public async Task ResolveAndNormaliseNumbers()
        {
            var (users, tokens) = await Domain();
            string t = "tokenGuid=" + tokens[0];
            // 202 resolves to user2's contact through both Resolve names and through the ForCall
            // form.
            Assert.Equal(users[1].Guid, (string)JObject.Parse(await Call("TWS_Resolve", t + "&number=202"))["Guid"]);
            Assert.Equal(users[1].Guid, (string)JObject.Parse(await Call("Resolve", t + "&number=202"))["Guid"]);
            Assert.Equal(users[2].Guid, (string)JObject.Parse(await Call("TWS_ResolveForCall", t + "&number=203"))["Guid"]);
            // Supervision resolving gives null until the caller's AuthorizeSupervisionInformation
            // parameter names, in lower case, a group that holds the supervised user.
            Assert.Equal("null", await Call("TWS_ResolveForSupervistion", t + "&supervisedNumber=202&searchNumber=203"));
            string group = "Supervised" + users[0].Guid;
            CContext.Controllers.Parameters.SetParameter(users[0].Guid, new CMiniParameter { Name = "AuthorizeSupervisionInformation", Value = group.ToLower() });
            CContext.Database.Save(new CGroup { Name = group, DomainGuid = users[0].DomainGuid, UsersGuids = new List<string> { users[1].Guid } });
            Assert.Equal(users[2].Guid, (string)JObject.Parse(await Call("TWS_ResolveForSupervistion", t + "&supervisedNumber=202&searchNumber=203"))["Guid"]);
            // A number that matches no user still resolves, with the number itself as Lastname.
            Assert.Equal("0699", (string)JObject.Parse(await Call("TWS_ResolveForSupervistion", t + "&supervisedNumber=202&searchNumber=0699"))["Lastname"]);
            // Spaces are removed; the SMS form keeps the leading +, which is escaped because a raw
            // + in a query string reads as a space.
            Assert.Equal("\"0612345678\"", await Call("TWS_NormalizeNumber", t + "&szTo=06 12 34 56 78"));
            Assert.Equal("\"+33612345678\"", await Call("TWS_NormalizeSMSNumber", t + "&szTo=" + Uri.EscapeDataString("+33 6 12 34 56 78")));
            Assert.Equal("\"202\"", await Call("TWS_ResolveNumber", t + "&szTo=202"));
            Assert.Equal("\"202\"", await Call("TWS_ResolveNumberByUserGuid", t + "&userGuid=" + users[0].Guid + "&szTo=202"));
            // With the vmNumber parameter set and a MAL authorization held, the GET returns 8000
            // as a JSON string.
            CContext.Controllers.Parameters.SetParameter(users[0].Guid, new CMiniParameter { Name = "vmNumber", Value = "8000" });
            CContext.Database.Save(new CAuthorization { GuidWho = users[0].Guid, GuidWhat = CTwsApplicationsGuids.MAL });
            Assert.Equal("\"8000\"", await m_service.Get(Api + "getMyvmNumber?userGuid=" + users[0].Guid));
        }

        [Fact]
        public async Task AgentsAndDeviceSets()
        {
            var (users, tokens) = await Domain();
            string t = "tokenGuid=" + tokens[0];
            // The result of the set request is not checked; the agent state then reads back as 3
            // for 201.
            await Call("TWS_SetAgentState", t + "&agentId=a1&state=3");
            Assert.Equal("3", await Call("TWS_QueryAgentState", t + "&szDevice=201"));

            // 201 has exactly one device set, named CTI.
            Assert.Equal("CTI", (string)Assert.Single(JArray.Parse(await Call("TWS_GetMyDeviceSetList", t + "&szDevice=201")))["m_name"]);
        }

        [Fact]
        public async Task MessageEventReachesTheEventServer()
        {
            var (users, tokens) = await Domain();
            // Events handed to the callback are queued, so the test thread can wait for them with
            // a timeout.
            var received = new BlockingCollection<CGenericEvent>();
            using (var listener = new CGenericSocketClient("", evt => received.Add((CGenericEvent)evt), false, false, ESocketServerType.SYNCHRONE, users[1].Guid, 0))
            {
                // Waits up to 10 s for the socket to connect, so no event goes out before anyone
                // listens.
                Assert.True(SpinWait.SpinUntil(() => listener.IsConnected, 10000));
                // Each post's _xmlEvent is its own token, so the received message shows which post
                // produced the event; both posts must answer 204 No Content.
                foreach (string token in new[] { "unknown", tokens[0] })
                    await m_service.Post(Api + "TWS_SendMessageEvent?tokenGuid=" + token + "&_userGuid=" + users[1].Guid + "&_class=Chat&_application=TWS-CAL&_xmlEvent=" + token, null, System.Net.HttpStatusCode.NoContent);
                // The first event received carries the valid token, so the post with the unknown
                // token produced no event ahead of it.
                Assert.True(received.TryTake(out CGenericEvent evt, 10000));
                Assert.Equal(users[1].Guid, evt.userGuid);
                Assert.Equal(tokens[0], evt.genericMessageEvent.Message);
            }
        }

        [Fact]
        public async Task CallDataPresenceApiKeysAndHelpers()
        {
            // add=false sets k1 to a and add=true appends b; after the rename, the data is found
            // under k2 as ab and k1 is gone.
            Assert.Equal("0", await Call("TWS_SetCallData", "key=k1&data=a&add=false"));
            Assert.Equal("0", await Call("TWS_SetCallData", "key=k1&data=b&add=true"));
            Assert.Equal("0", await Call("TWS_ChangeKeyCallData", "oldkey=k1&newkey=k2"));
            Assert.Equal("\"ab\"", await Call("TWS_GetCallData", "key=k2"));
            Assert.Equal("null", await Call("TWS_GetCallData", "key=k1"));

            var user = ServiceFixture.NewUser();
            // A SIP presence with busy status ONLINE reads back as PresenceValue 0; a user with no
            // presence set has no entries in AllPresences.
            CContext.Controllers.Contacts.SetPresence(user.Guid, new CPresenceInfo { Type = EPresenceType.SIP, StatusBusy = "ONLINE" });
            var presence = JObject.Parse(await Call("TWS_GetUserPresence", "username_or_email=" + user.UserInfos.Username));
            Assert.Equal(0, (int)presence["PresenceValue"]);
            var none = JObject.Parse(await Call("TWS_GetUserPresence", "username_or_email=" + ServiceFixture.NewUser().UserInfos.Username));
            Assert.Empty(none["AllPresences"]);

            // The key is listed under its company, is deleted with Ok true, and the list is empty
            // afterwards.
            var key = JObject.Parse(await Call("TWS_CreateApiKey", "servername=s1&guidCompany=c-" + user.Guid + "&ownerguid=" + user.Guid));
            var keys = JObject.Parse(await Call("TWS_GetApiKeys", "guidCompany=c-" + user.Guid));
            Assert.Equal((string)key["Guid"], (string)keys["Result"][0]["Guid"]);
            Assert.True((bool)JObject.Parse(await Call("TWS_DeleteApiKey", "apiKeyGuid=" + key["Guid"]))["Ok"]);
            Assert.Empty(JObject.Parse(await Call("TWS_GetApiKeys", "guidCompany=c-" + user.Guid))["Result"]);

        }
    }
}
