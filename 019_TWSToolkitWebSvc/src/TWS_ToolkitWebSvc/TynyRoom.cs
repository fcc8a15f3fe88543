using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using TWS_Constants;
using TWS_Context;
using TWS_Logger;

namespace TWS_ToolkitWebSvc
{
    public class TynyRoom
    {
        // Server Url
        private static string _serverUrl = "app-test.videoroom.example";
        /// <summary>
        /// Server port
        /// </summary>
        private static int _serverPort = 9017;

        /// <summary>
        /// To obtain the URL that allows to call the web page, on the given host or else the default server.
        /// </summary>
        /// <returns></returns>
        public static string GetServerUrl(string host = null)
        {
            return string.Format("http://{0}:{1}", host ?? _serverUrl, _serverPort);
        }

        /// <summary>
        /// To obtain url shortcut that allows to call the web page.
        /// </summary>
        /// <returns></returns>
        public static string GetInviteUrl(string _roomGuid, string servername, int _timeoutInMinute)
        {
            string host = _serverUrl;
            if (!string.IsNullOrWhiteSpace(servername))
            {
                host = servername;
            }

            DateTime dtNow = DateTime.Now;
            DateTime dtOut = dtNow.AddMinutes(_timeoutInMinute);
            string roomGuid = _roomGuid;
            string serverUrl = GetServerUrl(host);
            // the data data string that will be encrypted to be transmited into the url
            string crypt = WebUtility.UrlEncode(CHelps.Crypt($"VideoGuid={roomGuid}&DTNOW={dtNow}&DTOut={dtOut}", "CRYPT_KEY_PLACEHOLDER"));
            string longUrl = $"{serverUrl}/index.html?ic={crypt}";

            return getInviteUrl(longUrl);
        }

        private static string getInviteUrl(string url)
        {
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Token", "YOUR_TINYURL_API_TOKEN");
                var content = new StringContent(JsonConvert.SerializeObject(new { url = url, domain = "tinyurl.com", alias = "" }), Encoding.UTF8, "application/json");
                var response = client.PostAsync("https://api.tinyurl.com/create", content).GetAwaiter().GetResult();
                if (response != null)
                {
                    return JsonConvert.DeserializeObject<JsonData.Root>(response.Content.ReadAsStringAsync().Result).data.tiny_url;
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            return null;
        }
    }
}
