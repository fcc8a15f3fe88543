/*
 * Posts hand-built SOAP 1.1 envelopes to the admin .asmx endpoint through an HttpClient whose
 * CookieContainer keeps the session cookie, so a login authorises the later calls on that same
 * client only. xUnit builds one instance per test: it logs in a new super-user administrator and
 * creates a company and a domain for the test's records. An instance built with login false has no
 * session and serves as the refused caller. The theory takes one row of Families per record
 * family, fills the {m}, {d} and {c} placeholders, and finds the new record in the list answer by
 * a unique marker. It then checks the record in MongoDB by _id, reads it back and deletes it,
 * naming single parameters from the service's WSDL, which is loaded once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using TWS_Context;
using TWS_Context.Controllers;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The V3 administration service (TWS_AdminWebSvc.asmx) as a V3 client uses it: SOAP 1.1 over HTTP, keeping the
    /// session cookie; an administrator logs in, then each family's records are created, read back (from the
    /// service and from MongoDB) and deleted.
    /// </summary>
    [Collection("service")]
    public class V3AdminTests
    {
        /// <summary>
        /// The service's XML namespace is used three ways: as the default namespace of each call's
        /// elements, to build SOAPAction, and to find result elements in the answers.
        /// </summary>
        static readonly XNamespace Tws = "http://telvirex.fr/";
        /// <summary>
        /// The port comes from CContext.Ports["Admin"], so the URL follows whatever port the
        /// service context was given.
        /// </summary>
        static readonly string Url = "http://127.0.0.1:" + CContext.Ports["Admin"] + "/tws/TWS_V3WebSvc/TWS_AdminWebSvc.asmx";
        /// <summary>
        /// Each instance has its own client and cookie container, so one test's login never
        /// authorises another instance's calls.
        /// </summary>
        readonly HttpClient m_client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        /// <summary>
        /// These stay null when the instance is built without login.
        /// </summary>
        readonly string m_admin, m_company, m_domain;

        /// <summary>
        /// xUnit needs a public parameterless constructor; it takes the logging-in path.
        /// </summary>
        public V3AdminTests() : this(true) { }

        /// <summary>
        /// A client of its own (its own session); with login, a new administrator logged in, a company and its domain.
        /// </summary>
        V3AdminTests(bool login)
        {
            // With login false the instance keeps a client that has no session, and its name,
            // company and domain fields stay null.
            if (!login)
                return;
            m_admin = LogIn(m_client, true);
            m_company = Call("TWS_CreateCompany", "<company><Name>Acme</Name></company>").Element(Tws + "Guid").Value;
            // The domain is given internal length 4, country prefix 33, external prefix 0 and
            // international prefix 00. The normalisation check in the dialing plan test depends on
            // these prefixes.
            m_domain = Call("TWS_CreateDomain", "<domain><Name>Site</Name><Company><Guid>" + m_company + "</Guid></Company></domain><dialingPlanInternalLength>4</dialingPlanInternalLength>"
                + "<dialingPlanLocalCountryPrefix>33</dialingPlanLocalCountryPrefix><dialingPlanExternalPrefix>0</dialingPlanExternalPrefix><dialingPlanInternationalPrefix>00</dialingPlanInternationalPrefix>")
                .Element(Tws + "Guid").Value;
        }

        /// <summary>
        /// A new administrator (a super user, or of a company of its own) logged in on the client's session; its name.
        /// </summary>
        public static string LogIn(HttpClient client, bool isSuperUser)
        {
            // The name is "admin" plus the first 8 hex digits of a new guid, unique enough that
            // repeated logins do not clash.
            string admin = "admin" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The administrator is stored directly with a hashed "secret". Its only company is a
            // fresh random guid, so a non-super-user administers a company that no test record
            // belongs to.
            CContext.Database.Save(new CAdminUser { Username = admin, Password = CTokensController.HashPassword("secret"), IsSuperUser = isSuperUser, CompaniesGuids = new List<string> { Guid.NewGuid().ToString() } });
            // TWS_CheckAdminUser is the login. The ?. turns a missing Username into a failed
            // assertion rather than a NullReferenceException.
            Assert.Equal(admin, Soap(client, Url, Tws, "TWS_CheckAdminUser", "<username>" + admin + "</username><password>secret</password>").Element(Tws + "Username")?.Value);
            return admin;
        }

        /// <summary>
        /// The result element of a web method (the XML as it is sent: parameters in the service's namespace).
        /// </summary>
        XElement Call(string method, string parameters = "") => Soap(m_client, Url, Tws, method, parameters);

        /// <summary>
        /// The result element of a web method of a V3 service (of that XML namespace) at url; with fault, the call must fail.
        /// </summary>
        public static XElement Soap(HttpClient client, string url, XNamespace ns, string method, string parameters = "", bool fault = false)
        {
            // The method element declares ns as its default namespace, so the unprefixed parameter
            // elements are in the service's namespace. Parameters are pasted in raw, so callers
            // must pass well-formed XML with any special characters already escaped.
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"" + ns + "\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>";
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(envelope, Encoding.UTF8, "text/xml") };
            // The SOAPAction is the namespace with its trailing slash trimmed, then "/" and the
            // method name, all in quotes; for TWS_GetUser the namespace is followed by
            // "/TWS_GetUser".
            request.Headers.Add("SOAPAction", "\"" + ns.NamespaceName.TrimEnd('/') + "/" + method + "\"");
            var response = client.SendAsync(request).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            // The status must be a success exactly when no fault is expected, and a failure when
            // one is. The body is the assertion message, so a SOAP fault's text is shown.
            Assert.True(response.IsSuccessStatusCode != fault, body);
            // This returns the first <method>Result element in ns, or null when the answer has
            // none; several tests treat that null as a refused or empty result.
            return XDocument.Parse(body).Descendants(ns + method + "Result").FirstOrDefault();
        }

        /// <summary>
        /// The WSDL is fetched on the first Parameter call and then shared by every instance for
        /// the rest of the run.
        /// </summary>
        static readonly Lazy<XDocument> m_wsdl = new Lazy<XDocument>(() => XDocument.Load(Url + "?wsdl"));

        /// <summary>
        /// The one parameter of a web method, given its value.
        /// </summary>
        static string Parameter(string method, string value)
        {
            XNamespace xs = "http://www.w3.org/2001/XMLSchema";
            // The schema element named after the method is the request wrapper, and its first
            // nested element gives the first parameter's name; for TWS_GetUser this yields
            // guidUser, the same name written by hand elsewhere.
            string name = m_wsdl.Value.Descendants(xs + "element").First(e => (string)e.Attribute("name") == method).Descendants(xs + "element").First().Attribute("name").Value;
            return "<" + name + ">" + value + "</" + name + ">";
        }

        /// <summary>
        /// Documents are read as raw BsonDocuments from the database that holds the CCompany
        /// collection, so any family's collection can be checked by _id without its type; the count
        /// is 1 when stored and 0 after deletion.
        /// </summary>
        static long Stored(string collection, string guid)
        {
            var database = CContext.Database.Collection<CCompany>().Database;
            return database.GetCollection<BsonDocument>(collection).CountDocuments(new BsonDocument("_id", guid));
        }

        /// <summary>
        /// The guid of the record of a list whose values hold marker.
        /// </summary>
        static string GuidOf(XElement list, string marker)
        {
            // This returns the Guid of the first list entry with any descendant whose whole value
            // equals the marker. First throws if no entry matches, which fails the test.
            return list.Elements().First(e => e.Descendants().Any(d => d.Value == marker)).Element(Tws + "Guid").Value;
        }

        /// <summary>
        /// Each row supplies the seven theory arguments in order. An empty list parameter means the
        /// list method is called without arguments, a null get method skips the read-back, and a
        /// null delete method ends the test after the storage check. Several link kinds share the
        /// CPbxLink collection.
        /// </summary>
        public static IEnumerable<object[]> Families => new[]
        {
            // V4 collection, create method and its parameters, list method and its parameter, get method, delete method
            new object[] { "CAdminUser", "TWS_CreateAdminUser", "<adminUser><Username>{m}</Username><Password>p</Password></adminUser><companies><CCompany><Guid>{c}</Guid></CCompany></companies>", "TWS_GetAllAdminUsers", "", null, "TWS_DeleteAdminUser" },
            new object[] { "CContact", "TWS_CreateUser", "<user><Username>{m}</Username><Password>p</Password><Lastname>{m}</Lastname><Enabled>true</Enabled><Domain><Guid>{d}</Guid></Domain></user><devices><CDevice><Number>201</Number></CDevice></devices>", "TWS_GetAllUsersByDomain", "guidDomain", "TWS_GetUser", "TWS_DeleteUser" },
            new object[] { "CGroup", "TWS_CreateGroup", "<group><Name>{m}</Name><Domain><Guid>{d}</Guid></Domain></group>", "TWS_GetGroupsByDomain", "guidDomain", "TWS_GetGroup", "TWS_DeleteGroup" },
            new object[] { "CDevice", "TWS_UpdateDevice", "<device><Guid>{m}</Guid><Number>301</Number><Domain><Guid>{d}</Guid></Domain></device>", "TWS_GetDevicesByDomain", "guidDomain", null, null },
            new object[] { "CCompany", "TWS_CreateCompany", "<company><Name>{m}</Name></company>", "TWS_GetAllCompanies", "", "TWS_GetCompany", "TWS_DeleteCompany" },
            new object[] { "CDomain", "TWS_CreateDomain", "<domain><Name>{m}</Name><Company><Guid>{c}</Guid></Company></domain><dialingPlanInternalLength>4</dialingPlanInternalLength>", "TWS_GetDomainsByCompany", "guidCompany", "TWS_GetDomain", "TWS_DeleteDomain" },
            new object[] { "CApplication", "TWS_CreateApplication", "<application><Name>{m}</Name><ShortName>{m}</ShortName></application>", "TWS_GetAllApplications", "", "TWS_GetApplication", "TWS_DeleteApplication" },
            new object[] { "CPbxLink", "TWS_CreatePbxLinkVtiXml", "<pbxLinkVtiXml><Ip>{m}</Ip><Domain><Guid>{d}</Guid></Domain><SiteGrappe>1.2</SiteGrappe></pbxLinkVtiXml>", "TWS_GetAllPbxLinksVtiXmlByDomain", "guidDomain", "TWS_GetPbxLinkVtiXml", "TWS_DeletePbxLinkVtiXml" },
            new object[] { "CPbxLink", "TWS_CreatePbxLinkVtiXmlMedia", "<pbxLinkVtiXmlMedia><Ip>{m}</Ip><Domain><Guid>{d}</Guid></Domain></pbxLinkVtiXmlMedia>", "TWS_GetAllPbxLinksVtiXmlMediaByDomain", "guidDomain", "TWS_GetPbxLinkVtiXmlMedia", "TWS_DeletePbxLinkVtiXmlMedia" },
            new object[] { "CPbxLink", "TWS_CreatePbxLinkCsta", "<PbxLinkCsta><Ip>{m}</Ip><Port>3211</Port><Domain><Guid>{d}</Guid></Domain></PbxLinkCsta>", "TWS_GetAllPbxLinksCstaByDomain", "guidDomain", "TWS_GetPbxLinkCsta", "TWS_DeletePbxLinkCsta" },
            new object[] { "CPbxLink", "TWS_CreatePbxLinkSip", "<pbxLinkSip><Ip>{m}</Ip><Domain><Guid>{d}</Guid></Domain><Protocol>Mitai</Protocol></pbxLinkSip>", "TWS_GetPbxLinksSipByDomain", "guidDomain", "TWS_GetPbxLinkSip", "TWS_DeletePbxLinkSip" },
            new object[] { "CPbxLink", "TWS_CreatePbxLinkAscotel", "<pbxLinkAscotel><Ip>{m}</Ip><Domain><Guid>{d}</Guid></Domain></pbxLinkAscotel>", "TWS_GetPbxLinksAscotelByDomain", "guidDomain", "TWS_GetPbxLinkAscotel", "TWS_DeletePbxLinkAscotel" },
            new object[] { "CTelenorLink", "TWS_CreatePbxLinkTelenor", "<PbxLinkTelenor><Username>{m}</Username><Domain><Guid>{d}</Guid></Domain></PbxLinkTelenor>", "TWS_GetAllPbxLinksTelenorByDomain", "guidDomain", "TWS_GetPbxLinkTelenor", "TWS_DeletePbxLinkTelenor" },
            new object[] { "CDirectoryServerIntelligate", "TWS_CreateDirectoryServerIntelligate", "<directoryServerIntelligate><Ip>{m}</Ip><Domain><Guid>{d}</Guid></Domain></directoryServerIntelligate>", "TWS_GetDirectoryServersIntelligateByDomain", "guidDomain", "TWS_GetDirectoryServerIntelligate", "TWS_DeleteDirectoryServerIntelligate" },
            new object[] { "CDirectoryServerA5000", "TWS_CreateDirectoryServerA5000", "<directoryServerA5000><Ip>{m}</Ip><Domain><Guid>{d}</Guid></Domain></directoryServerA5000>", "TWS_GetDirectoryServersA5000ByDomain", "guidDomain", "TWS_GetDirectoryServerA5000", "TWS_DeleteDirectoryServerA5000" },
            new object[] { "CRccConnection", "TWS_CreateRccConnection", "<rccConnection><OcsIp>{m}</OcsIp><Domain><Guid>{d}</Guid></Domain></rccConnection>", "TWS_GetRccConnectionsByDomain", "guidDomain", "TWS_GetRccConnection", "TWS_DeleteRccConnection" },
            new object[] { "CIntercomGroup", "TWS_CreateIntercomGroup", "<intercomGroup><Name>{m}</Name><Domain><Guid>{d}</Guid></Domain></intercomGroup><devices><CDevice><Number>202</Number></CDevice></devices>", "TWS_GetAllIntercomGroupsByDomain", "guidDomain", "TWS_GetIntercomGroup", "TWS_DeleteIntercomGroup" },
            new object[] { "CPhoneQueue", "TWS_CreatePhoneQueue", "<phoneQueue><Name>{m}</Name><Device><Number>401</Number></Device><Domain><Guid>{d}</Guid></Domain></phoneQueue>", "TWS_GetAllPhoneQueuesByDomain", "guidDomain", "TWS_GetPhoneQueue", "TWS_DeletePhoneQueue" },
            new object[] { "CScript", "TWS_CreateScript", "<script><Name>{m}</Name><Domain><Guid>{d}</Guid></Domain></script>", "TWS_GetAllScriptsByDomain", "guidDomain", "TWS_GetScript", "TWS_DeleteScript" },
            new object[] { "CEmailConfiguration", "TWS_CreateEmailConfiguration", "<emailConfiguration><Address>{m}</Address><Domain><Guid>{d}</Guid></Domain></emailConfiguration>", "TWS_GetAllEmailConfigurationsByDomain", "guidDomain", "TWS_GetEmailConfiguration", "TWS_DeleteEmailConfiguration" },
            new object[] { "CBotsGroup", "TWS_CreateBotsGroup", "<botsGroup><Application><Guid>{m}</Guid></Application><Domain><Guid>{d}</Guid></Domain></botsGroup><devices><CDevice><Number>203</Number></CDevice></devices>", "TWS_GetAllBotsGroupsByDomain", "guidDomain", "TWS_GetBotsGroup", "TWS_DeleteBotsGroup" },
            new object[] { "CCollaborationServer", "TWS_CreateCollaborationServeur", "<collaborationServeur><ServerName>{m}</ServerName><Domain><Guid>{d}</Guid></Domain></collaborationServeur>", "TWS_GetCollaborationServerByDomainGuid", "guidDomain", null, "TWS_DeleteCollaborationServer" },
            new object[] { "CMailServer", "TWS_CreateMailServeur", "<mailServer><ServerName>{m}</ServerName><Domain><Guid>{d}</Guid></Domain></mailServer>", "TWS_GetMailServerByDomainGuid", "guidDomain", null, "TWS_DeleteMailServer" },
            new object[] { "CDirectory", "TWS_CreateImportUsersParameter", "<importUsersParameter><Name>{m}</Name><Domain><Guid>{d}</Guid></Domain></importUsersParameter><importUsersOptions><CImportUsersOptions><Field>Username</Field><Value>uid</Value></CImportUsersOptions></importUsersOptions>", "TWS_GetImportUsersParameterByDomainGuid", "guidDomain", null, "TWS_DeleteImportUsersParameter" },
            new object[] { "CDirectory", "TWS_CreateDirectoryConnector", "<directoryConnector><Name>{m}</Name><Domain><Guid>{d}</Guid></Domain><ContactField><ContactLastName>sn</ContactLastName></ContactField></directoryConnector>", "TWS_GetDirectoryConnectorByDomainGuid", "guidDomain", "TWS_GetDirectoryByGuid", "TWS_DeleteDirectoryConnector" },
            new object[] { "CCallbackGroup", "TWS_CreateCallbackGroup", "<name>{m}</name><guidDomain>{d}</guidDomain>", "TWS_GetCallbackGroupsByDomain", "guidDomain", null, "TWS_DeleteCallbackGroup" },
            new object[] { "CSmsProvider", "TWS_CreateSmsProvider", "<smsProvider><Name>{m}</Name><Domain><Guid>{d}</Guid></Domain></smsProvider>", "TWS_GetSmsProvidersByDomain", "guidDomain", "TWS_GetSmsProvider", "TWS_DeleteSmsProvider" },
        };

        [Theory]
        [MemberData(nameof(Families))]
        public void AFamilysRecordIsCreatedReadBackAndDeleted(string collection, string create, string parameters, string list, string listParameter, string get, string delete)
        {
            // The marker is "m" plus 32 hex digits, unique per run, so the record can be found in
            // lists that also hold other tests' records.
            string marker = "m" + Guid.NewGuid().ToString("N");
            // The create answer is ignored; the new record's guid is taken from the list answer
            // instead, which also checks that listing works.
            Call(create, parameters.Replace("{m}", marker).Replace("{d}", m_domain).Replace("{c}", m_company));
            // A list method that takes guidCompany gets the company, and any other parameter name
            // gets the domain; Parameter wraps the value in the name the WSDL declares.
            string guid = GuidOf(Call(list, listParameter == "" ? "" : Parameter(list, listParameter == "guidCompany" ? m_company : m_domain)), marker);
            Assert.Equal(1, Stored(collection, guid));
            if (get != null)
                Assert.Contains(Call(get, Parameter(get, guid)).Descendants(), d => d.Value == marker);
            if (delete == null)
                return;
            // Deletion answers "0" on success, and the document must then be gone from MongoDB.
            Assert.Equal("0", Call(delete, Parameter(delete, guid)).Value);
            Assert.Equal(0, Stored(collection, guid));
        }
    
        [Fact]
        public void PhoneQueuesByProtocolAreTheDomainsOwn()
        {
            // The queues are saved directly with device number 402 and the Mitai protocol: one in
            // the test's domain and one in a random domain that belongs to no test.
            string Queue(string domain) => CContext.Database.Save(new CPhoneQueue { DomainGuid = domain, Device = new CDevice { Number = "402", Protocole = TWS_Constants.EProtocol.Mitai } }).Result.Guid;
            string own = Queue(m_domain);
            Queue(Guid.NewGuid().ToString());
            var queues = Call("TWS_GetPhoneQueuesByProtocol", "<guidDomain>" + m_domain + "</guidDomain><protocol>2</protocol>").Elements();
            // The filter must return the test domain's own queue and nothing else, not the queue
            // of the other domain.
            Assert.Equal(new[] { own }, queues.Select(q => q.Element(Tws + "Guid").Value));
        }

        [Fact]
        public void WithoutLoginOrWithAWrongPasswordTheMethodsAreRefused()
        {
            var other = new V3AdminTests(false);
            // Without a session, keep-alive answers "-1", while the logged-in instance on the last
            // line answers "0".
            Assert.Equal("-1", other.Call("TWS_KeepSessionAlive").Value);
            Assert.Null(other.Call("TWS_GetAllCompanies"));
            // A wrong password gives no result element, and the next keep-alive shows the session
            // is still refused.
            Assert.Null(other.Call("TWS_CheckAdminUser", "<username>" + m_admin + "</username><password>wrong</password>"));
            Assert.Equal("-1", other.Call("TWS_KeepSessionAlive").Value);
            Assert.Equal("0", Call("TWS_KeepSessionAlive").Value);
        }

        [Fact]
        public void AUserOrDomainIsRefusedWithoutLoginAndToTheAdministratorOfAnotherCompany()
        {
            var other = new V3AdminTests(false);
            string user = ServiceFixture.NewUser(domainGuid: m_domain).Guid;
            // Default data cannot be initialised without a session.
            Assert.Equal("-1", other.Call("TWS_InitDefaultData", "<variant>None</variant>").Value);
            // The same refusals are checked twice: anonymously, and then as a non-super-user
            // administrator of an unrelated company logged in on the same client.
            foreach (bool login in new[] { false, true })
            {
                if (login)
                    LogIn(other.m_client, false);
                Assert.Null(other.Call("TWS_GetUser", "<guidUser>" + user + "</guidUser>"));
                Assert.Null(other.Call("TWS_GetDomain", "<guidDomain>" + m_domain + "</guidDomain>"));
                // Deleting the user answers "-10" in both passes, and the user is still stored
                // afterwards.
                Assert.Equal("-10", other.Call("TWS_DeleteUser", "<guidUser>" + user + "</guidUser>").Value);
                Assert.Null(other.Call("TWS_CreateDomain", "<domain><Name>x</Name><Company><Guid>" + m_company + "</Guid></Company></domain><dialingPlanInternalLength>4</dialingPlanInternalLength>"));
            }
            Assert.Equal(1, Stored("CContact", user));
        }

        [Fact]
        public void DefaultObjectsDefaultDataAndLicences()
        {
            // xsi:type on the result tells which derived type the service returned.
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            XElement link = Call("TWS_GetDefaultObject", "<typeName>CPbxLinkCsta</typeName><parameter></parameter><guidDomain>" + m_domain + "</guidDomain>");
            // Asking for CPbxLinkCsta with an empty parameter returns an object of that type whose
            // default Port is 3211.
            Assert.Equal("CPbxLinkCsta", (string)link.Attribute(xsi + "type"));
            Assert.Equal("3211", link.Element(Tws + "Port").Value);

            Assert.Equal("0", Call("TWS_InitDefaultData", "<variant>None</variant>").Value);
            // The licence entries and their Application children carry no namespace, so they are
            // looked up by plain local names.
            var licences = Call("TWS_GetLicencesStatus").Descendants("Licences").ToList();
            Assert.Contains(licences, l => l.Element("Application").Value == "TWS-RUL");
        }

        [Fact]
        public void DialingPlanRulesAreAddedImportedAppliedAndDeleted()
        {
            string plan = Call("TWS_GetDialingPlanByDomain", "<guidDomain>" + m_domain + "</guidDomain>").Element(Tws + "Guid").Value;
            // The rule rewrites six digits starting with 1; for example 112345 matches, $1 is
            // 12345, and the value becomes +3312345.
            string rule = Call("TWS_CreateDialingPlanRule", "<dialingPlanRule><Pattern>^1(\\d{5})$</Pattern><Value>+33$1</Value></dialingPlanRule><guidDialingPlan>" + plan
                + "</guidDialingPlan><direction>FromPbxToCaller</direction><type>Call</type>").Element(Tws + "Guid").Value;
            // The rule is read back through the controller to confirm that the direction text was
            // stored as the matching enum value.
            var stored = CContext.Controllers.DialingPlan.GetByDomain(m_domain).DialingPlanRules.Single(r => r.Guid == rule);
            Assert.Equal(TWS_Constants.EDialingPlanRuleDirection.FromPbxToCaller, stored.Direction);
            // the domain's prefixes, as given at its creation (its rules are left out here)
            string normalize = "<guidDomain>" + m_domain + "</guidDomain><szTo>+33612345678</szTo><type>Call</type><direction>FromCallerToPbx</direction>";
            // The expected 00033612345678 is the external prefix 0, then the international prefix
            // 00, then the digits of +33612345678 without the plus.
            Assert.Equal("00033612345678", Call("TWS_NormalizeNumberByDomain", normalize).Value);

            // Each CSV line holds pattern, value, direction and a last field, separated by
            // semicolons; the form also names the domain and the rule type Sms.
            var form = new MultipartFormDataContent { { new StringContent(m_domain), "guidDomain" }, { new StringContent("Sms"), "type" },
                { new ByteArrayContent(Encoding.UTF8.GetBytes("^0(\\d{9})$;+33$1;FromCallerToPbx;1\n^00;+;FromCallerToPbx;2\n")), "file", "rules.csv" } };
            // The import is a plain multipart POST to the method's URL rather than a SOAP call,
            // sent on the same logged-in client.
            var response = m_client.PostAsync(Url + "/TWS_ImportDialingPlanRules", form).Result;
            // Only the raw text is checked, for an element whose whole value is 2, as two rules
            // were sent.
            Assert.Contains(">2<", response.Content.ReadAsStringAsync().Result);
            // 0612345678 matches ^0(\d{9})$, so $1 is 612345678 and the imported Sms rule gives
            // +33612345678.
            Assert.Equal("+33612345678", CContext.Controllers.DialingPlan.NormalizeNumber(m_domain, "0612345678", TWS_Constants.EDialingPlanRuleType.Sms, TWS_Constants.EDialingPlanRuleDirection.FromCallerToPbx));

            Assert.Equal("0", Call("TWS_DeleteDialingPlanRule", "<guidDialingPlanRule>" + rule + "</guidDialingPlanRule>").Value);
            Assert.DoesNotContain(CContext.Controllers.DialingPlan.GetByDomain(m_domain).DialingPlanRules, r => r.Guid == rule);
        }

        [Fact]
        public void ParametersOfADomainAndTargetedParameters()
        {
            string application = TWS_Constants.CTwsApplicationsGuids.Get("TWS-RUL");
            // The answer to the set call is not checked; reading the value back is the check.
            Call("TWS_SetParameterValueToDomain", "<guidDomain>" + m_domain + "</guidDomain><guidApplication>" + application + "</guidApplication><name>P1</name><value>v1</value>");
            Assert.Equal("v1", Call("TWS_GetParameterValueByDomain", "<guidDomain>" + m_domain + "</guidDomain><guidApplication>" + application + "</guidApplication><name>P1</name>").Value);
            // The parameter's guid is found by its name, P1, among the application's parameters.
            string parameter = GuidOf(Call("TWS_GetParametersByApplication", "<guidApplication>" + application + "</guidApplication>"), "P1");

            string group = Call("TWS_CreateGroup", "<group><Name>G</Name><Domain><Guid>" + m_domain + "</Guid></Domain></group>").Element(Tws + "Guid").Value;
            // A GROUP-targeted value is attached to a group created in the test domain.
            string targeted = Call("TWS_CreateTargetedParameter", "<guidParameter>" + parameter + "</guidParameter><guidWhoType>GROUP</guidWhoType><guidWho>" + group + "</guidWho><value>v2</value>")
                .Element(Tws + "Guid").Value;
            var listed = Call("TWS_GetTargetedParametersByParameter", "<guidParameter>" + parameter + "</guidParameter><guidDomain>" + m_domain + "</guidDomain>");
            // The listed entry is picked by its own guid, and its Who must be the group's guid.
            Assert.Equal(group, listed.Elements().Single(e => e.Element(Tws + "Guid").Value == targeted).Element(Tws + "Who").Value);
            Assert.Equal("0", Call("TWS_DeleteTargetedParameter", "<guidTargetedParameter>" + targeted + "</guidTargetedParameter>").Value);
            Assert.Equal(0, Stored("CTargetedParameter", targeted));
        }

        [Fact]
        public void AContactsListOfAUserIsReadWithItsPeople()
        {
            CContact user = ServiceFixture.NewUser(domainGuid: m_domain);
            CContact person = ServiceFixture.NewUser(domainGuid: m_domain);
            var list = CContext.Database.Save(new CContactsList { OwnerGuid = user.Guid, DomainGuid = m_domain, Name = "Friends", PeopleGuids = new List<string> { person.Guid } }).Result;
            // The token is obtained directly from the controller with the user's password
            // "secret", because the method takes a user token alongside the admin session.
            string token = CContext.Controllers.Tokens.GetMyToken(user.UserInfos.Username, "secret").Guid;
            var read = Call("TWS_GetContactsListByGuid", "<guidToken>" + token + "</guidToken><guidContactList>" + list.Guid + "</guidContactList>");
            Assert.Equal("Friends", read.Element(Tws + "Name").Value);
            // The list is read with its people resolved, so the member's last name appears
            // somewhere in the answer.
            Assert.Contains(read.Descendants(), d => d.Value == person.Lastname);
        }
}
}
