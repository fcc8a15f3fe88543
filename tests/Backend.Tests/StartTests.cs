/*
 * Checks the jobs the service sets up at start, over its hosts: the OAuth token endpoint, the
 * video conference room actions, the Swagger description and page, and the same API on the https
 * port. Requests go through ServiceFixture's Get and Post, which assert the status code before a
 * test reads the body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The jobs of the program's start: OAuth token, video rooms, API description, https.
    /// </summary>
    [Collection("service")]
    public class StartTests
    {
        readonly ServiceFixture m_service;

        public StartTests(ServiceFixture service) { m_service = service; }

        /// <summary>
        /// Form-encoded body of an OAuth password grant, the shape the getsecuretoken endpoint
        /// reads.
        /// </summary>
        static FormUrlEncodedContent Credentials(string username, string password) => new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "password", ["username"] = username, ["password"] = password
        });

        [Fact]
        public async Task OAuthToken_RightPasswordGivesToken_WrongOneIsRefused()
        {
            string username = ServiceFixture.NewUser("secret").UserInfos.Username;
            // The right password yields a bearer token with a non-empty access token.
            var token = JObject.Parse(await m_service.Post("getsecuretoken", Credentials(username, "secret")));
            Assert.Equal("bearer", (string)token["token_type"]);
            Assert.False(string.IsNullOrEmpty((string)token["access_token"]));

            // Both a wrong password and the literal word password get 400 with invalid_grant.
            foreach (string password in new[] { "wrong", "password" })
            {
                var refused = JObject.Parse(await m_service.Post("getsecuretoken", Credentials(username, password), HttpStatusCode.BadRequest));
                Assert.Equal("invalid_grant", (string)refused["error"]);
            }
        }

        [Fact]
        public async Task VideoRooms_AddCheckAndRemove()
        {
            const string api = "api/TWS_VideoConfWebApi/";
            // Room actions answer with the JSON string OK. room1, added with a peer id starting
            // TWSV5, counts as open, while room2, added by guest, does not.
            Assert.Equal("\"OK\"", await m_service.Get(api + "TWS_AddRoom?Room=room1&PeerId=TWSV5peer1"));
            Assert.Equal("\"OK\"", await m_service.Get(api + "TWS_AddRoom?Room=room2&PeerId=guest"));
            Assert.Equal("true", await m_service.Get(api + "TWS_IsOpenRoom?room=room1"));
            Assert.Equal("false", await m_service.Get(api + "TWS_IsOpenRoom?room=room2"));

            // Removal takes the peer id without the TWSV5 prefix, and room1 then reads as closed.
            Assert.Equal("\"OK\"", await m_service.Get(api + "TWS_RemoveRoom?Room=room1&PeerId=peer1"));
            Assert.Equal("false", await m_service.Get(api + "TWS_IsOpenRoom?room=room1"));
        }

        [Fact]
        public async Task ApiDescription_ListsActionsAndOpensUi()
        {
            var document = JObject.Parse(await m_service.Get("swagger/docs/v1"));
            Assert.Equal("2.0", (string)document["swagger"]);
            // The Swagger 2.0 document lists TWS_AddRoom as a GET whose parameters are Room then
            // PeerId.
            var addRoom = document["paths"]["/api/TWS_VideoConfWebApi/TWS_AddRoom"]["get"];
            Assert.Equal(new[] { "Room", "PeerId" }, addRoom["parameters"].Select(p => (string)p["name"]));

            // The UI page carries the title TWS and names the action.
            string page = await m_service.Get("swagger/ui/index");
            Assert.Contains("<title>TWS</title>", page);
            Assert.Contains("/api/TWS_VideoConfWebApi/TWS_AddRoom", page);
        }

        [Fact]
        public async Task Https_ServesTheSameApi()
        {
            // The callback returns true for every certificate, so certificate validation cannot
            // fail the request.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true };
            using (var client = new HttpClient(handler))
            {
                // The room is added over http and read over https, so both hosts see the same room
                // state.
                await m_service.Get("api/TWS_VideoConfWebApi/TWS_AddRoom?Room=secure&PeerId=TWSV5peer2");
                var response = await client.GetAsync(m_service.Https + "api/TWS_VideoConfWebApi/TWS_IsOpenRoom?room=secure");
                Assert.Equal("true", await response.Content.ReadAsStringAsync());
            }
        }
    }
}
