/*
 * Drives the user web API over HTTP through the shared ServiceFixture (Post, PostJson, Login), and
 * checks the answers either as typed JSON or as raw body text such as "null", "0" or a quoted
 * string. Each test creates fresh users with ServiceFixture.NewUser, so tests do not depend on
 * records left by other tests. Where a case needs data the API cannot create, the test writes it
 * directly through CContext.Controllers or CContext.Database first and then reads it back over
 * HTTP. One test waits on a CGenericSocketClient for the event a parameter change raises. Another
 * calls through the client-side CWebServicesManager after pointing CSeldarexManager.SELDAREX_Url
 * at the fixture.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Telvirex.TWS.GenericClass;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Manager;
using TWS_WebManager;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The user's own account jobs of api/TWS_UserWebApi, against the MongoDB stand-in.
    /// </summary>
    [Collection("service")]
    public class UserAccountTests
    {
        /// <summary>
        /// Every URL is this prefix plus a method name and a query string built by plain
        /// concatenation, so values go unescaped unless wrapped explicitly, as the admin secret is.
        /// </summary>
        const string Api = "api/TWS_UserWebApi/";
        /// <summary>
        /// xUnit injects the one fixture shared by the "service" collection, whose classes do not
        /// run in parallel with each other.
        /// </summary>
        readonly ServiceFixture m_service;

        public UserAccountTests(ServiceFixture service) { m_service = service; }

        [Fact]
        public async Task LoginAndTokens()
        {
            var user = ServiceFixture.NewUser();
            // The auto-connect answer needs only a username and is parsed as a loose JObject,
            // because the test reads just two of its fields.
            var auto = JObject.Parse(await m_service.Post(Api + "TWS_GetAutoConnectInfos?username=" + user.UserInfos.Username));
            Assert.True((bool)auto["IsUser"]);
            Assert.Equal("WindowsSecurity", (string)auto["AuthMethods"]);

            // Later steps compare other ways of getting a token against this value, which shows
            // that each of those routes returns the same token for the user.
            string token = await m_service.Login(user);
            Assert.False(string.IsNullOrEmpty(token));

            // The key is created directly in the controller and bound to the user's guid; its Guid
            // goes in the query, and "server1" with its Secret serve as the admin credentials
            // below.
            var key = CContext.Controllers.ApiKeys.Create(EApiKeyType.TokenBased, EApiKeyScope.UserScope, "company", "server1", user.Guid);
            var byKey = await m_service.PostJson<CResult<CToken>>(Api + "TWS_GetMyToken2?apiKey=" + key.Guid + "&username=" + user.UserInfos.Username + "&password=secret");
            Assert.True(byKey.Ok);
            Assert.Equal(token, byKey.Result.Guid);
            // An unknown apiKey must fail even though the username and password are right.
            var noKey = await m_service.PostJson<CResult<CToken>>(Api + "TWS_GetMyToken2?apiKey=unknown&username=" + user.UserInfos.Username + "&password=secret");
            Assert.False(noKey.Ok);

            // This admin route takes no user password: the key's name and its Secret authenticate
            // the caller. The Secret is escaped so that any characters reserved in a query string
            // reach the server unchanged.
            var admin = await m_service.PostJson<CResult<CToken>>(Api + "TWS_GetMyTokenAdmin?apiKey=" + key.Guid + "&adminUsername=server1&adminPassword="
                + Uri.EscapeDataString(key.Secret) + "&username=" + user.UserInfos.Username);
            Assert.Equal(token, admin.Result.Guid);
            var wrongAdmin = await m_service.PostJson<CResult<CToken>>(Api + "TWS_GetMyTokenAdmin?apiKey=" + key.Guid + "&adminUsername=server1&adminPassword=x&username=" + user.UserInfos.Username);
            Assert.False(wrongAdmin.Ok);
        }

        [Fact]
        public async Task OwnProfileAndAccount()
        {
            var user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);
            // The parameter is seeded for this user so that the profile's Parameters list and
            // TWS_GetMyAlerter below both have something to return.
            CContext.Controllers.Parameters.SetParameter(user.Guid, new CMiniParameter { Name = "AlerterContent", Value = "<alerter/>" });

            var profile = await m_service.PostJson<CUserProfile>(Api + "TWS_GetMyProfile?guidToken=" + token);
            Assert.Equal(user.Guid, profile.User.Guid);
            // The profile answer sends the password back as null, whereas TWS_GetMyUser further
            // down blanks it to "".
            Assert.Null(profile.User.UserInfos.Password);
            Assert.Contains(profile.Parameters, p => p.Name == "AlerterContent");
            // The answer depends on appVersion: 5000 yields a full profile, while 1 yields the
            // JSON literal null.
            Assert.NotNull((await m_service.PostJson<CUserProfile>(Api + "TWS_GetMyProfileByVersion?guidToken=" + token + "&appVersion=5000")).User);
            Assert.Equal("null", await m_service.Post(Api + "TWS_GetMyProfileByVersion?guidToken=" + token + "&appVersion=1"));
            Assert.Null((await m_service.PostJson<CUserProfile>(Api + "TWS_GetMyPorfileLite?guidToken=" + token)).Parameters);
            // Raw bodies keep the JSON quotes, so the string answers are compared with their
            // quotes included.
            Assert.Equal("\"<alerter/>\"", await m_service.Post(Api + "TWS_GetMyAlerter?guidToken=" + token));
            Assert.Equal("\"\"", await m_service.Post(Api + "TWS_GetMyApplicationPages?guidToken=" + token));

            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetUserCulture?guidToken=" + token + "&newCulture=fr-FR")).Ok);
            // Device 201 is the device the new user's record holds, since the values set here are
            // read back from Devices[0].
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetUserDevicePassword?guidToken=" + token + "&deviceNumber=201&newPassword=sip1")).Ok);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetUserVoicemailPassword?guidToken=" + token + "&newVoiceMailPassword=1234")).Ok);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetDeviceAdminInfo?guidToken=" + token + "&deviceNumber=201&adminUsername=adm&adminPassword=pw")).Ok);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetDeviceIp?guidToken=" + token + "&deviceNumber=201&ip=127.0.0.2")).Ok);
            // An address that does not parse is refused, and the call answers Ok false.
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_SetDeviceIp?guidToken=" + token + "&deviceNumber=201&ip=not-an-ip")).Ok);
            var me = await m_service.PostJson<CContact>(Api + "TWS_GetMyUser?guidToken=" + token);
            Assert.Equal("", me.UserInfos.Password);
            Assert.Equal("fr-FR", me.UserInfos.Culture);
            Assert.Equal("1234", me.UserInfos.VoicemailPassword);
            // The four device values are compared as one array in the order SIP password, admin
            // username, admin password, IP, so a mismatch shows all of them at once.
            Assert.Equal(new[] { "sip1", "adm", "pw", "127.0.0.2" }, new[] { me.Devices[0].SipConfiguration.Password, me.Devices[0].AdminUsername, me.Devices[0].AdminPassword, me.Devices[0].Ip });

            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetUserPassword?guidToken=" + token + "&newPassword=other")).Ok);
            // After the change, the old password "secret" gets no token, which comes back as the
            // raw body null.
            Assert.Equal("null", await m_service.Post(Api + "TWS_GetMyToken?username=" + user.UserInfos.Username + "&password=secret"));
            // The new password returns the same token as before, so changing the password does not
            // replace the token.
            Assert.Equal(token, await m_service.Login(user, "other"));
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_GenerateUserPassword?username=" + user.UserInfos.Username)).Ok);
        }

        [Fact]
        public async Task Notifications()
        {
            var user = ServiceFixture.NewUser();
            // The second user is in the same domain, and the document's ACL below names both
            // users.
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            string token = await m_service.Login(user), otherToken = await m_service.Login(other);
            var document = CContext.Database.Save(new CDocument { OwnerGuid = user.Guid, Subject = "hello", Acls = new List<string> { user.Guid, other.Guid } }).Result;

            // A send with an unknown token; its answer is not checked here, but the single pending
            // notification asserted below proves this "forged" one was not delivered.
            await m_service.PostJson<CResult>(Api + "TWS_SendNotification?guidToken=unknown&includeOwner=false",
                new CNotification { NotifGuid = "x-" + document.Guid, OwnerGuid = user.Guid, Acls = document.Acls, Parameter = document.Guid, Summary = "forged" });
            // With includeOwner=false, the sender gets nothing back, which the next check
            // confirms. Only the other member of the ACL receives the notification.
            var sent = await m_service.PostJson<CResult>(Api + "TWS_SendNotification?guidToken=" + token + "&includeOwner=false",
                new CNotification { NotifGuid = "n-" + document.Guid, OwnerGuid = user.Guid, Acls = document.Acls, Parameter = document.Guid, Summary = "hello" });
            Assert.True(sent.Ok);
            Assert.Empty(await m_service.PostJson<CNotification[]>(Api + "TWS_GetMyNotifications?guidToken=" + token));
            var pending = await m_service.PostJson<CNotification[]>(Api + "TWS_GetMyNotifications?guidToken=" + otherToken);
            Assert.Equal("hello", Assert.Single(pending).Summary);
            Assert.Equal(document.Guid, Assert.Single(await m_service.PostJson<CDocument[]>(Api + "TWS_GetNewDocuments?guidToken=" + otherToken)).Guid);

            // Acknowledging by NotifGuid removes the notification from the pending list, and it
            // then appears once among the notification views.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_AcknowledgeNotifications?guidToken=" + otherToken, new[] { pending[0].NotifGuid })).Ok);
            Assert.Empty(await m_service.PostJson<CNotification[]>(Api + "TWS_GetMyNotifications?guidToken=" + otherToken));
            Assert.Single(await m_service.PostJson<CNotification[]>(Api + "TWS_GetNotificationViews?guidToken=" + otherToken));
        }

        [Fact]
        public async Task Parameters()
        {
            var user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);
            // The parameter name carries the user's guid so that it cannot collide with names
            // saved by other tests in the shared database.
            var parameter = CContext.Database.Save(new CParameter { Name = "Ring" + user.Guid, Value = "default" }).Result;
            // The URL ends with guidUserOrDomain=, so each call appends the guid of the user or
            // domain being asked about; if the name is unknown, defaultValue "none" is returned.
            string get = Api + "TWS_GetParameterValue?guidToken=" + token + "&parameterName=" + parameter.Name + "&defaultValue=none&appShortName=&guidUserOrDomain=";

            Assert.Equal("\"default\"", await m_service.Post(get + user.Guid));
            // A value targeted at the user's domain overrides the parameter's own value for that
            // user.
            CContext.Database.Save(new CTargetedParameter { ParameterGuid = parameter.Guid, GuidWho = user.DomainGuid, GuidWhoType = EGuidType.DOMAIN, Value = "domain" });
            Assert.Equal("\"domain\"", await m_service.Post(get + user.Guid));

            // This setter answers raw "0" on success and "-1" for an unknown token (checked at the
            // end). Afterwards the user's own value wins for the user while the domain guid still
            // reads "domain": user beats domain, and domain beats default.
            Assert.Equal("0", await m_service.PostJson(Api + "TWS_SetParametersForUser?guidToken=" + token, new[] { new CMiniParameter { Name = parameter.Name, Value = "mine" } }));
            Assert.Equal("\"mine\"", await m_service.Post(get + user.Guid));
            Assert.Equal("\"domain\"", await m_service.Post(get + user.DomainGuid));
            Assert.Equal("\"none\"", await m_service.Post(get.Replace(parameter.Name, "unknown") + user.Guid));
            // A token belonging to a different user cannot read this user's value, and the call
            // answers null.
            Assert.Equal("null", await m_service.Post(get.Replace(token, await m_service.Login(ServiceFixture.NewUser())) + user.Guid));

            Assert.Equal("0", await m_service.PostJson(Api + "TWS_SetParametersForUserAndCaller?guidToken=" + token, new[] { new CMiniParameter { Name = "Other" + user.Guid, Value = "1" } }));
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetMiniParameter?guidToken=" + token, new CMiniParameter { Name = parameter.Name, Value = "again" })).Ok);
            // The URL ends with guidToken= so that a valid or an unknown token can be appended; an
            // unknown token yields a null parameter.
            string getMini = Api + "TWS_GetMiniParameter?parameterName=" + parameter.Name + "&domainGuid=" + user.DomainGuid + "&guidToken=";
            Assert.Equal("again", (await m_service.PostJson<CMiniParameter>(getMini + token)).Value);
            Assert.Null(await m_service.PostJson<CMiniParameter>(getMini + "unknown"));
            Assert.Equal("-1", await m_service.PostJson(Api + "TWS_SetParametersForUser?guidToken=unknown", new[] { new CMiniParameter { Name = parameter.Name, Value = "x" } }));
        }

        [Fact]
        public async Task ParameterChangeReachesTheEventServer()
        {
            var user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);
            // The socket callback runs apart from the test, so events are handed over through a
            // blocking collection that the test can wait on with a timeout.
            var received = new BlockingCollection<CGenericEvent>();
            // The listener is registered under the user's guid, and each event it gets is cast to
            // CGenericEvent before being queued.
            using (var listener = new CGenericSocketClient("", evt => received.Add((CGenericEvent)evt), false, false, ESocketServerType.SYNCHRONE, user.Guid, 0))
            {
                // The test waits up to 10 s for the connection before changing the parameter,
                // otherwise the event could be raised before anyone listens.
                Assert.True(SpinWait.SpinUntil(() => listener.IsConnected, 10000));
                Assert.Equal("0", await m_service.PostJson(Api + "TWS_SetParametersForUser?guidToken=" + token, new[] { new CMiniParameter { Name = "MakeCallFromMobile", Value = "true" } }));
                Assert.True(received.TryTake(out CGenericEvent evt, 10000));
                Assert.Equal(user.Guid, evt.userGuid);
                // The name is looked for in both ToString and the JSON form, so the check holds
                // whichever field carries it.
                Assert.Contains("MakeCallFromMobile", evt.ToString() + Newtonsoft.Json.JsonConvert.SerializeObject(evt));
            }
        }

        [Fact]
        public async Task PhonesPresencesAndCollaborationAccounts()
        {
            var user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);

            // The saved phone's Guid from the result is what TWS_DeleteUserPhone needs below.
            var phone = await m_service.PostJson<CResult<CUserPhone>>(Api + "TWS_SaveUserPhone?guidToken=" + token, new CUserPhone { Number = "0601", Label = "mobile" });
            Assert.Equal("0601", Assert.Single(await m_service.PostJson<CUserPhone[]>(Api + "TWS_GetUserPhones?guidToken=" + token)).Number);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_DeleteUserPhone?guidToken=" + token + "&guidUserPhone=" + phone.Result.Guid)).Ok);
            Assert.Empty(await m_service.PostJson<CUserPhone[]>(Api + "TWS_GetUserPhones?guidToken=" + token));

            var presence = await m_service.PostJson<CResult<CUserPresence>>(Api + "TWS_SaveUserPresence?guidToken=" + token, new CUserPresence { Status = "away" });
            string otherToken = await m_service.Login(ServiceFixture.NewUser(domainGuid: user.DomainGuid));
            // Another user of the same domain tries to delete the presence. The answer is ignored,
            // and the next line shows the presence is still there and still owned by the first
            // user.
            await m_service.PostJson<CResult>(Api + "TWS_DeleteUserPresences?guidToken=" + otherToken, new[] { presence.Result.Guid });
            Assert.Equal(user.Guid, Assert.Single(await m_service.PostJson<CUserPresence[]>(Api + "TWS_GetUserPresences?guidToken=" + token)).UserGuid);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_DeleteUserPresences?guidToken=" + token, new[] { presence.Result.Guid })).Ok);
            Assert.Empty(await m_service.PostJson<CUserPresence[]>(Api + "TWS_GetUserPresences?guidToken=" + token));

            // the client's calls (CWebServicesManager): the saved account read back from the answer, the applications
            CSeldarexManager.SELDAREX_Url = m_service.Http;
            // No user guid is sent in the saved record, yet the answer carries the caller's guid,
            // so it comes from the token.
            var saved = await CWebServicesManager.Instance.User.TWS_SaveCollaborationInfosAsync(token, new CCollaborationInfos { Email = "a@b.c", ServerType = EServerType.ExchangeWebServices });
            Assert.Equal(user.Guid, saved.Result.UserGuid);
            Assert.Equal("a@b.c", Assert.Single(await m_service.PostJson<CCollaborationInfos[]>(Api + "TWS_GetCollaborationInfos?guidToken=" + token)).Email);
            // Default data is initialised first so that the application list contains the
            // "TWS-CAL" entry checked next.
            CContext.Controllers.Admin.InitDefaultData(ETwsVariant.None);
            Assert.Contains(await CWebServicesManager.Instance.User.TWS_GetAllApplicationsAsync(token), a => a.ShortName == "TWS-CAL");
            // With an unknown token, the client call returns null rather than an empty list.
            Assert.Null(await CWebServicesManager.Instance.User.TWS_GetAllApplicationsAsync("unknown"));
        }

        [Fact]
        public async Task StandaloneConfigurationAndPbxLink()
        {
            // Neither the standalone configuration calls nor the PBX link lookup take a token.
            var saved = await m_service.PostJson<CResult<CConfigStandalone>>(Api + "TWS_SaveConfigStandalone", new CConfigStandalone { Settings = new Dictionary<string, string> { ["pbx"] = "sip" } });
            Assert.True(saved.Ok);
            Assert.Equal("sip", (await m_service.PostJson<CConfigStandalone>(Api + "TWS_GetConfigStandalone")).Settings["pbx"]);

            // The link is stored directly with the enum's default PbxType, and only its IP is read
            // back.
            var pbxLink = CContext.Database.Save(new CPbxLink { Ip = "127.0.0.1", PbxType = default(EPbxType) }).Result;
            Assert.Equal("127.0.0.1", (await m_service.PostJson<CResult<CPbxLink>>(Api + "TWS_GetPbxLinkByGuid?pbxLinkGuid=" + pbxLink.Guid)).Result.Ip);
            Assert.False((await m_service.PostJson<CResult<CPbxLink>>(Api + "TWS_GetPbxLinkByGuid?pbxLinkGuid=unknown")).Ok);
        }
    }
}
