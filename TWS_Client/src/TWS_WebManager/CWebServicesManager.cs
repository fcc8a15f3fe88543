/*
 * Calls the back end's Web API over HTTP, with each service class naming one controller and each
 * of its methods becoming a POST to api/controller/action. Every call goes through
 * CWebApiClient.Post. Post builds the URL from CSeldarexManager.SELDAREX_Url, puts the string
 * arguments in the query string, sends an optional object as the JSON body and reads the JSON
 * answer back as the method's result type. One HttpClient is shared by every service, and
 * CWebServicesManager.Instance holds one instance of each service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TWS_Database;
using Telvirex.TWS.GenericClass;
using TWS_Manager;
using TWS_Models.Interfaces.WebServices;

namespace TWS_WebManager
{
    /// <summary>
    /// The client's web services on the back end it is signed in to (CSeldarexManager.SELDAREX_Url).
    /// </summary>
    public class CWebServicesManager : IWebServicesManager
    {
        /// <summary>
        /// One shared instance, built when the type is first used; its four services are built with
        /// it.
        /// </summary>
        public static CWebServicesManager Instance { get; } = new CWebServicesManager();

        public CToolkitWebService Toolkit { get; } = new CToolkitWebService();

        public CUserWebService User { get; } = new CUserWebService();
        public CDirectoryWebService Directory { get; } = new CDirectoryWebService();
        public CAudioWebService Audio { get; } = new CAudioWebService();
    }

    /// <summary>
    /// Calls the actions of one Web API controller of the back end: simple parameters in the query
    /// string, one complex parameter as the JSON body, the JSON answer read back as T.
    /// </summary>
    public abstract class CWebApiClient
    {
        /// <summary>
        /// Static, so the clients of every subclass send through this one HttpClient and share its
        /// connections.
        /// </summary>
        static readonly HttpClient _http = new HttpClient();
        readonly string _controller;

        protected CWebApiClient(string controller)
        {
            _controller = controller;
        }

        protected async Task<T> Post<T>(string action, object body, params KeyValuePair<string, string>[] query)
        {
            string url = new Uri(new Uri(CSeldarexManager.SELDAREX_Url), "api/" + _controller + "/" + action).AbsoluteUri;
            // Only values are escaped, and a null value becomes empty; names go in as given, in
            // the order passed, so Q("newCulture", "fr FR") adds "newCulture=fr%20FR".
            if (query.Length > 0)
                url += "?" + string.Join("&", query.Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value ?? "")));
            // A null body still sends an empty application/json content, so every call is a POST
            // with content.
            var content = new StringContent(body == null ? "" : JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (HttpResponseMessage response = await _http.PostAsync(url, content))
            {
                // A non-success status throws HttpRequestException through the awaited task, so
                // callers get an exception instead of a default T.
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Builds one query pair for Post; callers list them in the order they should appear in the
        /// URL.
        /// </summary>
        protected static KeyValuePair<string, string> Q(string name, string value) => new KeyValuePair<string, string>(name, value);
    }

    /// <summary>
    /// The user's own account (api/TWS_UserWebApi).
    /// </summary>
    public class CUserWebService : CWebApiClient
    {
        public CUserWebService() : base("TWS_UserWebApi") { }

        public Task<CDirectory[]> TWS_GetMyDirectoriesAsync(string guidToken) => Post<CDirectory[]>("TWS_GetMyDirectories", null, Q("guidToken", guidToken));

        public Task<CCollaborationServer[]> TWS_GetMyCollaborationsAsync(string guidToken) => Post<CCollaborationServer[]>("TWS_GetMyCollaborations", null, Q("guidToken", guidToken));

        public Task<CCollaborationInfos[]> TWS_GetCollaborationInfosAsync(string guidToken) => Post<CCollaborationInfos[]>("TWS_GetCollaborationInfos", null, Q("guidToken", guidToken));

        public Task<CResult<CCollaborationInfos>> TWS_SaveCollaborationInfosAsync(string guidToken, CCollaborationInfos collaborationInfos) => Post<CResult<CCollaborationInfos>>("TWS_SetCollaborationInfos", collaborationInfos, Q("guidToken", guidToken));

        public Task<CResult> TWS_SetUserCultureAsync(string guidToken, string newCulture) => Post<CResult>("TWS_SetUserCulture", null, Q("guidToken", guidToken), Q("newCulture", newCulture));

        public Task<CApplication[]> TWS_GetAllApplicationsAsync(string guidToken) => Post<CApplication[]>("TWS_GetAllApplications", null, Q("guidToken", guidToken));
    }

    /// <summary>
    /// The directories and their syncs (api/TWS_DirectoryWebApi).
    /// </summary>
    public class CDirectoryWebService : CWebApiClient
    {
        public CDirectoryWebService() : base("TWS_DirectoryWebApi") { }

        /// <summary>
        /// Unlike the other methods here, the token is not a parameter: it is read from the
        /// signed-in user when called, so a current user with a token must exist first.
        /// </summary>
        public Task<CResult> TWS_SyncDirectoryByUserAsync(CCollaborationInfos collaborationInfos) => Post<CResult>("TWS_SyncDirectoryByUser", collaborationInfos, Q("guidToken", DaldaLia.ViewModelLocator.CurrentUser.Token.Guid));

        public Task<CResult<CSyncResult>> TWS_GetSyncsByDirectoryResultsAsync(string guidToken, string collaborationInfosGuid) => Post<CResult<CSyncResult>>("TWS_GetSyncsByDirectoryResults", null, Q("guidToken", guidToken), Q("collaborationInfosGuid", collaborationInfosGuid));

        public Task<CResult<CSyncResult>> TWS_GetLastSyncsByDirectoryResultsAsync(string guidToken, string collaborationInfosGuid) => Post<CResult<CSyncResult>>("TWS_GetLastSyncsByDirectoryResults", null, Q("guidToken", guidToken), Q("collaborationInfosGuid", collaborationInfosGuid));
    }

    /// <summary>
    /// The toolkit (api/TWS_ToolkitWebApi): numbers normalized and resolved for a call.
    /// </summary>
    public class CToolkitWebService : CWebApiClient
    {
        public CToolkitWebService() : base("TWS_ToolkitWebApi") { }

        /// <summary>
        /// This controller takes the token under the name tokenGuid, not guidToken as the user and
        /// directory controllers do.
        /// </summary>
        public Task<string> TWS_NormalizeNumberAsync(string tokenGuid, string szTo) => Post<string>("TWS_NormalizeNumber", null, Q("tokenGuid", tokenGuid), Q("szTo", szTo));

        public Task<CGenericUser> SELDAREX_ResolveForCallAsync(string tokenGuid, string number) => Post<CGenericUser>("TWS_ResolveForCall", null, Q("tokenGuid", tokenGuid), Q("number", number));
    }
}
