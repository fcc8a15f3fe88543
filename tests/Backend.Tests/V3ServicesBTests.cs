/*
 * Tests the V3 generic, rules and statistics services over SOAP, each check pairing a service call
 * with what the service left in the database, the parameters or the file system. Every call goes
 * through Call, which hands the request to V3AdminTests.Soap with this instance's client, and the
 * Xml helper builds the parameter elements. Tests create their own directory, domain, rules or
 * user with fresh guids, so they can share the stores of the "service" collection without seeing
 * each other's rows. The order of steps inside a test matters: later assertions read what earlier
 * calls stored or changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The V3 generic, rules and statistics services of the site, called as a V3 client calls them (SOAP 1.1 over
    /// HTTP); the generic service reaches the V4 directory stand-in and the admin one, the rules service the V4 rules
    /// stand-in.
    /// </summary>
    [Collection("service")]
    public class V3ServicesBTests : IClassFixture<DirectoryServers>
    {
        static readonly XNamespace Generic = "http://www.telvirex.com/", Tempuri = "http://tempuri.org/";
        /// <summary>
        /// The port is looked up by the enum member's name, so the port map must hold the key
        /// "_TWS_WCFUSER".
        /// </summary>
        static string Url(string path) => "http://127.0.0.1:" + CContext.Ports[EPortsName._TWS_WCFUSER.ToString()] + path;
        /// <summary>
        /// Static initializers run once, when the class is first used, so the port map must already
        /// be filled by then.
        /// </summary>
        static readonly string GenericUrl = Url("/tws/TWS_V3WebSvc/TWS_GenericWebSvc.asmx"), RulesUrl = Url("/tws/TWS_V3WebSvc/TWS_RulesWebSvc.asmx"),
            StatsUrl = Url("/tws/ObbeLiaWebSvc/StatsWebService.asmx");
        readonly HttpClient m_client = new HttpClient();

        /// <summary>
        /// Both parameters go unused; asking for them makes xUnit build the service and the
        /// directory servers before a test runs.
        /// </summary>
        public V3ServicesBTests(ServiceFixture service, DirectoryServers servers) { }

        XElement Call(string url, XNamespace ns, string method, string parameters = "") => V3AdminTests.Soap(m_client, url, ns, method, parameters);

        /// <summary>
        /// Concatenates one element per pair, inserting each value as its ToString text, e.g.
        /// Xml(("a", 1), ("b", "x")) gives "&lt;a&gt;1&lt;/a&gt;&lt;b&gt;x&lt;/b&gt;"; no pairs
        /// give an empty string.
        /// </summary>
        static string Xml(params (string name, object value)[] parameters) => string.Concat(parameters.Select(p => "<" + p.name + ">" + p.value + "</" + p.name + ">"));

        [Fact]
        public void GenericUpdatesADirectoryAndGivesItsProgress()
        {
            // The directory points at the test LDAP server under ou=people, stores its password
            // encrypted, and maps givenName, sn and uid onto first name, last name and external
            // key.
            var directory = CContext.Database.Save(new CDirectory
            {
                DomainGuid = Guid.NewGuid().ToString(), Name = "people", ServerType = EDirectoryServerType.LDAP, Type = EDirectoryType.Public,
                Server = "LDAP://127.0.0.1:" + DirectoryServers.LdapPort + "/ou=people," + DirectoryServers.Suffix, Username = DirectoryServers.Admin,
                Password = DirectoryServers.Password.Crypt(), Query = "(objectClass=inetOrgPerson)", Fields = new CContact { Firstname = "givenName", Lastname = "sn", DirectoryInfos = new CDirectoryInfos { ExternalKey = "uid" } }
            }).Result;
            // "0" is the success result; the import is checked through the contacts stored with
            // this directory's guid rather than through the reply.
            Assert.Equal("0", Call(GenericUrl, Generic, "TWS_UpdateDirectoryContent", Xml(("directoryGuid", directory.Guid))).Value);
            var contacts = CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.DirectoryGuid == directory.Guid).ToList();
            // The names are sorted first, so the order in which the directory returns entries does
            // not matter.
            Assert.Equal(new[] { "Doe", "Smith" }, contacts.Select(c => c.Lastname).OrderBy(n => n));

            // Saving a wrong password makes the next update fail to bind, so the failure can be
            // read from the progress list.
            directory.Password = "wrong".Crypt();
            CContext.Database.Save(directory);
            // This result is not asserted; the failure is checked through the progress list
            // instead.
            Call(GenericUrl, Generic, "TWS_UpdateDirectoryContent", Xml(("directoryGuid", directory.Guid)));
            var infos = Call(GenericUrl, Generic, "TWS_GetInfosDirectoryUpdating").Elements().ToList();
            // Contains is used because the progress list can also hold entries from other updates,
            // such as the successful one above.
            Assert.Contains(infos, i => i.Element(Generic + "Status").Value == "CANCEL" && i.Element(Generic + "ErrorMessage").Value.Contains("Invalid Credentials"));
        }

        [Fact]
        public void GenericExportsDialingPlanRulesAndKeepsTheServicesAccount()
        {
            string domain = Guid.NewGuid().ToString();
            // Two of the three rules are of type Call and one is Sms, which gives the export
            // counts asserted next.
            CContext.Controllers.DialingPlan.Save(new CDialingPlan { DomainGuid = domain, DialingPlanRules = new[] { ("^0", 2, EDialingPlanRuleType.Call), ("^00", 1, EDialingPlanRuleType.Call), ("^1", 1, EDialingPlanRuleType.Sms) }
                .Select(r => new CDialingPlanRule { Pattern = r.Item1, Value = "+", Priority = r.Item2, Type = r.Item3, Direction = EDialingPlanRuleDirection.FromCallerToPbx }).ToList() });
            // Exporting type Call returns the number of matching rules: "^0" and "^00" match, "^1"
            // is Sms, so "2".
            Assert.Equal("2", Call(GenericUrl, Generic, "TWS_ExportDialingPlanRules", Xml(("guidDomain", domain), ("type", "Call"))).Value);
            // No rule has type Fax, and that case gives "-23" instead of a count of zero.
            Assert.Equal("-23", Call(GenericUrl, Generic, "TWS_ExportDialingPlanRules", Xml(("guidDomain", domain), ("type", "Fax"))).Value);

            // Before any login the call is refused with "-10", and the next assertion checks that
            // nothing was stored.
            Assert.Equal("-10", Call(GenericUrl, Generic, "TWS_SetValidUser", Xml(("username", "intruder"), ("password", "x".Crypt()))).Value);
            Assert.NotEqual("intruder", CContext.Controllers.Parameters.GetValue("ImpersonateUserName", null));
            // The login is made on m_client, the same client the next call uses.
            V3AdminTests.LogIn(m_client, true);
            Call(GenericUrl, Generic, "TWS_SetValidUser", Xml(("username", "svc"), ("password", "secret".Crypt())));
            Assert.Equal("svc", CContext.Controllers.Parameters.GetValue("ImpersonateUserName", null));
            // The domain stored is the machine's host name, not a value passed in the call.
            Assert.Equal(Dns.GetHostName(), CContext.Controllers.Parameters.GetValue("ImpersonateDomain", null));
        }

        /// <summary>
        /// The names come back in the service's order; the tests expect ascending priority, e.g.
        /// Day (1) before Night (2).
        /// </summary>
        string[] AdminRules(string domain) => Call(RulesUrl, Tempuri, "TWS_RuleGetAdminRules", Xml(("domainGuid", domain))).Elements().Select(r => r.Element(Tempuri + "Name").Value).ToArray();

        [Fact]
        public void RulesAreCreatedListedEnabledUpdatedAndDeletedThroughTheV4RulesService()
        {
            string domain = Guid.NewGuid().ToString();
            // An empty guid asks for a create and an existing guid for an update; every rule built
            // here starts Deactivated.
            string Rule(string name, int priority, string guid = "") => "<rule><Guid>" + guid + "</Guid><ApplicationShortName>TWS-RUL</ApplicationShortName><DomainGuid>" + domain
                + "</DomainGuid><Priority>" + priority + "</Priority><Name>" + name + "</Name><ActivationState>Deactivated</ActivationState></rule>";
            // The create gives no result value, so the test checks the rule through the stored row
            // and the list instead.
            Assert.Null(Call(RulesUrl, Tempuri, "TWS_RuleAdminCreate", Rule("Night", 2) + "<whosGuid><CMiniAuthorization><Guid>g1</Guid><Label>sales</Label></CMiniAuthorization></whosGuid>"));
            Call(RulesUrl, Tempuri, "TWS_RuleAdminCreate", Rule("Day", 1));
            Assert.Equal(new[] { "Day", "Night" }, AdminRules(domain));

            CRule night = CContext.Database.Queryable<CRule>().Single(r => r.DomainGuid == domain && r.Name == "Night");
            // The stored rule takes the domain guid as its user guid, the guid registered for
            // "TWS-RUL" as its application, and "g1" as its one admin authorization.
            Assert.Equal(new[] { domain, CTwsApplicationsGuids.Get("TWS-RUL"), "g1" }, new[] { night.UserGuid, night.ApplicationGuid, night.AdminAuthorizations.Single().Guid });
            Assert.Equal("0", Call(RulesUrl, Tempuri, "TWS_RuleEnable", Xml(("ruleGuid", night.Guid), ("activationState", "Activated"))).Value);
            Assert.Equal(ERuleActivationState.Activated, CContext.Database.Queryable<CRule>().Single(r => r.Guid == night.Guid).ActivationState);
            // An unknown rule guid gives "-20".
            Assert.Equal("-20", Call(RulesUrl, Tempuri, "TWS_RuleEnable", Xml(("ruleGuid", "unknown"), ("activationState", "Activated"))).Value);

            // The update renames Night to Evening and lowers its priority to 0, which moves it
            // ahead of Day (1).
            Call(RulesUrl, Tempuri, "TWS_RuleAdminUpdate", Rule("Evening", 0, night.Guid));
            Assert.Equal(new[] { "Evening", "Day" }, AdminRules(domain));
            Assert.Equal("0", Call(RulesUrl, Tempuri, "TWS_RuleDeleteAdminRuleByGuid", Xml(("ruleGuid", night.Guid), ("force", "false"), ("skipVerification", "false"))).Value);
            Assert.Equal(new[] { "Day" }, AdminRules(domain));
            // Deleting the same guid again finds no rule and gives "-20", the same code as an
            // unknown rule.
            Assert.Equal("-20", Call(RulesUrl, Tempuri, "TWS_RuleDeleteAdminRuleByGuid", Xml(("ruleGuid", night.Guid), ("force", "false"), ("skipVerification", "false"))).Value);
        }

        [Fact]
        public void RuleInstantsAreTheirPresenceTypeAndState()
        {
            // Returns the values of the instant object's children in order: index 0 is read as the
            // presence type and index 1 as the state.
            string[] Instant(int instant) => Call(RulesUrl, Tempuri, "TWS_RuleGetInstantObject", Xml(("instant", instant))).Elements().Select(e => e.Value).ToArray();
            var presence = Instant(24);
            Assert.Equal(EPresenceType.TWSPresence, (EPresenceType)Enum.Parse(typeof(EPresenceType), presence[0]));
            Assert.Equal(ETWSState.DoNotDisturb.ToString(), presence[1]);
            Assert.Equal(ECalendarState.Meeting.ToString(), Instant(12)[1]);
            Assert.Equal(EPresenceType.Basic, (EPresenceType)Enum.Parse(typeof(EPresenceType), Instant(51)[0]));
        }

        [Fact]
        public void StatisticsAreComputedFromTheStoredCallHistory()
        {
            CContact user = ServiceFixture.NewUser();
            // Two calls on consecutive days, one with contact "c1" and one with "c2", both inside
            // the range queried below.
            StatisticsTests.Call(user, new DateTime(2024, 3, 4, 9, 10, 0), 10, 70, 1, 1, "c1");
            StatisticsTests.Call(user, new DateTime(2024, 3, 5, 14, 0, 0), 30, 30, 0, 1, "c2");

            // Grouping by UserGuid for a single user yields exactly one stats entry, which Single
            // enforces.
            var stats = Call(StatsUrl, Tempuri, "TWS_GetStats", Xml(("tokenGuid", ""), ("timeStart", "2024-03-04"), ("timeEnd", "2024-03-05"), ("usersGuid", user.Guid), ("groupGuid", ""),
                ("callType", 0), ("userType", 0), ("contactGuid", ""), ("groupBy", "UserGuid"), ("domainGuid", user.DomainGuid), ("userGuid", user.Guid))).Elements().Single();
            // The two calls give a total of 2, split into one success and one failure.
            Assert.Equal(new[] { "2", "1", "1" }, new[] { "TotalCalls", "Success", "UnSuccess" }.Select(n => stats.Element(Tempuri + n).Value));
            Assert.Equal(new[] { "c1", "c2" }, Call(StatsUrl, Tempuri, "TWS_GetContactsStats", Xml(("userGuid", user.Guid))).Elements().Select(c => c.Element(Tempuri + "ContactGuid").Value).OrderBy(c => c));

            // The guid in the name keeps runs from colliding; the file is expected in the
            // statistics service's Database folder under the repository's site tree.
            string name = "stats" + Guid.NewGuid().ToString("N") + ".csv", file = Path.Combine(ServiceFixture.RepoRoot, "site", "tws", "ObbeLiaWebSvc", "Database", name);
            Assert.EndsWith("/Database/" + name, Call(StatsUrl, Tempuri, "TWS_GetStatsInFile", Xml(("fileName", name), ("content", "user;calls"))).Value);
            // The file holds a UTF-8 byte-order mark followed by the content exactly as sent.
            Assert.Equal(new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes("user;calls")), File.ReadAllBytes(file));
            // A name that climbs out of the folder with "../" gives no result.
            Assert.Null(Call(StatsUrl, Tempuri, "TWS_GetStatsInFile", Xml(("fileName", "../" + name), ("content", "x"))));
            Assert.Equal("0", Call(StatsUrl, Tempuri, "TWS_DeleteFile", Xml(("fileName", name))).Value);
            // The file is checked on disk, so the delete's "0" is backed by its effect.
            Assert.False(File.Exists(file));
        }
    }
}
