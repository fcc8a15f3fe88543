/*
 * Tests the other V3 .asmx services over SOAP 1.1: authentication, authorizations, configuration,
 * directory search, toolkit, and the preferences reached through RalmeVik and BelmeRa. Each test
 * builds its own users, directories, groups or lists, calls the service through Call, and checks
 * the reply against what is stored or against the controllers. Call builds the URL from a service
 * name under /tws/TWS_V3WebSvc/ and hands the request, along with the fault flag, to
 * V3AdminTests.Soap. Values turns a returned list into one value per child. Several tests need a
 * login token from ServiceFixture.Login or SiteTests.Users before the calls that take one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using BelmeRa;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The other V3 services of the site (authentication, authorizations, configuration, directory search, toolkit,
    /// preferences) as a V3 client calls them: SOAP 1.1 over HTTP to their .asmx under /tws/TWS_V3WebSvc/.
    /// </summary>
    [Collection("service")]
    public class V3ServicesTests
    {
        /// <summary>
        /// Services answer in different namespaces: here authorizations and configuration use
        /// Telvirex, directory search and RalmeVik use Tempuri, and the authentication and toolkit
        /// tests set their own.
        /// </summary>
        static readonly XNamespace Telvirex = "http://telvirex.fr/", Tempuri = "http://tempuri.org/";
        readonly ServiceFixture m_service;
        readonly HttpClient m_client = new HttpClient();

        public V3ServicesTests(ServiceFixture service) { m_service = service; }

        /// <summary>
        /// With fault true the call is made expecting a SOAP fault, as the alerter check outside
        /// its folder does.
        /// </summary>
        XElement Call(string service, XNamespace ns, string method, string parameters = "", bool fault = false)
        {
            string url = "http://127.0.0.1:" + CContext.Ports[EPortsName._TWS_WCFUSER.ToString()] + "/tws/TWS_V3WebSvc/" + service + ".asmx";
            return V3AdminTests.Soap(m_client, url, ns, method, parameters, fault);
        }

        /// <summary>
        /// Looks up the named child in the list's own namespace; a child that lacks it gives null,
        /// which is why a header row shows null as its phone.
        /// </summary>
        static string[] Values(XElement list, string element) => list.Elements().Select(e => e.Element(list.Name.Namespace + element)?.Value).ToArray();

        [Fact]
        public void AStoredUserGetsItsTokenWithItsPasswordOnly()
        {
            CContact user = ServiceFixture.NewUser();
            XNamespace ns = "http://www.telvirex.fr/";
            // Only the password "secret" is expected to give a token for a user from NewUser; the
            // "wrong" call below checks that.
            XElement token = Call("TWS_AuthenticationWebSvc", ns, "TWS_GetMyToken", "<username>" + user.UserInfos.Username + "</username><password>secret</password>");
            Assert.Equal(user.Guid, token.Element(ns + "UserGuid").Value);
            // The returned token guid must lead back to the same user through the token
            // controller.
            Assert.Equal(user.Guid, CContext.Controllers.Tokens.GetUserGuidByToken(token.Element(ns + "Guid").Value));
            Assert.Null(Call("TWS_AuthenticationWebSvc", ns, "TWS_GetMyToken", "<username>" + user.UserInfos.Username + "</username><password>wrong</password>"));
        }

        [Fact]
        public void SomeonesAreAuthorizedToSomethingListedAndRemoved()
        {
            // Both users share one domain; only user2 is in the group, so user2 can reach the
            // directory only through the group.
            CContact user1 = ServiceFixture.NewUser(), user2 = ServiceFixture.NewUser(domainGuid: user1.DomainGuid);
            string domain = user1.DomainGuid;
            var group = CContext.Database.Save(new CGroup { Name = "sales", DomainGuid = domain, UsersGuids = new List<string> { user2.Guid } }).Result;
            var directory = CContext.Database.Save(new CDirectory { Name = "Partners", DomainGuid = domain, Type = EDirectoryType.Private }).Result;
            XElement Authorizations(string method, string parameters = "") => Call("TWS_AuthorizationsWebSvc", Telvirex, method, parameters);
            string what = "<guidSomething>" + directory.Guid + "</guidSomething><guidSomethingType>DIRECTORY</guidSomethingType>";
            // user1 is authorized directly, and the group in the next call.
            Assert.Equal("0", Authorizations("TWS_AddAuthorizedSomeonesToSomething", "<guidsSomeones><string>" + user1.Guid + "</string></guidsSomeones><guidSomeoneType>USER</guidSomeoneType>" + what).Value);
            Assert.Equal("0", Authorizations("TWS_AddAuthorizedSomeoneToSomething", "<guidSomeone>" + group.Guid + "</guidSomeone><guidSomeoneType>GROUP</guidSomeoneType>" + what).Value);

            // user2 through its group
            XElement somethings = Authorizations("TWS_GetAuthorizedSomethingsGuidsByUser", "<guidUser>" + user2.Guid + "</guidUser><guidSomethingsType>DIRECTORY</guidSomethingsType>");
            Assert.Equal(new[] { directory.Guid }, somethings.Elements().Select(e => e.Value));
            // One authorization was added for user1 and one for the group, so two records name the
            // directory.
            Assert.Equal(2, Authorizations("TWS_GetAllAuthorizations").Elements().Count(a => a.Element(Telvirex + "GuidWhat").Value == directory.Guid));
            string whoTypes = "<guidDomain>" + domain + "</guidDomain><guidWhoTypes><EGuidType>USER</EGuidType><EGuidType>GROUP</EGuidType></guidWhoTypes>";
            XElement effective = Authorizations("TWS_GetMiniAuthorizationsWhoEffective", whoTypes + "<guidWhat>" + directory.Guid + "</guidWhat><guidWhatType>DIRECTORY</guidWhatType>");
            // Effective authorizations list whoever was authorized directly: user1 by username and
            // the group by its name, not user2.
            Assert.Equal(new[] { user1.UserInfos.Username, "sales" }.OrderBy(l => l), Values(effective, "Label").OrderBy(l => l));
            XElement all = Authorizations("TWS_GetMiniAuthorizations", "<guidDomain>" + domain + "</guidDomain><guidTypes><EGuidType>USER</EGuidType><EGuidType>DIRECTORY</EGuidType></guidTypes>");
            // The reply is compared without re-sorting, so the service must already sort labels
            // ordinally; the group is absent because GROUP is not among the requested types.
            Assert.Equal(new[] { "Partners", user1.UserInfos.Username, user2.UserInfos.Username }.OrderBy(l => l, StringComparer.Ordinal), Values(all, "Label"));

            string who = "<guidsSomeones><string>" + user1.Guid + "</string><string>" + group.Guid + "</string></guidsSomeones>";
            // Removing both holders takes away user2's access through the group as well, and
            // leaves no authorization record for the directory.
            Assert.Equal("0", Authorizations("TWS_RemoveAuthorizedSomeonesToSomething", who + what).Value);
            Assert.Empty(CContext.Controllers.Authorizations.GetAuthorizedSomethingsGuidsByUser(user2.Guid, EGuidType.DIRECTORY));
            Assert.Empty(CContext.Database.Queryable<CAuthorization>().Where(a => a.GuidWhat == directory.Guid));
        }

        [Fact]
        public void ConfigurationFilesAreReadFromTheConfigPathAndNoneOutsideTheAlerterFolder()
        {
            string path = Call("TWS_ConfigurationWebSvc", Telvirex, "TWS_GetConfigPath").Value;
            // The config path is expected to be the repository's site/config folder.
            Assert.Equal(Path.Combine(ServiceFixture.RepoRoot, "site", "config"), path);
            // The admin menu comes back as the exact text of AdminMenu.xml in that folder.
            Assert.Equal(File.ReadAllText(Path.Combine(path, "AdminMenu.xml")), Call("TWS_ConfigurationWebSvc", Telvirex, "TWS_GetAdminMenu").Value);
            Assert.Contains("<Version>", Call("TWS_ConfigurationWebSvc", Telvirex, "TWS_GetVersion").Value);
            Assert.Contains("<Alerter />", Call("TWS_ConfigurationWebSvc", Telvirex, "TWS_GetAlerterContent", "<xmlFile>Default.xml</xmlFile>").Value);
            // A name that climbs out of the alerter folder with "../" must end in a fault, not a
            // file's content.
            Call("TWS_ConfigurationWebSvc", Telvirex, "TWS_GetAlerterContent", "<xmlFile>../version.xml</xmlFile>", fault: true);
        }

        [Fact]
        public async Task ContactsAreSearchedByUsersAndAdministratorsAndReadByGuid()
        {
            CContact user = ServiceFixture.NewUser();
            // The user's own work phone "201" is what the users-only search below returns.
            user.Phones = new List<CContactInfo> { new CContactInfo { Key = "work", Value = "201" } };
            CContext.Database.Save(user);
            string domain = user.DomainGuid, token = await m_service.Login(user);
            // The public directory's contacts can be found by any user of the domain; the private
            // one's only by users authorized to it, and this user has no authorization.
            var open = CContext.Database.Save(new CDirectory { Name = "Public book", DomainGuid = domain, Type = EDirectoryType.Public, ServerType = EDirectoryServerType.LDAP }).Result;
            var closed = CContext.Database.Save(new CDirectory { Name = "Board", DomainGuid = domain, Type = EDirectoryType.Private }).Result;
            // Each contact gets a work phone and a mobile phone of "0600" plus the work number,
            // e.g. "101" and "0600101".
            CContact Synced(CDirectory directory, string lastname, string phone) => CContext.Database.Save(new CContact
            {
                DomainGuid = domain, Firstname = "Ann", Lastname = lastname, Company = "Zeta",
                Phones = new List<CContactInfo> { new CContactInfo { Key = "work", Value = phone }, new CContactInfo { Key = "mobile", Value = "0600" + phone } },
                DirectoryInfos = new CDirectoryInfos { DirectoryGuid = directory.Guid, ExternalKey = lastname }
            }).Result;
            CContact visible = Synced(open, "Zorg", "101"), hidden = Synced(closed, "Zorn", "102");

            // "ann zor" matches both contacts on first name and last name prefix, but only Zorg is
            // in the public directory, so one header row and its two phone rows come back.
            XElement found = Call("TWS_DirectorySearchWebSvc", Tempuri, "TWS_GetContactsAutoComplete", "<guidTokenOrGuidCompany>" + token + "</guidTokenOrGuidCompany><search>ann zor</search><onlyTwsUsers>false</onlyTwsUsers>");
            Assert.Equal(new[] { "HEADER", "WorkPhone", "MobilePhone" }, Values(found, "PhoneType"));
            Assert.Equal(new[] { null, "101", "0600101" }, Values(found, "Phone"));
            Assert.Equal("Public book", found.Elements().First().Element(Tempuri + "DirectoryName").Value);
            // The admin search ignores directory access and finds both; only header rows are kept
            // here, one per contact.
            XElement forAdmin = Call("TWS_DirectorySearchWebSvc", Tempuri, "TWS_GetContactsAutoCompleteForAdmin", "<guidDomain>" + domain + "</guidDomain><search>zor</search><onlyTwsUsers>false</onlyTwsUsers>");
            Assert.Equal(new[] { "Zorg", "Zorn" }, forAdmin.Elements().Where(e => e.Element(Tempuri + "IsHeader").Value == "true").Select(e => e.Element(Tempuri + "Lastname").Value));
            // An empty search limited to users gives only this user, whose single row carries
            // phone "201".
            XElement users = Call("TWS_DirectorySearchWebSvc", Tempuri, "TWS_GetContactsAutoCompleteForAdmin", "<guidDomain>" + domain + "</guidDomain><search></search><onlyTwsUsers>true</onlyTwsUsers>");
            Assert.Equal("201", Assert.Single(users.Elements()).Element(Tempuri + "Phone").Value);

            Assert.Equal(new[] { "Board", "Public book" }, Values(Call("TWS_DirectorySearchWebSvc", Tempuri, "TWS_GetMiniDirectories", "<guidDomain>" + domain + "</guidDomain>"), "DirectoryName").OrderBy(n => n));
            // Reading by guid still returns the contact from the private directory for a user of
            // the same domain.
            XElement contact = Call("TWS_DirectorySearchWebSvc", Tempuri, "TWS_GetContactByGuid", "<userGuid>" + user.Guid + "</userGuid><contactGuid>" + hidden.Guid + "</contactGuid>");
            Assert.Equal("Zorn", contact.Element(Tempuri + "ContactLastName").Value);
            Assert.Equal("0600102", contact.Element(Tempuri + "GsmPhone").Value);
            // A user created without the domain argument gets no result for this domain's contact.
            Assert.Null(Call("TWS_DirectorySearchWebSvc", Tempuri, "TWS_GetContactByGuid", "<userGuid>" + ServiceFixture.NewUser().Guid + "</userGuid><contactGuid>" + visible.Guid + "</contactGuid>"));
        }

        [Fact]
        public async Task TheToolkitFacadePassesItsCallsToTheToolkitService()
        {
            // Two users with the STANDARD protocol; the test relies on the first one's token
            // reaching device 201 but not 202.
            var (users, tokens) = await SiteTests.Users(m_service, EProtocol.STANDARD, EProtocol.STANDARD);
            string domain = users[0].DomainGuid, token1 = tokens[0], token2 = tokens[1];
            XNamespace ns = "http://www.vendor.example";
            XElement Toolkit(string method, string parameters) => Call("TWS_Toolkit", ns, method, parameters);

            // Device 201 can be monitored with token1; 202 gives AUTHORIZATION_ERROR.
            Assert.Equal("0", Toolkit("TWS_WebStartMonitor", "<tokenGuid>" + token1 + "</tokenGuid><szApp>TWS-CAL</szApp><szDevice>201</szDevice>").Value);
            Assert.Equal(((int)EError.AUTHORIZATION_ERROR).ToString(), Toolkit("TWS_WebStartMonitor", "<tokenGuid>" + token1 + "</tokenGuid><szApp>TWS-CAL</szApp><szDevice>202</szDevice>").Value);
            // Over 200 to 299 a single device is listed, and it shows as monitored after the call
            // above.
            XElement states = Toolkit("TWS_GetDevicesState", "<domainGuid>" + domain + "</domainGuid><protocol>CSTA_PROTOCOL</protocol><firstNumber>200</firstNumber><lastNumber>299</lastNumber>");
            Assert.Equal("true", states.Elements().Single().Element(ns + "Monitored").Value);
            // The protocol None gives no provider states.
            Assert.Null(Toolkit("TWS_GetProvidersState", "<domainGuid>" + domain + "</domainGuid><protocol>None</protocol>"));

            // From device 201 to 202 is allowed with token1; from 202 the same token is refused
            // with EER_DENIED_ACCESS.
            Assert.Equal("0", Toolkit("EvriTia", "<tokenGuid>" + token1 + "</tokenGuid><szDevice>201</szDevice><szTo>202</szTo>").Value);
            Assert.Equal(((int)EError.EER_DENIED_ACCESS).ToString(), Toolkit("EvriTia", "<tokenGuid>" + token1 + "</tokenGuid><szDevice>202</szDevice><szTo>201</szTo>").Value);
            // The variant without a device uses token2's user's default device.
            Assert.Equal("0", Toolkit("EvriTiaByDefaultDevice", "<tokenGuid>" + token2 + "</tokenGuid><szTo>201</szTo>").Value);
        }

        [Fact]
        public async Task PreferencesGiveTheProfileAndContactsListsOfTheTokensUser()
        {
            CContact user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);
            CContext.Database.Save(new CContactsList { OwnerGuid = user.Guid, DomainGuid = user.DomainGuid, Name = "Friends" });
            // This list belongs to another user and must not appear among this user's lists.
            CContext.Database.Save(new CContactsList { OwnerGuid = ServiceFixture.NewUser().Guid, DomainGuid = user.DomainGuid, Name = "Others" });

            // BelmeRa on its own port, then through RalmeVik on _TWS_WCFUSER: the site's host answers both
            var belmeRa = new UserServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, SiteTests.Address("/tws/belmera/belmera.svc", EPortsName.BelmeRa));
            Assert.Equal(user.Guid, belmeRa.TWS_GetMyProfile(token).User.Guid);
            XElement profile = Call("RalmeVikWebSvc", Tempuri, "TWS_GetUserProfileByToken", "<guidToken>" + token + "</guidToken>");
            Assert.Equal(user.UserInfos.Username, profile.Element(Tempuri + "User").Element(Tempuri + "Username").Value);
            Assert.Equal(user.Lastname, profile.Element(Tempuri + "User").Element(Tempuri + "Lastname").Value);
            // Only the list owned by the token's user is named, not "Others".
            Assert.Equal(new[] { "Friends" }, Values(Call("RalmeVikWebSvc", Tempuri, "TWS_GetContactsListsNameByUser", "<guidToken>" + token + "</guidToken>"), "Name"));
            // An unknown token gives no profile.
            Assert.Null(Call("RalmeVikWebSvc", Tempuri, "TWS_GetUserProfileByToken", "<guidToken>unknown</guidToken>"));
        }
    }
}
