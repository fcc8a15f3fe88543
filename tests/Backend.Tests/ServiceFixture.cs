/*
 * Brings up the whole back end once for a test collection and gives tests helpers to reach it. The
 * constructor works in a fixed order: the https certificate script, the MongoDB and event server
 * processes under stubs (each awaited until it prints a line), the site script, and last the
 * service's own start, so the service finds what it depends on already listening. Tests share one
 * HttpClient through Get, Post and PostJson, which assert the status code and return the body
 * text, and NewUser and Login turn a new account into a token. Dispose stops the service, the site
 * and both processes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using DranoNex;
using Newtonsoft.Json;
using TWS_Context.Controllers;
using TWS_Database;
using TWS_Context;
using TWS_AdminWebSvcV5;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Starts the program as its service start does (WebApiService.OnStart: http and https hosts of
    /// OwinStartUp on the ports of the settings), after the https certificate is registered and the
    /// stand-ins (MongoDB, event server) and the web services site are listening on the ports of the settings.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// Set once, when the type is first used, and every script and executable path below is
        /// built from it. A missing Backend.sln therefore fails the type initializer and every test
        /// in the collection.
        /// </summary>
        public static readonly string RepoRoot = FindRepoRoot();
        /// <summary>
        /// Created with the fixture. TestStartup in the constructor and TestStop in Dispose bracket
        /// its lifetime.
        /// </summary>
        readonly WebApiService m_service = new WebApiService();
        /// <summary>
        /// Kept so Dispose can kill them. The site is not held as a process; site.sh is run again
        /// with stop.
        /// </summary>
        readonly Process m_mongo, m_eventServer;

        public ServiceFixture()
        {
            // Runs before anything listens, because the https host started at the end needs the
            // certificate registered. A non-zero exit aborts the fixture through Run.
            Run("bash", Path.Combine(RepoRoot, "scripts", "https-cert.sh"));
            m_mongo = StartUntilReady("node", Path.Combine(RepoRoot, "stubs", "mongodb", "server.js") + " " + new Uri(CContext.Settings["MongoDBConnection"]).Port);
            // Launched with no arguments. StartUntilReady returns only after its first output
            // line.
            m_eventServer = StartUntilReady("mono", Path.Combine(RepoRoot, "stubs", "eventserver", "bin", "Debug", "EventServer.exe"));
            // The site comes up before the service, so NewUser's admin calls and the site tests
            // find it listening.
            Run("bash", Path.Combine(RepoRoot, "scripts", "site.sh") + " start");
            // Starts the http and https hosts with an empty argument array, after everything they
            // depend on is up.
            m_service.TestStartup(new string[0]);
        }

        public string Http => "http://127.0.0.1:" + CContext.Ports[EPortsName.port_iisapi.ToString()] + "/";

        /// <summary>
        /// Same form, for the https host's port. StartTests reaches it with its own client that
        /// accepts any certificate.
        /// </summary>
        public string Https => "https://127.0.0.1:" + CContext.Ports[EPortsName.port_iisapi_ssl.ToString()] + "/";

        /// <summary>
        /// One client for the whole collection; Dispose disposes it.
        /// </summary>
        public HttpClient Client { get; } = new HttpClient();

        /// <summary>
        /// The body is read before the assertion, so a failure message shows it, for example
        /// "InternalServerError: ...".
        /// </summary>
        public async Task<string> Get(string path, HttpStatusCode expected = HttpStatusCode.OK)
        {
            var response = await Client.GetAsync(Http + path);
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(expected == response.StatusCode, response.StatusCode + ": " + body);
            return body;
        }

        public async Task<string> Post(string path, HttpContent content = null, HttpStatusCode expected = HttpStatusCode.OK)
        {
            // With no content, an empty string body is posted, as actions such as TWS_GetMyToken
            // read their input from the query string.
            var response = await Client.PostAsync(Http + path, content ?? new StringContent(""));
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(expected == response.StatusCode, response.StatusCode + ": " + body);
            return body;
        }

        public Task<string> PostJson(string path, object body, HttpStatusCode expected = HttpStatusCode.OK)
        {
            // Json.NET text sent as UTF-8 application/json, with Post's status check reused.
            return Post(path, new StringContent(JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"), expected);
        }

        public async Task<T> PostJson<T>(string path, object body = null)
        {
            // With a null body this posts the empty string content instead of the JSON text null.
            // It always expects 200 OK, as no status is passed on.
            return JsonConvert.DeserializeObject<T>(await (body == null ? Post(path) : PostJson(path, body)));
        }

        /// <summary>
        /// A new enabled user of a new domain, stored as the program stores it (the administration service's TWS_SaveUser).
        /// </summary>
        public static CContact NewUser(string password = "secret", string domainGuid = null)
        {
            // Eight hex digits of a new GUID keep names apart across tests sharing the database,
            // for example "user3f9a0c1b". The same text serves as both username and last name.
            string name = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var user = new CContact
            {
                IsUser = true, DomainGuid = domainGuid ?? Guid.NewGuid().ToString(), Firstname = "First", Lastname = name,
                UserInfos = new CUserInfos { Username = name, Password = password, Enabled = true },
                Devices = new List<CDevice> { new CDevice { Number = "201" } }
            };
            // The admin service sits on the Admin port rather than the default WCF user port. The
            // raised size lifts the binding's default limit of 65536 bytes for large replies.
            var admin = new AdminServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, SiteTests.Address("/tws/tws_adminwebsvc/tws_adminwebsvc.svc", EPortsName.Admin));
            // Returns the contact as the service saved it; callers read its username and Guid.
            return admin.TWS_SaveUser(user);
        }

        /// <summary>
        /// The token the program gives for the user's name and password.
        /// </summary>
        public async Task<string> Login(CContact user, string password = "secret")
        {
            // Only the Guid of the deserialized CToken is kept.
            var token = await PostJson<CToken>("api/TWS_UserWebApi/TWS_GetMyToken?username=" + user.UserInfos.Username + "&password=" + password);
            return token.Guid;
        }

        /// <summary>
        /// Waits for the command to finish and turns a non-zero exit code into an exception, so a
        /// failed script stops the fixture or Dispose.
        /// </summary>
        public static void Run(string file, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(file + " " + arguments + " exited with " + process.ExitCode);
            }
        }

        /// <summary>
        /// Starts a stand-in and waits for its first line (it prints one when it listens).
        /// </summary>
        public static Process StartUntilReady(string file, string arguments)
        {
            // Standard output is redirected so that the first line can be awaited.
            var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            var ready = process.StandardOutput.ReadLineAsync();
            // A timeout after 30 seconds, or a null line because the stream ended without output,
            // counts as a failed start.
            if (!ready.Wait(TimeSpan.FromSeconds(30)) || ready.Result == null)
                throw new InvalidOperationException(file + " " + arguments + " did not start");
            return process;
        }

        static string FindRepoRoot()
        {
            // Walks up from the test assembly's folder, for example tests/Backend.Tests/bin/Debug,
            // until a folder holds Backend.sln. It throws once the root has been passed without a
            // match.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Backend.sln")))
                dir = dir.Parent;
            return dir?.FullName ?? throw new DirectoryNotFoundException("Backend.sln");
        }

        public void Dispose()
        {
            // The service stops before the site and the processes it depends on.
            m_service.TestStop();
            Run("bash", Path.Combine(RepoRoot, "scripts", "site.sh") + " stop");
            Client.Dispose();
            m_mongo.Kill();
            m_eventServer.Kill();
        }
    }

    /// <summary>
    /// Classes marked [Collection("service")] share one ServiceFixture, and xUnit runs them one
    /// after another instead of in parallel.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}
