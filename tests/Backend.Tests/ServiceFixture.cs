using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DranoNex;
using TWS_Context;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Starts the program as its service start does (WebApiService.OnStart: http and https hosts of
    /// OwinStartUp on the ports of the settings), after the https certificate is registered.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public static readonly string RepoRoot = FindRepoRoot();
        readonly WebApiService m_service = new WebApiService();

        public ServiceFixture()
        {
            Run("bash", Path.Combine(RepoRoot, "scripts", "https-cert.sh"));
            m_service.TestStartup(new string[0]);
        }

        public string Http => "http://127.0.0.1:" + CContext.Ports[EPortsName.port_iisapi.ToString()] + "/";

        public string Https => "https://127.0.0.1:" + CContext.Ports[EPortsName.port_iisapi_ssl.ToString()] + "/";

        public HttpClient Client { get; } = new HttpClient();

        public async Task<string> Get(string path, HttpStatusCode expected = HttpStatusCode.OK)
        {
            var response = await Client.GetAsync(Http + path);
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(expected == response.StatusCode, response.StatusCode + ": " + body);
            return body;
        }

        public async Task<string> Post(string path, HttpContent content = null, HttpStatusCode expected = HttpStatusCode.OK)
        {
            var response = await Client.PostAsync(Http + path, content ?? new StringContent(""));
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(expected == response.StatusCode, response.StatusCode + ": " + body);
            return body;
        }

        public static void Run(string file, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(file + " " + arguments + " exited with " + process.ExitCode);
            }
        }

        static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Backend.sln")))
                dir = dir.Parent;
            return dir?.FullName ?? throw new DirectoryNotFoundException("Backend.sln");
        }

        public void Dispose()
        {
            m_service.TestStop();
            Client.Dispose();
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}
