/*
 * Hands out a reduced session token over SOAP. The constructor initialises the factory, then
 * builds a local client to the user service on a port read from CContext.Ports. It logs and
 * swallows any failure, so the web service still constructs. TWS_GetMyToken goes straight to the
 * token controller. When no username is given, it falls back to the identity of an
 * already-authenticated request, and it copies only the two identifiers into the returned
 * MiniToken.
 */
using System;
using System.ComponentModel.Design;
using System.Web;
using System.Web.Services;
using System.ServiceModel;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;
using BelmeRa;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Description résumée de TWS_Authentication
    /// </summary>
    [WebService(Namespace = "http://www.telvirex.fr/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TWS_AuthenticationWebSvc : WebService
    {
        private UserServiceClient _userClient;
        private UserServiceClient _userClientAuth;

        public TWS_AuthenticationWebSvc()
        {
            // Runs outside the try, so an exception here is not logged and escapes the
            // constructor.
            TWS_Factory.CFactory.Init();
            try
            {
                // Quotas are lifted to Int32.MaxValue (2147483647 is the same value) so large
                // replies are not cut off by the binding's default limits.
                var httpBinding = new BasicHttpBinding();
                httpBinding.MaxBufferSize = Int32.MaxValue;
                httpBinding.MaxReceivedMessageSize = 2147483647;
                httpBinding.MaxBufferPoolSize = 2147483647;
                httpBinding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
                httpBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                // The port is looked up by the enum member's name as a string key.
                var userEndPoint = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName.BelmeRa.ToString()] + "/tws/belmera/belmera.svc");
                _userClient = new UserServiceClient(httpBinding, userEndPoint);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        [WebMethod]
        public MiniToken TWS_GetMyToken(string username, string password)
        {
            try
            {
                var miniToken = new MiniToken();
                var isAuthentified = false;
                // With a blank username and an already-authenticated request, the identity name
                // replaces the username and isAuthentified goes to the controller as true. A
                // non-blank username always goes with isAuthentified false.
                if (HttpContext.Current != null && HttpContext.Current.User != null && HttpContext.Current.User.Identity != null && HttpContext.Current.User.Identity.IsAuthenticated && string.IsNullOrWhiteSpace(username) == true)
                {
                    username = HttpContext.Current.User.Identity.Name;
                    isAuthentified = true;
                }

                CToken token = CContext.Controllers.Tokens.GetMyToken(username, password, isAuthentified);
                // Only Guid and UserGuid leave the service; the rest of CToken stays on the
                // server.
                miniToken.Guid = token.Guid;
                miniToken.UserGuid = token.UserGuid;
                return miniToken;
            }
            catch (Exception e)
            {
                // Any failure, including a null token from the controller (which throws on the
                // next line), yields null to the caller.
                CLogger.Error(e);
                return null;
            }
        }
    }
}
