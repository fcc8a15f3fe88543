/*
 * Exposes a Web API controller through which token-holding clients drive telephony actions on PBX
 * devices: make, answer, hold, transfer, divert, forward, park and monitor. It also resolves
 * numbers and contacts and reads presence or call data. The first instance built in the process
 * creates, under a static lock and the bStarting flag, shared per-protocol monitor registries
 * keyed by domain guid, plus an event provider and a socket client. Each device action first calls
 * InitContext to turn the token into a user or admin context and pick an IGenericMonitor into
 * m_objMon. Admin tokens then rebind with InitDeviceContext, and the action checks
 * InitAuthorizedDeviceContext and IsMyDevice before forwarding to the monitor and returning its
 * EError as an int. Because bContext makes InitContext return early, the first context built on an
 * instance is reused by every later call on that same instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Telvirex.TWS.GenericClass;
using Telvirex.TWS.Toolkit;
using TWS_Constants;
using TWS_Database;
using TWS_Factory;
using TWS_Context;
using Newtonsoft.Json;
using System.Diagnostics;
using Telvirex.TWS.Server.SocketsEx;
using System.Net.Http;
using System.Net;
using System.Web.Http;
using System.Net.Http.Headers;

namespace DranoNex
{
    public class TWS_ToolkitWebApiController : ApiController
    {
        /// <summary>
        /// Security mode read by IsMyDevice; the constructors set it to "Device", and only the
        /// value "None" would let every device pass the ownership check.
        /// </summary>
        private static string m_Security;
        private ChannelFactory<IGenericMonitors> factvti;
        /// <summary>
        /// Monitor that serves the current request's device. Call actions forward to it, and the
        /// divert and intercept methods swap it for another monitor and sometimes restore the saved
        /// one afterwards.
        /// </summary>
        private IGenericMonitor m_objMon;
        /// <summary>
        /// Second monitor, used for forward, message-light, query-device and open-make-call
        /// operations; getMyGenericForwardMonitor fills it from the default protocol and the
        /// admin-or-user domain.
        /// </summary>
        private IGenericMonitor m_objMonForForward;
        private string m_UserName;
        /// <summary>
        /// Protocol of the user's first device, or of the device found by InitDeviceContext; every
        /// monitor-selection switch in this class reads it.
        /// </summary>
        private EProtocol m_userDefaultProtocole;
        /// <summary>
        /// Media protocol of the default device; the combination RTP_XLAW with VTI_PROTOCOL marks
        /// the softphone case in the forward, query and voice-monitor methods.
        /// </summary>
        private EMediaProtocol m_userDefaultMediaProtocole;
        /// <summary>
        /// PBX link guid of the default device; getMyGenericForwardMonitor reads the link's PbxType
        /// to pick the AST registry for CSTA devices.
        /// </summary>
        private string m_userDefaultPBXLinkGuid;
        /// <summary>
        /// RTP port handed to WebStartVoipMonitor and reported in the StartMedia message;
        /// InitContext sets it to 8500 for token users and nothing else changes it.
        /// </summary>
        private int m_userDefaultRTPPort = 0;
        /// <summary>
        /// RTP address copied from the device; when it is neither null nor empty it replaces the
        /// client's remote address in TWS_WebStartMonitor.
        /// </summary>
        private string m_userDefaultRTPIp = null;
        private string m_userPrivate0;
        /// <summary>
        /// Active profile of the user; its OutNumber becomes m_activeNumber.
        /// </summary>
        private CProfile m_currentProfile;
        /// <summary>
        /// Set once a context has been built. While it is true, InitContext returns at once with a
        /// fresh CResult and checks no token, so later calls on this instance reuse the first
        /// context.
        /// </summary>
        private bool bContext = false;
        /// <summary>
        /// Contact resolved from the token, the user guid or the device lookup; many methods
        /// dereference it and its first device without a null check.
        /// </summary>
        private CContact m_user;
        /// <summary>
        /// Number of the user's default device. The value "0000" is treated everywhere as a user
        /// allowed to act on any device it names.
        /// </summary>
        private string m_userDefaultDevice;
        /// <summary>
        /// Out number of the active profile. When it is set and differs from the default device,
        /// Bis and EvriTia place a two-leg transfer through EvriTiabackByDefaultDevice instead of a
        /// direct call, and InterceptCall returns WS_EMP.
        /// </summary>
        private string m_activeNumber = null;
        /// <summary>
        /// Fallback domain for NormalizeNumber and TWS_DivertCallFromQueue when m_user is null;
        /// InitContextByUserGuid stores the passed guid here when no contact has that guid.
        /// </summary>
        private string m_domainGuid;
        /// <summary>
        /// True when the token checked out as an admin token; IsMyDevice then accepts any device,
        /// and several methods use the passed device instead of the default one.
        /// </summary>
        private bool m_useTokenAdmin = false;
        /// <summary>
        /// The admin token itself. Its DomainGuid is the domain InitDeviceContext binds to in every
        /// admin branch, and the forward monitor uses it too.
        /// </summary>
        private CToken m_tokenAdmin = null;
        /// <summary>
        /// Monitor registries keyed by domain guid. They are static, so every controller instance
        /// in the process shares them, and each is created at most once by a constructor.
        /// </summary>
        private static IGenericMonitors cstaMonitors = null;
        private static IGenericMonitors vtiMonitors = null;
        private static IGenericMonitors atpc3Monitors = null;
        private static IGenericMonitors sipMonitors = null;
        private static IGenericMonitors astMonitors = null;
        private static IGenericMonitors astAriMonitors = null;
        /// <summary>
        /// Lock taken by the constructors so that only one of them runs the shared startup block at
        /// a time.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// True until a constructor finishes the shared startup; after that, new instances only
        /// reset their own context flag.
        /// </summary>
        public static bool bStarting = true;
        /// <summary>
        /// Application guids checked by TWS_OpenMakeCallByDefaultDevice; a user authorised to
        /// either one may place an open make-call.
        /// </summary>
        private static string appOmkGuid;
        private static string appCallGuid;
        /// <summary>
        /// Host of the event service the socket client connects to; the port comes from
        /// CContext.Ports under the EventService name.
        /// </summary>
        private static string eventServerIp = "127.0.0.1";



        #region Constructor / Destructor
        private static CEvent m_eventService = null;
        /// <summary>
        /// First instance constructed while bStarting was true; later instances never overwrite it.
        /// </summary>
        public static TWS_ToolkitWebApiController instance = null;
        /// <summary>
        /// Shared event provider. Generic events go out through it, and getSIPTLKMonitor
        /// initialises each new SIP monitor with it.
        /// </summary>
        private static CGenericEventProvider m_genericEventProvider = null;
        /// <summary>
        /// Socket client that carries events between the provider and the event service; only the
        /// parameterless constructor creates and starts it.
        /// </summary>
        private static SocketClient m_socketClient = null;

        /// <summary>
        /// Parameterless constructor. The first successful run performs the process-wide startup;
        /// every instance then starts with no context, so its first InitContext checks the token.
        /// </summary>
        public TWS_ToolkitWebApiController()
        {
            TWS_Logger.ClTrace.WriteLine("CToolkit()->TWS_ToolkitWebSvc()");

            // Waits up to 1000 ms for the startup lock. lockTaken records whether the finally
            // block must release it.
            bool lockTaken = System.Threading.Monitor.TryEnter(_lock, 1000);
            if (!lockTaken)
            {
                TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc()->TryEnter: {0}", lockTaken);
            }
            try
            {
                // The whole startup is guarded by bStarting, so it runs again only if an earlier
                // attempt threw before reaching the end.
                if (bStarting)
                {
                    TWS_Logger.ClTrace.WriteLine("CToolkit()-> CFactory.Init()");
                    // Factory initialisation comes before any registry or provider is created in
                    // the steps below.
                    CFactory.Init();

                    if (instance == null) instance = this;


                    TWS_Logger.ClTrace.WriteLine("CToolkit()->RemotingConfiguration.Configure()");
                    // The remoting configuration file is taken from the application base directory
                    // and loaded without ensuring security.
                    string configFile = AppDomain.CurrentDomain.BaseDirectory + "/TWS_ToolkitRemoteCl_Remote.Config";
                    if (configFile != "")
                        System.Runtime.Remoting.RemotingConfiguration.Configure(configFile, false);

                    m_Security = "Device";

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CCSTAMonitors()");
                    // Each registry is created only while null, so a retry after a failed startup
                    // keeps the registries that already exist.
                    if (cstaMonitors == null) cstaMonitors = new CCSTAMonitors();

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CVTIXMLMonitors()");
                    if (vtiMonitors == null) vtiMonitors = new CVTIXMLMonitors();

                    #region SIP
                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CVTIXMLMonitors()");
                    if (sipMonitors == null) sipMonitors = new CSIPMonitors();
                    #endregion

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CASTMonitors()");
                    if (astMonitors == null) astMonitors = new CASTMonitors();

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CASTARIMonitors()");
                    if (astAriMonitors == null) astAriMonitors = new CASTARIMonitors();

                    // Application guids are cached statically for the open make-call authorisation
                    // check.
                    appOmkGuid = CTwsApplicationsGuids.OMK;
                    appCallGuid = CTwsApplicationsGuids.CAL;

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CGenericEventProvider()");
                    // Builds the shared event provider under the web-services token kind. The
                    // socket client below is created over it, and SIP monitors and
                    // sendGenericEvent use it later.
                    m_genericEventProvider = new CGenericEventProvider(EToken.WBS_TOKEN, null, null, false, false);

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new SocketClient()");
                    // Creates the socket client over the event provider with the protocol-defined
                    // static delimiter; the numeric buffer and timing arguments are passed as
                    // given.
                    m_socketClient = new SocketClient(m_genericEventProvider, DelimiterType.DefinedByProtocol, CDelimiter.STATICDELIMITER, 2048, 65535, 1200000, -1);

                    // Registers one unencrypted connector to the event service at eventServerIp,
                    // on the port looked up by enum name in CContext.Ports.
                    m_socketClient.AddConnector("TWS_EventServices", new System.Net.IPEndPoint(System.Net.IPAddress.Parse(eventServerIp), CContext.Ports[EPortsName.EventService.ToString()]),
                                                              EncryptType.NONE, CompressionType.Default, null, 65000, 30000);

                    // Starts the socket client only after its connector is registered.
                    m_socketClient.Start();

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CGenericEventProvider()");
                    string processName = Process.GetCurrentProcess().ProcessName;

                    // Cleared only after every step above succeeds; an exception skips this line,
                    // so the next instance constructed retries the startup.
                    bStarting = false;
                }
            }
            catch (Exception e)
            {
                // Startup failures are logged and swallowed, so construction still completes.
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(_lock);
            }

            // A new instance always starts without a context, so its first InitContext call checks
            // its token.
            bContext = false;
        }

        /// <summary>
        /// Variant constructor with the same guarded startup, except that it creates no ARI
        /// registry and no socket client; the wsSocket argument is not read.
        /// </summary>
        public TWS_ToolkitWebApiController(bool wsSocket)
        {
            TWS_Logger.ClTrace.WriteLine("CToolkit()->TWS_ToolkitWebSvc()");

            bool lockTaken = System.Threading.Monitor.TryEnter(_lock, 1000);
            if (!lockTaken)
            {
                TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc()->TryEnter: {0}", lockTaken);
            }
            try
            {
                if (bStarting)
                {
                    TWS_Logger.ClTrace.WriteLine("CToolkit()-> CFactory.Init()");
                    CFactory.Init();

                    if (instance == null) instance = this;


                    TWS_Logger.ClTrace.WriteLine("CToolkit()->RemotingConfiguration.Configure()");
                    string configFile = AppDomain.CurrentDomain.BaseDirectory + "/TWS_ToolkitRemoteCl_Remote.Config";
                    if (configFile != "")
                        System.Runtime.Remoting.RemotingConfiguration.Configure(configFile, false);

                    m_Security = "Device";

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CCSTAMonitors()");
                    if (cstaMonitors == null) cstaMonitors = new CCSTAMonitors();

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CVTIXMLMonitors()");
                    if (vtiMonitors == null) vtiMonitors = new CVTIXMLMonitors();

                    #region SIP
                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CVTIXMLMonitors()");
                    if (sipMonitors == null) sipMonitors = new CSIPMonitors();
                    #endregion

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CASTMonitors()");
                    if (astMonitors == null) astMonitors = new CASTMonitors();

                    appOmkGuid = CTwsApplicationsGuids.OMK;
                    appCallGuid = CTwsApplicationsGuids.CAL;

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CGenericEventProvider()");
                    m_genericEventProvider = new CGenericEventProvider(EToken.WBS_TOKEN, null, null, false, false);

                    TWS_Logger.ClTrace.WriteLine("CToolkit()->new CGenericEventProvider()");
                    string processName = Process.GetCurrentProcess().ProcessName;

                    bStarting = false;
                }
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
            }
            finally
            {
                if (lockTaken) System.Threading.Monitor.Exit(_lock);
            }

            bContext = false;
        }

        #endregion

        #region Heartbeat

        /// <summary>
        /// Builds a sample CGenericConnection with one conference speaker set through setSpeaker
        /// and returns it; no monitor or PBX is involved, and any exception gives null.
        /// </summary>
        public CGenericConnection TWS_GetCGenericConnectionTest()
        {
            try
            {
                CGenericConnection conn = new CGenericConnection();
                CGenericUser spkeaker = new CGenericUser();

                spkeaker.Company = "Telvirex";
                spkeaker.m_publicUserNumber = "aaaaaaaaaaaaaaaaaaaa";

                CGenericUser moi = (CGenericUser)conn.setSpeaker(0, "00000000", EConnectionDirection.CREATE_CONFERENCE, "300000");
                moi.Company = "Telvirex";

                return conn;
            }
            catch (Exception ex)
            {
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", ex);
                return null;
            }
        }
        #endregion

        #region Common
        /// <summary>
        /// Called when the channel has faulted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProxyServiceFactory_Faulted(object sender, EventArgs e)
        {
            ((ICommunicationObject)sender).Abort();
            // Aborts the faulted channel first. If the sender is a monitor registry, a new VTI
            // channel is created from factvti and this handler is attached to its Faulted event
            // again.
            if (sender is IGenericMonitors)
            {
                vtiMonitors = factvti.CreateChannel();

                ((ICommunicationObject)vtiMonitors).Faulted += (new EventHandler(ProxyServiceFactory_Faulted));
            }
        }

        /// <summary>
        /// Returns false only in one case. The token's user must have "0000" as first device, and
        /// none of the same-domain contacts owning the device may be authorised for client
        /// applications (isOpenMakeCall is passed through). Admin tokens, other users and devices
        /// with no matching contact return true; an exception returns false.
        /// </summary>
        private bool InitAuthorizedDeviceContext(string tokenGuid, string device, bool isOpenMakeCall = false)
        {
            bool valid = true;

            try
            {
                // Admin tokens skip this check entirely and stay valid.
                if (!m_useTokenAdmin)
                {
                    CContact contact = CContext.Controllers.Tokens.GetUserByToken(tokenGuid);
                    if (contact != null &&
                        contact.Devices != null && contact.Devices.Count > 0 &&
                        contact.Devices[0].Number == "0000")
                    {
                        CContact[] users = CContext.Controllers.Contacts.GetByPhoneNumber(device, contact.DomainGuid);
                        if (users != null && users.Length > 0)
                        {
                            // Stops at the first authorised contact. Otherwise the last contact's
                            // answer stands: with contacts A (not authorised) then B (authorised)
                            // the result is true, and with A alone it is false.
                            foreach (CContact user in users)
                            {
                                valid = CContext.Controllers.Authorizations.IsUserAuthorizedToClientApplications(user.Guid, isOpenMakeCall);
                                if (valid) break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TWS_Logger.ClTrace.WriteLine("CToolkit()->InitAuthorizedDeviceContext()->Exception: {0}", ex.Message);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Init the context with informations about user, device, ...
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="withMonitor"></param>
        /// <returns></returns>
        private CResult InitContext(string tokenGuid, bool withMonitor, bool allSoftphoneCallAndAnswerFromCaller = false)
        {
            CResult res = new CResult();
            // Early return once a context exists; the returned CResult is a new default object,
            // and the token is not checked again.
            if (bContext) return res;

            try
            {
                // Clears the user and admin state before the check, so a failed check does not
                // leave values from an earlier context.
                m_user = null;
                m_useTokenAdmin = false;
                m_tokenAdmin = null;

                CResult<CToken> result = CContext.Controllers.Tokens.CheckToken(tokenGuid);
                if (result.Ok)
                {
                    // CheckToken's InfoMessage tells the two token kinds apart; a valid token with
                    // any other InfoMessage sets neither a user nor an admin.
                    if (result.InfoMessage == "token_user")
                    {
                        m_user = CContext.Controllers.Tokens.GetUserByToken(tokenGuid);
                        // A user without devices cannot act on a device, so the result carries
                        // WS_RESOLVE_USER instead.
                        if (m_user != null &&
                            m_user.Devices != null && m_user.Devices.Count > 0)
                        {
                            // Only the first device is used; every default-device field below
                            // comes from Devices[0].
                            m_userDefaultDevice = m_user.Devices[0].Number;
                            m_userDefaultProtocole = m_user.Devices[0].Protocole;
                            m_userDefaultMediaProtocole = m_user.Devices[0].MediaProtocole;
                            m_userDefaultPBXLinkGuid = m_user.Devices[0].PbxLinkGuid;
                            // The RTP port is fixed at 8500 for every token user rather than read
                            // from the device.
                            m_userDefaultRTPPort = 8500;
                            m_userDefaultRTPIp = m_user.Devices[0].Ip;
                            m_UserName = m_user.UserInfos.Username;
                            m_currentProfile = CContext.Controllers.User.GetActiveProfile(m_user.Guid);

                            // With no active profile, m_activeNumber keeps its earlier value; a
                            // fresh instance starts with null.
                            if (m_currentProfile != null)
                                m_activeNumber = m_currentProfile.OutNumber;

                            if (withMonitor)
                            {
                                // The flag lets the SIP path start a softphone monitor even when
                                // the server monitors the device; answer and consultation actions
                                // pass true.
                                getMyGenericMonitor(allSoftphoneCallAndAnswerFromCaller);
                            }
                        }
                        else
                        {
                            // The error message is set on the same result object that is returned
                            // below.
                            result.ErrorMessage = CError.WS_RESOLVE_USER.ToString();
                        }
                    }
                    else if (result.InfoMessage == "token_admin")
                    {
                        // An admin token has no m_user. Callers rebuild the device context from
                        // m_tokenAdmin.DomainGuid through InitDeviceContext.
                        m_useTokenAdmin = true;
                        m_tokenAdmin = result.Result;
                    }
                }
                else
                {
                    TWS_Logger.CLogger.Warn("token error : {0}", result.ErrorMessage);
                }
                // The CheckToken result, with its Ok state and any error message added above,
                // becomes the return value.
                res = result;
            }
            catch (Exception e)
            {
                // On an exception the return value stays the fresh CResult created at the start.
                TWS_Logger.CLogger.Error(e);
            }

            // The context counts as built even after a failed check or an exception, so later
            // InitContext calls on this instance return at once without checking.
            bContext = true;
            return res;
        }

        /// <summary>
        /// Used on the MAGIC_TOKEN path. It loads the contact by guid, copies its first device's
        /// protocol fields and picks m_objMon. Unlike InitContext it sets neither bContext,
        /// m_UserName nor the RTP fields. Exceptions, such as a contact with no devices, are logged
        /// and leave the fields as they were.
        /// </summary>
        private void InitContextByUserGuid(string userGuid)
        {
            try
            {
                // Queries the database directly by guid; zero matches give null, and that null
                // takes the domain branch below.
                m_user = CContext.Database.Queryable<CContact>().Where(obj => obj.Guid == userGuid).FirstOrDefault();
                if (m_user != null)
                {
                    m_userDefaultDevice = m_user.Devices[0].Number;
                    m_userDefaultProtocole = m_user.Devices[0].Protocole;
                    m_userDefaultMediaProtocole = m_user.Devices[0].MediaProtocole;
                    m_userDefaultPBXLinkGuid = m_user.Devices[0].PbxLinkGuid;
                    // Runs after the protocol fields are set, because getMyGenericMonitor switches
                    // on m_userDefaultProtocole.
                    getMyGenericMonitor();
                }
                else
                {
                    // A guid that matches no contact is kept as a domain guid, so NormalizeNumber
                    // can still use that domain's dialing plan.
                    m_domainGuid = userGuid;
                }
            }
            catch (Exception ex)
            {
                TWS_Logger.ClTrace.WriteLine("CToolkit()->InitContextByUserGuid()->Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Looks up the device in the current user's domain with the given guid type and, only
        /// while m_objMon is still null, picks the monitor for that device's protocol. Callers null
        /// m_objMon first to force a switch. Results: no user gives WS_NOT_MY_DEVICE, an unknown
        /// device gives WS_RESOLVE_USER, and an exception while picking gives WS_NO_MONITOR.
        /// </summary>
        private CResult InitDeviceContext(string deviceNumber, EGuidType deviceType)
        {
            CResult res = new CResult();
            if (m_user != null)
            {
                CDevice device = CContext.Controllers.Admin.GetDeviceByNumber(deviceNumber, m_user.DomainGuid, deviceType);
                if (device != null)
                {
                    // An existing monitor is kept, so without clearing m_objMon first this
                    // overload only validates the device.
                    if (m_objMon == null)
                    {
                        try
                        {
                            switch (device.Protocole)
                            {
                                case EProtocol.CSTA_PROTOCOL:
                                    m_objMon = cstaMonitors.getControl(m_user.DomainGuid);
                                    break;
                                case EProtocol.VTI_PROTOCOL:
                                    m_objMon = vtiMonitors.getControl(m_user.DomainGuid);
                                    break;
                                case EProtocol.SIP_PROTOCOL:
                                    m_objMon = vtiMonitors.getControl(m_user.DomainGuid);
                                    break;
                                case EProtocol.ATCP3_PROTOCOL:
                                    m_objMon = atpc3Monitors.getControl(m_user.DomainGuid);
                                    break;
                                case EProtocol.ARI_PROTOCOL:
                                    m_objMon = astAriMonitors.getControl(m_user.DomainGuid);
                                    break;
                                default:
                                    m_objMon = null;
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            res.ErrorMessage = CError.WS_NO_MONITOR.ToString();
                            TWS_Logger.ClTrace.WriteLine("CToolkit()->InitDeviceContext()->Exception: {0}", ex.Message);
                        }
                    }
                }
                else
                {
                    res.ErrorMessage = CError.WS_RESOLVE_USER.ToString();
                }
            }
            else
            {
                res.ErrorMessage = CError.WS_NOT_MY_DEVICE.ToString();
            }

            return res;
        }

        /// <summary>
        /// Binds to a device inside an explicit domain, found as a OneNumber entry. It copies the
        /// device's protocol fields, adopts userFound or the first contact with that number as
        /// m_user, and always replaces m_objMon according to the protocol. SIP goes through
        /// getSIPTLKMonitor. It sets bContext even when the device is unknown.
        /// </summary>
        private CResult InitDeviceContext(string domainGuid, string deviceNumber, bool allSoftphoneCallAndAnswerFromCaller = false, CContact userFound = null)
        {
            CResult res = new CResult();

            CDevice device = CContext.Controllers.Admin.GetDeviceByNumber(deviceNumber, domainGuid, EGuidType.OneNumber);
            if (device != null)
            {
                m_userDefaultProtocole = device.Protocole;
                m_userDefaultMediaProtocole = device.MediaProtocole;
                m_userDefaultPBXLinkGuid = device.PbxLinkGuid;

                // Without a supplied contact, the first contact in the domain whose phone number
                // matches is taken as the device's user.
                if (userFound == null)
                {
                    CContact[] users = CContext.Controllers.Contacts.GetByPhoneNumber(deviceNumber, domainGuid);
                    if (users != null && users.Length > 0)
                        userFound = users[0];
                }

                // m_user is replaced only when a contact was found; otherwise the current user, or
                // null for an admin token, stays.
                if (userFound != null)
                    m_user = userFound;

                if (m_user != null)
                {
                    // The passed number becomes the default device only when a user is known, so
                    // an admin with no matching contact keeps its previous default device.
                    m_userDefaultDevice = deviceNumber;
                    m_UserName = m_user.UserInfos.Username;

                    m_currentProfile = CContext.Controllers.User.GetActiveProfile(m_user.Guid);
                    if (m_currentProfile != null)
                        m_activeNumber = m_currentProfile.OutNumber;
                }

                try
                {
                    switch (m_userDefaultProtocole)
                    {
                        case EProtocol.CSTA_PROTOCOL:
                            m_objMon = cstaMonitors.getControl(domainGuid);
                            break;
                        case EProtocol.VTI_PROTOCOL:
                            m_objMon = vtiMonitors.getControl(domainGuid);
                            break;
                        case EProtocol.ATCP3_PROTOCOL:
                            m_objMon = atpc3Monitors.getControl(domainGuid);
                            break;
                        case EProtocol.SIP_PROTOCOL:
                            // With no user, empty strings go in for user guid and name; the guid
                            // then cannot equal m_user's, so getSIPTLKMonitor takes the PBX
                            // branch.
                            m_objMon = getSIPTLKMonitor(domainGuid, (m_user == null ? "" : m_user.Guid), (m_user == null ? "" : m_UserName), device.Guid, deviceNumber, allSoftphoneCallAndAnswerFromCaller);
                            break;
                        default:
                            m_objMon = null;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    res.ErrorMessage = CError.WS_NO_MONITOR.ToString();
                    TWS_Logger.ClTrace.WriteLine("CToolkit()->InitDeviceContext()->Exception: {0}", ex.Message);
                }
            }
            else
            {
                res.ErrorMessage = CError.WS_RESOLVE_USER.ToString();
            }
            // Marks the context built, so a later InitContext on this instance does not overwrite
            // the device binding.
            bContext = true;
            return res;
        }

        /// <summary>
        /// Reads the caller's remote address from the OWIN request context, so the controller must
        /// be hosted on OWIN for this to work.
        /// </summary>
        private string GetClientIpAddress()
        {
            return Request.GetOwinContext().Request.RemoteIpAddress;
        }

        /// <summary>
        /// True only when the user's active profile exists and its OutSet is exactly "Softphone".
        /// </summary>
        private bool isSoftphoneProfile(string userGuid)
        {
            bool isSoftphone = false;

            CProfile profile = CContext.Controllers.User.GetActiveProfile(userGuid);
            if (profile != null && !string.IsNullOrEmpty(profile.OutSet) && profile.OutSet == "Softphone") isSoftphone = true;

            return isSoftphone;
        }

        /// <summary>
        /// Chooses between the domain's SIP softphone monitor and a PBX monitor. The softphone is
        /// used only for m_user itself, with a SIP configuration on its first device, a
        /// non-OneNumber device or Softphone profile, a device not monitored by the server (unless
        /// forced), and a SIP presence neither offline nor EVENTSVCUPDATE. Otherwise the domain's
        /// PBX links decide: any ATCP3 link wins, then any VTI link, else CSTA.
        /// </summary>
        private IGenericMonitor getSIPTLKMonitor(string domainGuid, string userGuid, string username, string deviceGuid, string deviceNumber, bool allSoftphoneCallAndAnswerFromCaller = false)
        {
            IGenericMonitor monitor = null;
            CSipTLKMonitor monitortlk = null;
            try
            {
                bool startSoftphoneMonitor = false;

                // All these checks read only Devices[0]; the userGuid must equal m_user.Guid, so
                // the method never starts a softphone monitor for another user.
                if (m_user != null && m_user.Devices[0] != null && m_user.Guid == userGuid && m_user.Devices[0].SipConfiguration != null)
                {
                    if (!m_user.Devices[0].IsOneNumber || isSoftphoneProfile(userGuid))
                    {
                        if (!m_user.Devices[0].SipConfiguration.IsMonitoredByServer || allSoftphoneCallAndAnswerFromCaller)
                        {
                            CResult<CPresenceInfo[]> resultPresence = CContext.Controllers.Contacts.GetContactActualPresence(userGuid);
                            if (resultPresence != null && resultPresence.Ok && resultPresence.Result != null && resultPresence.Result.Length > 0)
                            {
                                CPresenceInfo pres = resultPresence.Result.FirstOrDefault(p => p.Type == EPresenceType.SIP);
                                if (pres != null)
                                {
                                    // Compares the busy status with the Offline enum name and the
                                    // status with the EVENTSVCUPDATE marker; both must differ for
                                    // the softphone to count as reachable.
                                    if (pres.StatusBusy != ETWSState.Offline.ToString() && pres.Status != "EVENTSVCUPDATE")
                                    {
                                        startSoftphoneMonitor = true;
                                    }
                                }
                            }
                        }
                    }
                }


                if (startSoftphoneMonitor)
                {
                    // The first softphone request for a domain creates the SIP monitor,
                    // initialises it with the shared event provider and the domain row, and
                    // registers it; an unknown domain leaves monitor null.
                    if (!sipMonitors.ContainsKey(domainGuid))
                    {
                        CDomain d = CContext.Database.Queryable<CDomain>().FirstOrDefault(obj => obj.Guid == domainGuid);
                        
                        if (d != null)
                        {
                            monitortlk = new CSipTLKMonitor();

                            monitortlk.Init(m_genericEventProvider, d);

                            sipMonitors.Add(domainGuid, monitortlk);
                            monitor = monitortlk;
                        }
                    }
                    else
                    {
                        // The registry entry is cast to CSipTLKMonitor, so anything else
                        // registered under the SIP registry for this domain would throw here and
                        // be logged.
                        monitor = monitortlk = (CSipTLKMonitor)sipMonitors.getControl(domainGuid);
                    }
                    // The device is started on the SIP monitor on every call, whether the monitor
                    // was just created or already registered.
                    if (monitortlk != null)
                        monitortlk.StartSIPMonitor(deviceNumber, "1", username, String.Empty, String.Empty, userGuid, deviceGuid);
                }
                else
                {
                    // PBX fallback: with one or more links the protocol preference is ATCP3, then
                    // VTI, then CSTA. An empty link list gives the VTI monitor, and a null list
                    // leaves null.
                    CPbxLink[] pbxies = CContext.Controllers.Admin.GetPbxLinksByDomain(domainGuid);
                    if (pbxies != null && pbxies.Length >= 1)
                    {
                        if (pbxies.Any(p => p.Protocol == EProtocol.ATCP3_PROTOCOL))
                        {
                            monitor = atpc3Monitors.getControl(domainGuid);
                        }
                        else if (pbxies.Any(p => p.Protocol == EProtocol.VTI_PROTOCOL))
                        {
                            monitor = vtiMonitors.getControl(domainGuid);
                        }
                        else
                        {
                            monitor = cstaMonitors.getControl(domainGuid);
                        }
                    }
                    else if (pbxies != null)
                    {
                        monitor = vtiMonitors.getControl(domainGuid);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged, and the method returns whatever monitor was chosen before
                // the exception, possibly null.
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
            }

            return monitor;
        }

        /// <summary>
        /// Sets m_objMon from m_userDefaultProtocole and the user's domain. It requires m_user,
        /// since every branch dereferences it. Protocols outside the four cases give null, and an
        /// exception is logged and leaves m_objMon unchanged.
        /// </summary>
        private void getMyGenericMonitor(bool allSoftphoneCallAndAnswerFromCaller = false)
        {
            try
            {
                switch (m_userDefaultProtocole)
                {
                    case EProtocol.CSTA_PROTOCOL:
                        m_objMon = cstaMonitors.getControl(m_user.DomainGuid);
                        break;
                    case EProtocol.VTI_PROTOCOL:
                        m_objMon = vtiMonitors.getControl(m_user.DomainGuid);
                        break;
                    case EProtocol.ATCP3_PROTOCOL:
                        m_objMon = atpc3Monitors.getControl(m_user.DomainGuid);
                        break;
                    case EProtocol.SIP_PROTOCOL:
                        m_objMon = getSIPTLKMonitor(m_user.DomainGuid, m_user.Guid, m_user.UserInfos.Username, m_user.Devices[0].Guid, m_user.Devices[0].Number, allSoftphoneCallAndAnswerFromCaller);
                        break;
                    default:
                        m_objMon = null;
                        break;
                }
            }
            catch (Exception e)
            {
                TWS_Logger.ClTrace.WriteLine("CToolkit()->getMyGenericMonitor()->Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Sets m_objMonForForward for the admin token's domain when there is one, else the user's
        /// domain. CSTA devices whose PBX link is of Asterisk type use the AST registry; other
        /// CSTA, VTI and SIP devices use the CSTA registry, and ATCP3 uses its own. Exceptions are
        /// only traced, so the field may keep an earlier monitor or stay null.
        /// </summary>
        private void getMyGenericForwardMonitor()
        {
            try
            {
                string domainGuid = (m_tokenAdmin == null ? m_user.DomainGuid : m_tokenAdmin.DomainGuid);
                switch (m_userDefaultProtocole)
                {
                    case EProtocol.CSTA_PROTOCOL:
                        bool isAsterisk = false;
                        // The PBX link is looked up only when the device has a link guid; without
                        // one the device is treated as non-Asterisk.
                        if (!String.IsNullOrEmpty(m_userDefaultPBXLinkGuid))
                        {
                            CPbxLink pbxLink = CContext.Database.Queryable<CPbxLink>().FirstOrDefault(p => p.Guid == m_userDefaultPBXLinkGuid);
                            isAsterisk = (pbxLink != null && pbxLink.PbxType == EPbxType.ASTERISK);
                        }
                        if (isAsterisk)
                            m_objMonForForward = astMonitors.getControl(domainGuid);
                        else
                            m_objMonForForward = cstaMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.VTI_PROTOCOL:
                        m_objMonForForward = cstaMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.SIP_PROTOCOL:
                        m_objMonForForward = cstaMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.ATCP3_PROTOCOL:
                        m_objMonForForward = atpc3Monitors.getControl(domainGuid);
                        break;
                    default:
                        m_objMon = null;
                        break;
                }
            }
            catch (Exception e)
            {
                TWS_Logger.ClTrace.WriteLine("CToolkit()->getMyGenericForwardMonitor()->Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// Returns a monitor for an explicit protocol and domain without assigning m_objMon. The
        /// SIP branch still passes m_user's first device to getSIPTLKMonitor. Any exception is
        /// swallowed and gives null.
        /// </summary>
        private IGenericMonitor getGenericMonitor(EProtocol protocol, string domainGuid)
        {
            IGenericMonitor monitor = null;
            try
            {
                switch (protocol)
                {
                    case EProtocol.CSTA_PROTOCOL:
                        monitor = cstaMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.VTI_PROTOCOL:
                        monitor = vtiMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.ATCP3_PROTOCOL:
                        monitor = atpc3Monitors.getControl(domainGuid);
                        break;
                    case EProtocol.SIP_PROTOCOL:
                        monitor = getSIPTLKMonitor(domainGuid, m_user.Guid, m_user.UserInfos.Username, m_user.Devices[0].Guid, m_user.Devices[0].Number);
                        break;
                    default:
                        monitor = null;
                        break;
                }
            }
            catch { }
            return monitor;
        }

        /// <summary>
        /// Compares the protocol argument with enum member names, so callers must pass strings such
        /// as "CSTA_PROTOCOL". Only CSTA, VTI and ATCP3 names return a monitor; anything else
        /// returns null.
        /// </summary>
        private IGenericMonitor getGenericMonitorByString(string protocol, string domainGuid)
        {
            IGenericMonitor monitor = null;
            try
            {
                if (EProtocol.CSTA_PROTOCOL.ToString() == protocol)
                {
                    monitor = cstaMonitors.getControl(domainGuid);
                }
                else if (EProtocol.VTI_PROTOCOL.ToString() == protocol)
                {
                    monitor = vtiMonitors.getControl(domainGuid);
                }
                else if (EProtocol.ATCP3_PROTOCOL.ToString() == protocol)
                {
                    monitor = atpc3Monitors.getControl(domainGuid);
                }
                else
                {
                    m_objMon = null;
                }
            }
            catch { }
            return monitor;
        }

        public CGenericServerEvent ATest()
        {
            CGenericServerEvent obj = new CGenericServerEvent();
            return obj;
        }

        /// <summary>
        /// Test getrror message
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public string TWS_GetErrorMsg(int error)
        {
            return (String.Empty);
        }

        /// <summary>
        /// Accepts the device when security is "None", when it equals the default device, when the
        /// user's first device is "0000", or under an admin token. Otherwise it writes a
        /// FailureAudit trace event naming the user, their default device and the requested device,
        /// and returns false.
        /// </summary>
        private bool IsMyDevice(string Device)
        {
            if (m_Security == "None")
            {
                return (true);
            }
            // For a non-null user, Devices[0] is read, so a user with an empty device list throws
            // here rather than being refused.
            if (Device == m_userDefaultDevice || ((m_user != null && m_user.Devices[0].Number == "0000"))
                || m_useTokenAdmin)
            {
                return (true);
            }
            TWS_Logger.ClTraceEvt.WriteEvt("ToolkitRemoteWebSvc: Security violation: UserName: {0} - Device: {1} - Device wanted: {2}",
                                       EventLogEntryType.FailureAudit,
                                      m_UserName, m_userDefaultDevice, Device);
            return false;
        }

        /// <summary>
        /// Public form of the ownership check: it builds the context with a monitor and answers
        /// false for a failed token.
        /// </summary>
        public bool TWS_IsMyDevice(string tokenGuid, string Device)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return false;

            return IsMyDevice(Device);
        }

        #endregion

        #region Request
        /// <summary>
        /// Get the code to access the voice mail
        /// </summary>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        private string getMyvmCode(string userGuid)
        {
            string szResult = CContext.Controllers.Parameters.GetValue<string>("vmCode", "", userGuid, null);
            if (String.IsNullOrWhiteSpace(szResult))
            {
                return getMyvmNumber(userGuid);
            }
            return szResult;
        }

        /// <summary>
        /// Get the number to call messagerie
        /// </summary>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        public string getMyvmNumber(string userGuid)
        {
            string szResult = String.Empty;
            string szDeviceNum = String.Empty;
            string szUserNum = String.Empty;

            string appSoftPhoneGuid = CTwsApplicationsGuids.CAL;
            bool userMailAuthorized = CContext.Controllers.Authorizations.IsUserAuthorizedToApplication(CTwsApplicationsGuids.MAL, userGuid);

            // Picks a monitor on demand, so this method also works when InitContext ran without
            // one; this needs m_user.
            if (m_objMon == null) getMyGenericMonitor();
            if (m_objMon != null && m_objMon.MonitorType == EMonitorType.CTI && m_objMon != null)
            {
                szDeviceNum = m_objMon.GetDevicevmNumber(m_userDefaultDevice);
            }
            szUserNum = CContext.Controllers.Parameters.GetValue<string>("vmNumber", "", userGuid, CTwsApplicationsGuids.Parse(appSoftPhoneGuid));
            if (userMailAuthorized)
            {
                szResult = String.IsNullOrEmpty(szUserNum) ? szDeviceNum : szUserNum;
            }
            else
            {
                szResult = String.IsNullOrEmpty(szDeviceNum) ? szUserNum : szDeviceNum;
            }

            if (String.IsNullOrEmpty(szResult))
                szResult = "vmNumber";

            return szResult;
        }

        /// <summary>
        /// Fills a new contact by resolving the number in the token user's guid and domain scope; a
        /// failed token gives null.
        /// </summary>
        public CContact TWS_Resolve(string tokenGuid, string number)
        {
            CResult res = InitContext(tokenGuid, false);
            if (!res.Ok) return null;

            CContact result = new CContact();
            CContext.Controllers.Contacts.Resolve(ref result, number, m_user.Guid, m_user.DomainGuid);
            return result;
        }

        /// <summary>
        /// Passes a CGenericUser as the ref argument, so the resolved contact can be read back as a
        /// generic user. The public number is then converted from PBX to caller format with the
        /// domain dialing plan.
        /// </summary>
        public CGenericUser TWS_ResolveForCall(string tokenGuid, string number)
        {
            CGenericUser user = new CGenericUser();
            CResult res = InitContext(tokenGuid, false);
            if (!res.Ok) return null;

            CContact contactInfo = user;
            CContext.Controllers.Contacts.Resolve(ref contactInfo, number, m_user.Guid, m_user.DomainGuid);

            if (contactInfo != null)
            {
                // The as-cast gives null when the resolved object is not a CGenericUser, and the
                // next line would then throw.
                user = contactInfo as CGenericUser;
                user.m_publicUserNumber = CContext.Controllers.DialingPlan.NormalizeNumberFromPbxToCaller(m_user.DomainGuid, number);

            }

            return user;
        }

        /// <summary>
        /// Returns the searched contact only when the token user has an
        /// AuthorizeSupervisionInformation group name and the supervised contact belongs to a group
        /// with that name. The name match ignores case. All other paths return null. The whole
        /// lookup runs under a lock on this instance.
        /// </summary>
        public CContact TWS_ResolveForSupervistion(string tokenGuid, string supervisedNumber, string searchNumber)
        {
            lock (this)
            {
                if (!String.IsNullOrEmpty(supervisedNumber))
                {
                    CResult res = InitContext(tokenGuid, false);
                    if (!res.Ok) return null;

                    // The parameter holds a group name; an empty value means the user may not see
                    // supervision details.
                    string shareGroup = CContext.Controllers.Parameters.GetValue<string>("AuthorizeSupervisionInformation", "", m_user.Guid, "TWS-CAL");
                    if (!String.IsNullOrEmpty(shareGroup))
                    {
                        CContact contactSupervised = new CContact();
                        CContext.Controllers.Contacts.Resolve(ref contactSupervised, supervisedNumber, m_user.Guid, m_user.DomainGuid);

                        if (!String.IsNullOrEmpty(contactSupervised.Guid))
                        {
                            string[] groupGuids = CContext.Controllers.Admin.GetGroupsGuidsByUser(contactSupervised.Guid);

                            if (groupGuids != null && groupGuids.Length > 0)
                            {
                                // Group names are compared in upper case on both sides, so "Sales"
                                // and "SALES" match.
                                IEnumerable<CGroup> groups = CContext.Database.Queryable<CGroup>().Where(gd => gd.Name.ToUpper() == shareGroup.ToUpper());

                                if (groups != null &&
                                    groups.Count() > 0 &&
                                    groups.Count(u => groupGuids.Contains(u.Guid)) > 0)
                                {
                                    CContact contactSearched = new CContact();
                                    CContext.Controllers.Contacts.Resolve(ref contactSearched, searchNumber, m_user.Guid, m_user.DomainGuid);

                                    // A searched number with no person behind it still comes back,
                                    // with the raw number as Lastname, so clients can show
                                    // something.
                                    if (String.IsNullOrEmpty(contactSearched.PersonGuid))
                                    {
                                        contactSearched.Lastname = searchNumber;
                                    }

                                    return contactSearched;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Same lookup as TWS_Resolve; BeginResolve invokes it asynchronously through a delegate.
        /// </summary>
        public CContact Resolve(string tokenGuid, string number)
        {
            CResult res = InitContext(tokenGuid, false);
            if (!res.Ok) return null;

            CContact result = new CContact();
            CContext.Controllers.Contacts.Resolve(ref result, number, m_user.Guid, m_user.DomainGuid);
            return result;
        }

        /// <summary>
        /// Runs Resolve on the delegate's asynchronous invoke and wraps the caller's state in
        /// MyEventState, so EndResolve can find the same delegate. The IAsyncResult returned here
        /// must be passed to EndResolve.
        /// </summary>
        public IAsyncResult BeginResolve(string tokenGuid, string number, AsyncCallback callback, object asyncState)
        {
            ResolveProcedureAsyncStub resolveAsyncStub = new ResolveProcedureAsyncStub(this.Resolve);
            MyEventState myasyncstate = new MyEventState();
            myasyncstate.previousState = asyncState;
            myasyncstate.asyncResolveStub = resolveAsyncStub;
            return resolveAsyncStub.BeginInvoke(tokenGuid, number, callback, myasyncstate);
        }

        /// <summary>
        /// Recovers the delegate from the wrapped state and completes the call, returning Resolve's
        /// contact or rethrowing its exception.
        /// </summary>
        public CContact EndResolve(IAsyncResult  result)
        {
            MyEventState myasyncstate = (MyEventState)result.AsyncState;
            return myasyncstate.asyncResolveStub.EndInvoke(result);
        }

        /// <summary>
        /// Prepare number to request
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szTo"></param>
        /// <returns></returns>
        public string TWS_NormalizeNumber(string tokenGuid, string szTo)
        {
            InitContext(tokenGuid, false);
            return (NormalizeNumber(szTo));
        }
        /// <summary>
        /// Trims the input, then maps keywords to numbers and converts everything else from caller
        /// to PBX format with the domain dialing plan. "vmNumber" and "noFwdNbrSoClear" become the
        /// voicemail number, "vmCode" the voicemail code, and "outNumber" the user's current out
        /// number, normalised. Example: " vmCode " matches after trimming. The keyword cases need
        /// m_user.
        /// </summary>
        public string NormalizeNumber(string szTo)
        {
            string szResult = string.Empty;
            string domain = string.Empty;
            szTo = szTo.Trim();

            switch (szTo)
            {
                case "vmNumber":
                    szTo = getMyvmNumber(m_user.Guid);
                    break;
                case "vmCode":
                    szTo = getMyvmCode(m_user.Guid);
                    break;
                case "outNumber":
                    szTo = CContext.Controllers.User.GetActualOutNumber(m_user.Guid);
                    domain = (m_user == null ? m_domainGuid : m_user.DomainGuid);
                    szTo = CContext.Controllers.DialingPlan.NormalizeNumberFromCallerToPbx(domain, szTo);
                    break;
                case "noFwdNbrSoClear":
                    szTo = getMyvmNumber(m_user.Guid);
                    break;
                default:
                    {
                        // Without a user, the domain stored by InitContextByUserGuid supplies the
                        // dialing plan.
                        domain = (m_user == null ? m_domainGuid : m_user.DomainGuid);
                        szTo = CContext.Controllers.DialingPlan.NormalizeNumberFromCallerToPbx(domain, szTo);
                        break;
                    }
            }

            szResult = szTo;

            return (szResult);
        }

        /// <summary>
        /// Prepare sms number to request
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szTo"></param>
        /// <returns></returns>
        public string TWS_NormalizeSMSNumber(string tokenGuid, string szTo)
        {
            InitContext(tokenGuid, false);
            return (NormalizeSMSNumber(m_user.DomainGuid, szTo));
        }
        public string NormalizeSMSNumber(string guidDomain, string szTo)
        {
            return CContext.Controllers.DialingPlan.NormlizeNumberForSms(guidDomain, szTo);
        }

        /// <summary>
        /// Get number from contact directory
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szTo"></param>
        /// <returns></returns>
        public string TWS_ResolveNumber(string tokenGuid, string szTo)
        {
            InitContext(tokenGuid, false);
            return (TWS_ResolveNumber(szTo));
        }
        /// <summary>
        /// Rebuilds the context from a user guid before resolving; it replaces m_user and reselects
        /// m_objMon each time it is called.
        /// </summary>
        public string TWS_ResolveNumberByUserGuid(string tokenGuid, string userGuid, string szTo)
        {
            InitContextByUserGuid(userGuid);
            return (TWS_ResolveNumber(szTo));
        }

        /// <summary>
        /// Handles "vmNumber" directly and passes everything else to NormalizeNumber, which also
        /// maps vmCode, outNumber and noFwdNbrSoClear. The input is trimmed first.
        /// </summary>
        private string TWS_ResolveNumber(string szTo)
        {
            string szResult = String.Empty;

            szTo = szTo.Trim();
            if (szTo == "vmNumber")
            {
                szResult = getMyvmNumber(m_user.Guid);
            }
            else
            {
                szResult = NormalizeNumber(szTo);
            }

            return (szResult);
        }

        /// <summary>
        /// Start syslog for traces
        /// </summary>
        /// <param name="domainGuid"></param>
        /// <param name="protocol"></param>
        /// <param name="Ip"></param>
        public void TWS_StartSysLog(string domainGuid, string protocol, string Ip)
        {
            m_objMon = getGenericMonitorByString(protocol, domainGuid);
            m_objMon.StartSysLog(Ip);
        }

        /// <summary>
        /// Stop syslog
        /// </summary>
        /// <param name="domainGuid"></param>
        /// <param name="protocol"></param>
        public void TWS_StopSysLog(string domainGuid, string protocol)
        {
            m_objMon = getGenericMonitorByString(protocol, domainGuid);
            m_objMon.StopSysLog();
        }

        /// <summary>
        /// Starts PDU tracing for one device on the named protocol's monitor; an unrecognised
        /// protocol name does nothing.
        /// </summary>
        public void TWS_StartPduTrace(string domainGuid, string protocol, string device)
        {
            m_objMon = getGenericMonitorByString(protocol, domainGuid);
            if (m_objMon != null)
            {
                m_objMon.TWS_StartPduTrace(device);
            }
        }

        public void TWS_StopPduTrace(string domainGuid, string protocol)
        {
            m_objMon = getGenericMonitorByString(protocol, domainGuid);
            if (m_objMon != null)
            {
                m_objMon.TWS_StopPduTrace();
            }
        }

        /// <summary>
        /// Acts on whatever monitor m_objMon already holds; on an instance with no monitor selected
        /// yet it does nothing.
        /// </summary>
        public void TWS_StartRawPduTrace()
        {
            if (m_objMon != null)
            {
                m_objMon.TWS_StartRawPduTrace();
            }
        }

        public void TWS_StopRawPduTrace()
        {
            if (m_objMon != null)
            {
                m_objMon.TWS_StopRawPduTrace();
            }
        }

        /// <summary>
        /// Wait for any event for a specified token (use by Web Services)
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <returns></returns>
        public string TWS_WaitForGenericEvent(string tokenGuid)
        {
            return null;
        }

        /// <summary>
        /// Returns a fixed event whose server part carries the message "connected" and the reason
        /// "test".
        /// </summary>
        public CGenericEvent TWs_WaitForGenricEvent()
        {
            CGenericEvent evt = new CGenericEvent();
            CGenericServerEvent evt2 = new CGenericServerEvent();
            evt2.message = "connected";
            evt2.reason = "test";
            evt.genericServerEvent = evt2;
            return evt;
        }
        #endregion

        #region Query connnection GET (TWS-VCC, TWS-TLK)

        /// <summary>
        /// Request active connection on device
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public CGenericConnection TWS_QueryConnection(string tokenGuid, string szDevice, string szCall)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return null;

            IsMyDevice(szDevice);
            return (null);
        }

        /// <summary>
        /// Return connection active from all domain
        /// </summary>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public CGenericConnection TWS_QueryConnectionActiveFromAllDomain(string szDevice)
        {
            foreach (CContact owner in CContext.Database.Queryable<CContact>().Where(c => c.IsUser).ToList().Where(c => c.Devices != null && c.Devices.Any(d => d.Number == szDevice)))
            {
                // Cleared before each owner, so an owner whose device lookup fails leaves no
                // monitor from the previous owner for the next line.
                m_objMon = null;
                InitDeviceContext(owner.DomainGuid, szDevice);
                // The null-conditional call skips owners for whom no monitor could be chosen.
                CGenericConnection connection = this.m_objMon?.GetActiveConnection(szDevice);
                if (connection != null) return connection;
            }
            return null;
        }

        /// <summary>
        /// Request active connection on device
        /// </summary>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public CGenericConnection[] TWS_QueryConnectionsByDevice(string tokenGuid, string szDevice)
        {
            InitContext(tokenGuid, true);
            IsMyDevice(szDevice);
            return (null);
        }

        /// <summary>
        /// Return ccos on device
        /// </summary>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public CGenericCCo[] TWS_QueryCCosByDevice(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return null;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return null;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return null;
            if (!IsMyDevice(szDevice)) return null;

            return (this.m_objMon.QueryGenericCCosByDevice(szDevice));
        }

        /// <summary>
        /// Lists CCos on the user's own default device; admin tokens have no default device of
        /// their own and get null unless an earlier call set one.
        /// </summary>
        public CGenericCCo[] TWS_QueryCCosByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return null;
            if (String.IsNullOrEmpty(m_userDefaultDevice)) return null;
            return (this.m_objMon.QueryGenericCCosByDevice(m_userDefaultDevice));
        }

        /// <summary>
        /// Return active connection related to device
        /// </summary>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public CGenericConnection TWS_GetActiveConnection(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return null;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return null;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return null;
            if (!IsMyDevice(szDevice)) return null;

            return (this.m_objMon.GetActiveConnection(szDevice));
        }

        /// <summary>
        /// Return active ccofrom device
        /// </summary>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public CGenericCCo TWS_GetActiveCCo(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return null;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return null;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return null;
            if (!IsMyDevice(szDevice)) return null;

            return (this.m_objMon.GetActiveCCo(szDevice));
        }
        /// <summary>
        /// Retun the number to call the message box of this extension
        /// </summary>
        /// <param name="szDevice"></param>
        /// <returns></returns>
        public string TWS_GetDevicevmNumber(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return String.Empty;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return null;
            }

            if (!IsMyDevice(szDevice)) return String.Empty;
            return (this.m_objMon.GetDevicevmNumber(szDevice));
        }
        #endregion

        #region Action Connection (TWS-VCC, TWS-TLK)
        /// <summary>
        /// Reset next action for a connection requested by Device
        /// </summary>
        /// <param name="szCall"></param>
        /// <param name="szDevice"></param>
        /// <param name="szAction"></param>
        /// <returns></returns>
        public bool TWS_SetNextActionCall(string tokenGuid, string szCall, string szDevice, string szAction)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return false;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return false;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return false;
            if (!IsMyDevice(szDevice)) return false;

            try
            {
                this.m_objMon.SetNextActionCall(szCall, szDevice, szAction);
            }
            catch
            {
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Reset next action for a active connection requested by Device
        /// </summary>
        /// <param name="szDevice"></param>
        /// <param name="szAction"></param>
        /// <returns></returns>
        public bool TWS_SetNextActionCallActive(string tokenGuid, string szDevice, string szAction)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return false;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return false;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return false;
            if (!IsMyDevice(szDevice)) return false;

            try
            {
                this.m_objMon.SetNextActionCallActive(szDevice, szAction);
            }
            catch
            {
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Run next action for a connection requested by device
        /// </summary>
        /// <param name="szCall"></param>
        /// <param name="szDevice"></param>
        /// <param name="szTo"></param>
        /// <returns></returns>
        public bool TWS_ExecNextActionCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return false;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return false;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return false;
            if (!IsMyDevice(szDevice)) return false;

            try
            {
                string szAction;

                if ((szAction = this.m_objMon.GetNextActionCall(szCall, szDevice)) != null)
                {
                    switch (szAction)
                    {
                        case "DivertCall":
                            TWS_DivertCall(tokenGuid, szCall, szDevice, szTo);
                            break;
                        case "ConsultationCall":
                            TWS_ConsultationCall(tokenGuid, szCall, szDevice, szTo);
                            break;
                        case "SingleStepTransCall":
                            TWS_SingleStepTrans(tokenGuid, szCall, szDevice, szTo);
                            break;
                    }
                }
            }
            catch
            {
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Run set next action for a connection requested from device
        /// </summary>
        /// <param name="szDevice"></param>
        /// <param name="szTo"></param>
        /// <returns></returns>
        public bool TWS_ExecNextActionCallActive(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return false;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return false;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return false;
            if (!IsMyDevice(tokenGuid)) return false;

            try
            {
                string szAction;
                if ((szAction = this.m_objMon.GetNextActionCallActive(szDevice)) != null)
                {
                    switch (szAction)
                    {
                        case "DivertCall":
                            TWS_DivertCall(tokenGuid, this.m_objMon.GetActiveConnection(szDevice).m_connectionId, szDevice, szTo);
                            break;
                        case "ConsultationCall":
                            TWS_ConsultationCall(tokenGuid, this.m_objMon.GetActiveConnection(szDevice).m_connectionId, szDevice, szTo);
                            break;
                        case "SingleStepTransCall":
                            TWS_SingleStepTrans(tokenGuid, this.m_objMon.GetActiveConnection(szDevice).m_connectionId, szDevice, szTo);
                            break;
                    }
                }
            }
            catch
            {
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Sends a UDP message through the monitor after the token, admin and authorisation checks;
        /// there is no ownership check here, and monitor exceptions give false.
        /// </summary>
        public bool TWS_SendUdpMessage(string tokenGuid, string szDevice, string szSender, string szMessage, string szApp)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok) return false;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return false;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return false;

            try
            {
                this.m_objMon.WebClientSendUdpMessage(szDevice, szSender, szMessage, szApp);
            }
            catch
            {
                return false;
            }

            return (true);
        }

        /// <summary>
        /// Starts a VoIP media monitor or a CTI monitor and returns the EError as an int. VoIP is
        /// chosen for RTP_XLAW users, and for "TWS-aTLK" when the user is on "0000" or has an admin
        /// token. It always starts under "TWS-TLK" with the arguments G711Mu and 20, on the client
        /// address unless the device has its own RTP address.
        /// </summary>
        public int TWS_WebStartMonitor(string tokenGuid, string szApp, string szDevice)
        {
            EError m_res = 0;

            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            // A null device is replaced by the default device only after the authorisation check,
            // so that check sees null and treats it as any other number.
            if (szDevice == null)
                szDevice = m_userDefaultDevice;
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            try
            {
                if ((m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW ||
                    (szApp == "TWS-aTLK" && (m_userDefaultDevice == "0000" ||
                     m_useTokenAdmin))))
                {
                    string szLocalIp = GetClientIpAddress();

                    // The device's own RTP address, when present, overrides the caller's remote
                    // address.
                    if (m_userDefaultRTPIp != null && m_userDefaultRTPIp != string.Empty) szLocalIp = m_userDefaultRTPIp;

                    m_res = this.m_objMon.WebStartVoipMonitor("TWS-TLK", szDevice, szLocalIp, m_userDefaultRTPPort, "G711Mu", 20);
                    // The StartMedia message goes to the user's local voice manager only on the
                    // normal-user path, not for aTLK under "0000" or admin tokens. It carries the
                    // chosen address and port in an XML body, for example
                    // <LocalRTPPort>8500</LocalRTPPort>.
                    if (m_user != null && !(szApp == "TWS-aTLK" && (m_userDefaultDevice == "0000" || m_useTokenAdmin)))
                    {
                        this.m_objMon.SendMessageEvent(m_user.Guid, "LocalManager", "VoipManager",
                                                                "<root><ModuleEvent>VoipManagerEvent" +
                                                                "</ModuleEvent><Function>StartMedia</Function><localRTPIp>" +
                                                                szLocalIp + "</localRTPIp><LocalRTPPort>" + m_userDefaultRTPPort.ToString() +
                                                                "</LocalRTPPort></root>");
                    }
                }
                else
                {
                    // TLK sessions under "0000" or admin tokens start a monitor for the named
                    // device; everything else starts one bound to the token.
                    if (szApp == "TWS-TLK" && (m_userDefaultDevice == "0000" || m_useTokenAdmin))
                    {
                        m_res = this.m_objMon.WebStartCTIMonitor(szApp, szDevice);
                    }
                    else
                    {
                        m_res = this.m_objMon.WebStartCTIMonitorByToken(tokenGuid, szApp);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the monitor becomes WS_START_MONITOR_ERROR instead of
                // propagating to the client.
                m_res = CError.WS_START_MONITOR_ERROR;
            }
            return ((int)m_res);
        }

        /// <summary>
        /// Starts a token-bound CTI monitor on the user's monitor with no device, admin or
        /// authorisation checks; exceptions become WS_START_MONITOR_ERROR.
        /// </summary>
        public int WebStartCTIMonitorByToken(string tokenGuid, string szApp)
        {
            EError m_res = 0;

            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            try
            {
                m_res = this.m_objMon.WebStartCTIMonitorByToken(tokenGuid, szApp);
            }
            catch (Exception)
            {
                m_res = CError.WS_START_MONITOR_ERROR;
            }

            return ((int)m_res);

        }

        /// <summary>
        /// Mirrors TWS_WebStartMonitor's CTI branch: TLK under "0000" or admin stops the device's
        /// monitor, and everything else stops the token-bound one. Exceptions map to
        /// WS_START_MONITOR_ERROR.
        /// </summary>
        public int TWS_WebStopMonitor(string tokenGuid, string szApp, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            EError m_res = 0;
            try
            {
                if (szApp == "TWS-TLK" && (m_userDefaultDevice == "0000" || m_useTokenAdmin))
                {
                    m_res = this.m_objMon.WebStopCTIMonitor(szApp, szDevice);
                }
                else
                {
                    m_res = this.m_objMon.WebStopCTIMonitorByToken(tokenGuid, szApp);
                }
            }
            catch
            {
                m_res = CError.WS_START_MONITOR_ERROR;
            }
            return ((int)m_res);
        }

        /// <summary>
        /// Stops the device's monitor after the usual checks and reports true only when the monitor
        /// answers NO_ERROR.
        /// </summary>
        public bool TWS_StopMonitor(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            EError m_res = 0;

            if (!res.Ok) return false;

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok) return false;
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice)) return false;

            if (IsMyDevice(szDevice))
            {
                m_res = this.m_objMon.StopMonitor(szDevice);
            }
            else
            {
                return false;
            }

            if (m_res == EError.NO_ERROR)
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Resets the token-bound monitor, always for the "TWS-TLK" application; it does no admin
        /// rebinding, so admin tokens keep whatever monitor InitContext left.
        /// </summary>
        public int TWS_WebResetDeviceMonitor(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.WebResetCTIMonitorByToken(tokenGuid, "TWS-TLK"));
        }



        /// <summary>
        /// Registers a virtual SIP endpoint for the device, which defaults to the user's device
        /// when null. It checks token and ownership but not the "0000" authorisation, and
        /// exceptions become WS_START_MONITOR_ERROR.
        /// </summary>
        public int TWS_WebRegisterVirtualSip(string tokenGuid, string szApp, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            EError m_res = 0;

            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (szDevice == null)
                szDevice = m_userDefaultDevice;
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            try
            {
                m_res = this.m_objMon.WebRegisterVirtualSip(szApp, szDevice);
            }
            catch (Exception)
            {
                m_res = CError.WS_START_MONITOR_ERROR;
            }
            return ((int)m_res);
        }

        /// <summary>
        /// Unregisters the virtual SIP endpoint with the same defaults and checks as
        /// TWS_WebRegisterVirtualSip.
        /// </summary>
        public int TWS_WebUnRegisterVirtualSip(string tokenGuid, string szApp, string szDevice)
        {
            EError m_res = 0;
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (szDevice == null)
                szDevice = m_userDefaultDevice;
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            try
            {
                m_res = this.m_objMon.WebUnRegisterVirtualSip(szApp, szDevice);
            }
            catch (Exception)
            {
                m_res = CError.WS_START_MONITOR_ERROR;
            }
            return ((int)m_res);
        }

        /// <summary>
        /// Sends DTMF digits on the device's active call after the standard guard order.
        /// </summary>
        public int TWS_ActionSendDTMFActiveCall(string tokenGuid, string szDevice, string szDTMF)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ActionSendDTMFCallActive(szDevice, szDTMF));
        }

        /// <summary>
        /// Accepts an offering call. It passes true for allSoftphoneCallAndAnswerFromCaller to both
        /// context builders, so a SIP softphone monitor may be chosen even when the server monitors
        /// the device.
        /// </summary>
        public int TWS_AcceptOfferingCall(string tokenGuid, string szCall, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.AcceptOfferingCall(szCall, szDevice));
        }

        /// <summary>
        /// Toggles between an active and a held call. There is no admin rebinding, and a foreign
        /// active device returns -1 rather than AUTHORIZATION_ERROR.
        /// </summary>
        public int TWS_AlternateCall(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            CResult resContext = InitContext(tokenGuid, true);
            if (!resContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (!InitAuthorizedDeviceContext(tokenGuid, szActiveDev))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szActiveDev))
                return (-1);

            return ((int)this.m_objMon.AlternateCall(szActiveCall, szActiveDev, szHeldCall, szHeldDev));
        }

        /// <summary>
        /// Alternates the device's active call after the standard guard order.
        /// </summary>
        public int TWS_AlternateCallActive(string tokenGuid, string szDevice)
        {
            CResult resContext = InitContext(tokenGuid, true);
            if (!resContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                resContext = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!resContext.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(resContext.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.AlternateCallActive(szDevice));
        }

        /// <summary>
        /// Alternates on the user's default device; an empty default device, as with admin tokens,
        /// gives WS_RESOLVE_USER.
        /// </summary>
        public int TWS_AlternateCallActiveByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.AlternateCallActive(m_userDefaultDevice));
        }

        /// <summary>
        /// Finds the number to redial: the ToPhone of the first document returned for the FAVORITES
        /// action type, visible to the user through its own guid and its domain guid. Failed
        /// checks, no documents or any exception give an empty string.
        /// </summary>
        public string TWS_GetBisNumber(string tokenGuid, string szDevice)
        {
            string bisNumber = String.Empty;

            try
            {
                CResult resContext = InitContext(tokenGuid, false);
                if (!resContext.Ok)
                    return bisNumber;

                if (this.m_tokenAdmin != null)
                {
                    resContext = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                    if (!resContext.Ok)
                        return bisNumber;
                }

                if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                    return bisNumber;
                if (!IsMyDevice(szDevice))
                    return bisNumber;

                // First throws when no contact matches, and the catch below turns that into an
                // empty result.
                if (CContext.Database.Queryable<CContact>().First(u => u.Guid == m_user.Guid) != null)
                {
                    List<string> szGuids = new List<string>();
                    szGuids.Add(m_user.Guid);
                    szGuids.Add(m_user.DomainGuid);
                    List<CDocument> documentsListOfUser = CContext.Database.GetMyDocumentsByTypeWithAcls(m_user.Guid, m_user.PersonGuid, szGuids.ToArray(), 1, 1, EActionType.FAVORITES, false);
                    if(documentsListOfUser != null && documentsListOfUser.Count > 0 && documentsListOfUser[0] != null)
                        bisNumber = documentsListOfUser[0].ToPhone;

                    return bisNumber;
                }
            }
            catch (Exception ex)
            {
                TWS_Logger.ClTrace.WriteLine("CToolkit()->TWS_GetBisNumber()->Exception: {0}", ex.Message);
            }

            return bisNumber;
        }

        /// <summary>
        /// Redials from the device. If the active profile number differs from the default device,
        /// it places a two-leg transfer from that number to the monitor's own redial number for the
        /// device. Otherwise it calls the number from TWS_GetBisNumber, which reuses the context
        /// already built here.
        /// </summary>
        public int TWS_Bis(string tokenGuid, string szDevice)
        {
            string szTo = String.Empty;

            CResult resContext = InitContext(tokenGuid, true);
            if (!resContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                resContext = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!resContext.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(resContext.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return (int)CError.AUTHORIZATION_ERROR;

            szTo = TWS_GetBisNumber(tokenGuid, szDevice);

            if (!string.IsNullOrEmpty(m_activeNumber) && m_activeNumber != m_userDefaultDevice)
            {
                return EvriTiabackByDefaultDevice(tokenGuid, m_activeNumber, m_objMon.GetBisNumber(szDevice));
            }

            return ((int)this.m_objMon.MakeCall(szDevice, szTo));
        }

        /// <summary>
        /// Redials from the default device; unlike TWS_Bis the stored number is normalised to PBX
        /// format before MakeCall, and no active-profile transfer is tried.
        /// </summary>
        public int TWS_BisByDefaultDevice(string tokenGuid)
        {
            CResult resContext = InitContext(tokenGuid, true);
            if (!resContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            string szTo = TWS_GetBisNumber(tokenGuid, m_userDefaultDevice);

            szTo = NormalizeNumber(szTo);
            return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szTo));
        }

        /// <summary>
        /// Answers a call. When the current monitor is the SIP softphone monitor but the user's
        /// protocol monitor is a PBX one, the PBX call id is translated. The connection with that
        /// id is found among the device's CCos, and szCall is rewritten as "##" + first party
        /// number + "##" + start time in UTC ticks. Example: party 1234 gives "##1234##" followed
        /// by the ticks.
        /// </summary>
        public int TWS_AnswerCall(string tokenGuid, string szCall, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return (int)CError.AUTHORIZATION_ERROR;

            if (this.m_objMon.GetType() == typeof(CSipTLKMonitor))
            {
                // The monitor for the user's own protocol is fetched again; for SIP users this may
                // be a softphone monitor, and then no rewrite is done.
                IGenericMonitor monitor = getGenericMonitor(m_user.Devices[0].Protocole, m_user.DomainGuid);
                if (monitor.GetType() != typeof(CSipTLKMonitor))
                {
                    CGenericConnection conn = null;
                    CGenericCCo[] ccos = monitor.QueryGenericCCosByDevice(szDevice);
                    if (ccos != null && ccos.Length > 0)
                    {
                        foreach (CGenericCCo cco in ccos)
                        {
                            if (cco.m_Connections != null && cco.m_Connections.Length > 0)
                            {
                                // Searches each CCo in turn and stops at the first whose
                                // connections include the requested id.
                                conn = cco.m_Connections.Where(c => c.m_connectionId == szCall).FirstOrDefault();
                            }
                            if (conn != null) break;
                        }
                    }

                    if (conn != null && conn.m_Users != null && conn.m_Users.Length > 0 && conn.m_Users[0] != null)
                    {
                        szCall = "##" + conn.m_Users[0].m_publicUserNumber + "##" + conn.m_timeStart.ToUniversalTime().Ticks.ToString();
                    }
                }
            }

            return ((int)this.m_objMon.AnswerCall(szCall, szDevice));
        }

        /// <summary>
        /// Answers the device's queued call, using the same softphone-friendly context flags as
        /// TWS_AnswerCall.
        /// </summary>
        public int TWS_AnswerCallQueued(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.AnswerCallQueued(szDevice));
        }

        /// <summary>
        /// Answers the queued call on the default device; an empty default device gives
        /// WS_RESOLVE_USER.
        /// </summary>
        public int TWS_AnswerCallQueuedByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.AnswerCallQueued(m_userDefaultDevice));
        }

        /// <summary>
        /// Arms the device to answer automatically calls coming from szFrom; the admin branch
        /// passes true so a softphone monitor may be chosen.
        /// </summary>
        public int TWS_AutoAnswerCallFrom(string tokenGuid, string szDevice, string szFrom)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.AutoAnswerCallFrom(szDevice, szFrom));
        }

        /// <summary>
        /// Same as TWS_AutoAnswerCallFrom on the default device, without the authorisation and
        /// ownership checks.
        /// </summary>
        public int TWS_AutoAnswerCallFromByDefaultDevice(string tokenGuid, string szFrom)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.AutoAnswerCallFrom(m_userDefaultDevice, szFrom));
        }

        /// <summary>
        /// Requests a callback on the given connection after the standard guard order.
        /// </summary>
        public int TWS_CallbackConnection(string tokenGuid, string szCall, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }
 
            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.CallbackConnection(szCall, szDevice));
        }

        /// <summary>
        /// Requests a callback on the device's active connection after the standard guard order.
        /// </summary>
        public int TWS_CallbackConnectionActive(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.CallbackConnectionActive(szDevice));
        }

        /// <summary>
        /// Hangs up the given call on the device after the standard guard order.
        /// </summary>
        public int TWS_ClearConnection(string tokenGuid, string szCall, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ClearConnection(szCall, szDevice));
        }

        /// <summary>
        /// Removes another party from a conference call on the device after the standard guard
        /// order.
        /// </summary>
        public int TWS_ConferenceClearConnection(string tokenGuid, string szCall, string szDevice, string szOtherDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ConferenceClearConnection(szCall, szDevice, szOtherDevice));
        }

        /// <summary>
        /// Hangs up the device's active call after the standard guard order.
        /// </summary>
        public int TWS_ClearConnectionActive(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ClearConnectionActive(szDevice));
        }

        /// <summary>
        /// Hangs up the active call on the default device; it behaves the same as
        /// TWS_ClearConnectionActiveByDefaultDevice below.
        /// </summary>
        public int TWS_ClearActiveCallByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.ClearConnectionActive(m_userDefaultDevice));
        }

        public int TWS_ClearConnectionActiveByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.ClearConnectionActive(m_userDefaultDevice));
        }

        /// <summary>
        /// Joins the active and held calls into a conference. Checks apply to the active device
        /// only, and a foreign active device returns -1.
        /// </summary>
        public int TWS_ConferenceCall(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            CResult resContext = InitContext(tokenGuid, true);
            if (!resContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                resContext = InitDeviceContext(m_tokenAdmin.DomainGuid, szActiveDev);
                if (!resContext.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(resContext.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szActiveDev))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szActiveDev))
                return (-1);

            return ((int)this.m_objMon.ConferenceCall(szActiveCall, szActiveDev, szHeldCall, szHeldDev));
        }

        /// <summary>
        /// Creates a conference from the device's current calls after the standard guard order.
        /// </summary>
        public int TWS_ConferenceCallActive(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ConferenceCallActive(szDevice));
        }

        public int TWS_ConferenceCallActiveByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.ConferenceCallActive(m_userDefaultDevice));
        }

        /// <summary>
        /// Starts a consultation call from the given call, using the softphone-friendly context
        /// flags, then resolves the target before dialling.
        /// </summary>
        public int TWS_ConsultationCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            // bContext is already set at this point, so the InitContext inside this overload
            // returns at once, and only szTo is normalised against the current context.
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.ConsultationCall(szCall, szDevice, szTo));
        }

        /// <summary>
        /// Consultation from the device's active call, with the same checks and target resolution
        /// as TWS_ConsultationCall.
        /// </summary>
        public int TWS_ConsultationCallActive(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.ConsultationCallActive(szDevice, szTo));
        }

        /// <summary>
        /// Consultation from the active call on the default device; an empty default device gives
        /// WS_RESOLVE_USER.
        /// </summary>
        public int TWS_ConsultationCallActiveByDefaultDevice(string tokenGuid, string szTo)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            szTo = TWS_ResolveNumber(m_userDefaultDevice, szTo);

            return ((int)this.m_objMon.ConsultationCallActive(m_userDefaultDevice, szTo));
        }

        /// <summary>
        /// Diverts a call. For a normal user acting on a device other than their default, m_objMon
        /// is switched to the monitor for that device, looked up as a SIP user. If that lookup
        /// fails or yields no monitor, the original monitor is restored. The device is then
        /// normalised to PBX format and the target resolved before the divert.
        /// </summary>
        public int TWS_DivertCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            IGenericMonitor monitorTemp;

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return (int)CError.AUTHORIZATION_ERROR;
            if (!IsMyDevice(szDevice))
                return (int)CError.AUTHORIZATION_ERROR;

            monitorTemp = this.m_objMon;
            if ((szDevice != m_userDefaultDevice) && !m_useTokenAdmin
                && m_user != null && m_user.Devices[0].Number != "0000")
            {
                // Nulling the monitor first forces the deviceType overload of InitDeviceContext to
                // choose a new one.
                this.m_objMon = null;
                if (!InitDeviceContext(szDevice, EGuidType.SIPUser).Ok || this.m_objMon == null)
                    this.m_objMon = monitorTemp;
            }

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.DivertCall(szCall, szDevice, szTo));
        }

        /// <summary>
        /// Diverts a queued call. It binds to the device as a SIP user and resolves the target; the
        /// active profile number replaces the target when it differs from the default device. It
        /// then rebinds to the target's monitor to arm auto-answer there for calls from the device.
        /// Finally it restores the device monitor and performs the divert.
        /// </summary>
        public int TWS_DivertCallFromQueue(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult resTokenContext = InitContext(tokenGuid, false);
            if (!resTokenContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            CResult resDeviceContext = InitDeviceContext(szDevice, EGuidType.SIPUser);
            if (!resDeviceContext.Ok)
                return ((int)TWS_Constants.EErrorParser.Parse(resDeviceContext.ErrorMessage));

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            // InitDeviceContext can succeed without choosing a monitor, such as for an unsupported
            // protocol; that case returns -1.
            if (m_objMon == null)
                return (-1);

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            if (!string.IsNullOrEmpty(m_activeNumber) && m_activeNumber != m_userDefaultDevice)
            {
                szTo = m_activeNumber;
            }

            IGenericMonitor monitorTemp = m_objMon;

            m_objMon = null;
            bContext = false;
            // Rebinding goes through the domain overload, which may also replace m_user with the
            // target's contact; when the target is not a known device, auto-answer is skipped and
            // the divert still goes ahead.
            if (InitDeviceContext((m_user != null ? m_user.DomainGuid : m_domainGuid), szTo).Ok)
            {
                m_objMon.AutoAnswerCallFrom(szTo, szDevice);
            }

            // The device's monitor is restored so that the divert itself is issued on the device's
            // own monitor, not the target's.
            m_objMon = monitorTemp;

            return ((int)this.m_objMon.DivertCallFromQueue(szCall, szDevice, szTo));
        }

        /// <summary>
        /// Diverts the device's active call, with the same monitor switch for non-default devices
        /// as TWS_DivertCall.
        /// </summary>
        public int TWS_DivertCallActive(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            IGenericMonitor monitorTemp;

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return (int)CError.AUTHORIZATION_ERROR;

            monitorTemp = this.m_objMon;
            if ((szDevice != m_userDefaultDevice) && !m_useTokenAdmin
                && m_user != null && m_user.Devices[0].Number != "0000")
            {
                this.m_objMon = null;
                if (!InitDeviceContext(szDevice, EGuidType.SIPUser).Ok || this.m_objMon == null)
                    this.m_objMon = monitorTemp;
            }

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.DivertCallActive(szDevice, szTo));
        }

        /// <summary>
        /// Diverts the device's queued call, with the same monitor switch and number handling as
        /// TWS_DivertCall.
        /// </summary>
        public int TWS_DivertCallQueued(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            IGenericMonitor monitorTemp;

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return (int)CError.AUTHORIZATION_ERROR;

            monitorTemp = this.m_objMon;
            if ((szDevice != m_userDefaultDevice) && !m_useTokenAdmin
                && m_user != null && m_user.Devices[0].Number != "0000")
            {
                this.m_objMon = null;
                if (!InitDeviceContext(szDevice, EGuidType.SIPUser).Ok || this.m_objMon == null)
                    this.m_objMon = monitorTemp;
            }

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.DivertCallQueued(szDevice, szTo));
        }

        /// <summary>
        /// Diverts the queued call on the default device; there is no monitor switch, because the
        /// default device's monitor is already selected.
        /// </summary>
        public int TWS_DivertCallQueuedByDefaultDevice(string tokenGuid, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            szTo = TWS_ResolveNumber(m_userDefaultDevice, szTo);

            return ((int)this.m_objMon.DivertCallQueued(m_userDefaultDevice, szTo));
        }

        /// <summary>
        /// Same checks, monitor switch and number handling as TWS_DivertCall, and the monitor's
        /// plain DivertCall is issued for the given call id.
        /// </summary>
        public int TWS_DivertQueueCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            IGenericMonitor monitorTemp;

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return (int)CError.AUTHORIZATION_ERROR;

            monitorTemp = this.m_objMon;
            if ((szDevice != m_userDefaultDevice) && !m_useTokenAdmin
                && m_user != null && m_user.Devices[0].Number != "0000")
            {
                this.m_objMon = null;
                if (!InitDeviceContext(szDevice, EGuidType.SIPUser).Ok || this.m_objMon == null)
                    this.m_objMon = monitorTemp;
            }

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.DivertCall(szCall, szDevice, szTo));
        }

        /// <summary>
        /// Puts the given call on hold after the standard guard order.
        /// </summary>
        public int TWS_HoldCall(string tokenGuid, string szCall, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.HoldCall(szCall, szDevice));
        }

        /// <summary>
        /// Puts the device's active call on hold after the standard guard order.
        /// </summary>
        public int TWS_HoldCallActive(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.HoldCallActive(szDevice));
        }

        /// <summary>
        /// Holds the active call on the default device; an empty default device gives
        /// WS_RESOLVE_USER.
        /// </summary>
        public int TWS_HoldCallActiveByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.HoldCallActive(m_userDefaultDevice));
        }

        /// <summary>
        /// Picks up a call ringing at szTo. If szTo belongs to a contact on a different protocol or
        /// PBX link than the caller, the roles are swapped. The target's monitor becomes m_objMon,
        /// device and target are exchanged, and the target user's token is used for the checks.
        /// Instead of intercepting, the original monitor arms auto-answer and the target's active
        /// call is diverted to it.
        /// </summary>
        public int TWS_InterceptCall(string tokenGuid, string szDevice, string szTo)
        {
            int iRes;
            bool bTokenUserIsFromFixeDevice = false;
            CResult resContext = InitContext(tokenGuid, true);
            if (!resContext.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            IGenericMonitor monitorTemp = this.m_objMon;
            // The monitor and contacts are captured before any rebinding, so monitorTemp stays the
            // caller's own monitor for the auto-answer step.
            CContact[] usersFound = m_user == null ? null : CContext.Controllers.Contacts.GetByPhoneNumber(szTo, m_user.DomainGuid);

            if (this.m_tokenAdmin != null)
            {
                CResult res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }
            else
            {
                if (usersFound != null && usersFound.Length > 0 && usersFound[0] != null)
                {
                    if (!IsUserDevicesSameMonitor(usersFound[0], m_user))
                    {
                        bTokenUserIsFromFixeDevice = true;
                        CResult res = InitDeviceContext(usersFound[0].DomainGuid, szTo, false, usersFound[0]);
                        if (!res.Ok)
                            return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
                        string deviceTemp = szDevice;
                        szDevice = szTo;
                        szTo = deviceTemp;
                        // When the target user has a token, the authorisation check below runs
                        // with that token; otherwise the caller's token stays.
                        CToken otherToken = CContext.Controllers.Tokens.GetTokenByUser(usersFound[0].Guid);
                        if (otherToken != null)
                        {
                            tokenGuid = otherToken.Guid;
                        }
                    }
                }
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            // A user whose active profile number differs from the default device gets WS_EMP and
            // no pickup.
            if (!string.IsNullOrEmpty(m_activeNumber) && m_activeNumber != m_userDefaultDevice)
            {
                return (int)EError.WS_EMP;
            }

            string sznTo = string.Empty;
            sznTo = NormalizeNumber(szTo);

            if (!bTokenUserIsFromFixeDevice)
            {
                iRes = ((int)this.m_objMon.InterceptCall(szDevice, sznTo));
            }
            else
            {
                // Arms the caller's device on its own monitor to answer automatically the call
                // that is about to arrive, before the divert is issued.
                if (monitorTemp != null)
                {
                    monitorTemp.AutoAnswerCallFrom(sznTo, szDevice);
                }

                iRes = ((int)this.m_objMon.DivertCallActive(szDevice, sznTo));
            }

            return (iRes);
        }

        /// <summary>
        /// True when both contacts' first devices share protocol and PBX link guid; for example,
        /// two CSTA devices on the same link share a monitor, but CSTA and SIP never do.
        /// </summary>
        private bool IsUserDevicesSameMonitor(CContact userTo, CContact userA)
        {
            bool sameMonitor = false;
            if (userTo != null && userTo.Devices[0] != null
                && userA != null && userA.Devices[0] != null)
            {
                CDevice deviceTo = userTo.Devices[0];
                CDevice deviceA = userA.Devices[0];
                sameMonitor = (deviceTo.Protocole == deviceA.Protocole) &&
                              (deviceTo.PbxLinkGuid == deviceA.PbxLinkGuid);
            }
            return sameMonitor;
        }

        /// <summary>
        /// Default-device form of TWS_InterceptCall. A target on another monitor becomes the device
        /// whose active call is diverted to the user's default device, after auto-answer is armed
        /// on the user's own monitor. It applies no authorisation, ownership or active-profile
        /// checks.
        /// </summary>
        public int TWS_InterceptCallByDefaultDevice(string tokenGuid, string szTo)
        {
            bool bTokenUserIsFromFixeDevice = false;
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            IGenericMonitor monitorTemp = this.m_objMon;
            CContact[] usersFound = CContext.Controllers.Contacts.GetByPhoneNumber(szTo, m_user.DomainGuid);
            if (usersFound != null && usersFound.Length > 0 && usersFound[0] != null)
            {
                if (!IsUserDevicesSameMonitor(usersFound[0], m_user))
                {
                    bTokenUserIsFromFixeDevice = true;
                    string deviceTemp = m_userDefaultDevice;
                    res = InitDeviceContext(usersFound[0].DomainGuid, szTo, false, usersFound[0]);
                    if (!res.Ok)
                        return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
                    szTo = deviceTemp;
                }
            }

            string sznTo = string.Empty;
            sznTo = NormalizeNumber(szTo);
            if (!bTokenUserIsFromFixeDevice)
            {
                return ((int)this.m_objMon.InterceptCall(m_userDefaultDevice, sznTo));
            }
            else
            {
                if (monitorTemp != null)
                {
                    monitorTemp.AutoAnswerCallFrom(sznTo, m_userDefaultDevice);
                }

                return ((int)this.m_objMon.DivertCallActive(m_userDefaultDevice, sznTo));
            }
        }

        /// <summary>
        /// Places a call, choosing the action from the device's current CCo. No CCo gives MakeCall;
        /// a call or conference waiting for dial tone gives a consultation; anything else gives
        /// MakeCall. Normal users always dial from their default device, and an active profile
        /// number turns the call into a two-leg transfer. "0000" users and admin tokens dial from
        /// the given device.
        /// </summary>
        public int EvriTia(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice, true);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            if ((m_userDefaultDevice != "0000") && !m_useTokenAdmin)
            {
                if (!string.IsNullOrEmpty(m_activeNumber) && m_activeNumber != m_userDefaultDevice)
                {
                    return EvriTiabackByDefaultDevice(tokenGuid, m_activeNumber, szTo);
                }

                // Resolution reuses the context built above, so the token argument here changes
                // nothing in the result.
                string szToS = TWS_ResolveNumber(tokenGuid, szTo);

                CGenericCCo cco = this.m_objMon.GetActiveCCo(m_userDefaultDevice);
                if (cco == null)
                {
                    return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szToS));
                }
                if (cco.m_ccoType == ECCoType.GENERIC_TYPE_CALL || cco.m_ccoType == ECCoType.GENERIC_TYPE_CONFERENCE)
                {
                    if (cco.m_ccoState == ECCoState.GENERIC_STATE_WAIT_FOR_DIAL_TONE)
                    {
                        return ((int)this.m_objMon.ConsultationCallActive(m_userDefaultDevice, szToS));
                    }
                }
                return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szToS));
            }

            string sznTo = TWS_ResolveNumber(tokenGuid, szTo);

            CGenericCCo ccon = this.m_objMon.GetActiveCCo(szDevice);
            if (ccon == null)
            {
                return ((int)this.m_objMon.MakeCall(szDevice, sznTo));
            }
            if (ccon.m_ccoType == ECCoType.GENERIC_TYPE_CALL || ccon.m_ccoType == ECCoType.GENERIC_TYPE_CONFERENCE)
            {
                if (ccon.m_ccoState == ECCoState.GENERIC_STATE_WAIT_FOR_DIAL_TONE)
                {
                    // On the "0000" or admin path, a first connection that is outgoing and still
                    // in progress gets a fresh MakeCall rather than a consultation.
                    if (ccon.m_Connections[0].m_currentState == EConnectionState.PROGRESS &&
                        ccon.m_Connections[0].m_connectionDirection == EConnectionDirection.SENDER)
                    {
                        return ((int)this.m_objMon.MakeCall(szDevice, sznTo));
                    }
                    return ((int)this.m_objMon.ConsultationCallActive(szDevice, sznTo));
                }
            }
            return ((int)this.m_objMon.MakeCall(szDevice, sznTo));
        }

        /// <summary>
        /// Places a call from the default device. Numbers longer than the domain's internal length,
        /// 7 when the domain has no dialing plan, may go to the user's mobile instead. When
        /// MakeCallFromMobile is enabled and the mobile presence is CONNECTED, a MakeCall message
        /// event is sent to the mobile token and 20 is returned without any PBX action. Example:
        /// internal length 4 and a 10-digit number qualify.
        /// </summary>
        public int EvriTiaByDefaultDevice(string tokenGuid, string szTo)
        {
            CResult res = InitContext(tokenGuid, true, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (!String.IsNullOrEmpty(tokenGuid) && !String.IsNullOrEmpty(szTo))
            {
                int internalSize = 7;
                CDialingPlan dialingPlan = null;
                if (m_user != null)
                {
                    dialingPlan = CContext.Controllers.DialingPlan.GetByDomain(m_user.DomainGuid);
                    if (dialingPlan != null)
                    {
                        internalSize = dialingPlan.InternalLength;
                    }
                }

                if (szTo.Length > internalSize)
                {
                    // The user is looked up again from the token, independent of m_user; an
                    // unknown token throws at the next line.
                    CContact userLaunchMakeCall = CContext.Controllers.Tokens.GetUserByToken(tokenGuid);

                    CResult<CPresenceInfo[]> resultPresence = CContext.Controllers.Contacts.GetContactActualPresence(userLaunchMakeCall.Guid);
                    if (resultPresence != null && resultPresence.Ok && resultPresence.Result != null && resultPresence.Result.Length > 0)
                    {
                        if (CContext.Controllers.Parameters.GetValue<bool>("MakeCallFromMobile", false, userLaunchMakeCall.Guid, "TWS-CAL") && !String.IsNullOrEmpty(szTo))
                        {
                            CPresenceInfo pres = resultPresence.Result.FirstOrDefault(p => p.Type == EPresenceType.Mobile);
                            if (pres != null && pres.StatusBusy == "CONNECTED")
                            {
                                var message = new CGenericMessageEvent("MakeCall", "TWS-CAL", "<tokenGuid>" + tokenGuid + "</tokenGuid><szTo>" + szTo + "</szTo>");
                                var evt = new CGenericEvent(userLaunchMakeCall.Guid, CContext.Controllers.Tokens.MOBILE_TOKEN, String.Empty, message);
                                m_genericEventProvider.sendGenericEvent(evt, false);
                                return 20;
                            }
                        }
                    }
                }
            }

            // Past the mobile check, the logic matches EvriTia's "0000" path, applied to the
            // default device.
            if ((!String.IsNullOrEmpty(m_activeNumber) && m_activeNumber != m_userDefaultDevice))
            {
                return EvriTiabackByDefaultDevice(tokenGuid, m_activeNumber, szTo);
            }

            string szToS = TWS_ResolveNumber(tokenGuid, szTo);

            CGenericCCo cco = this.m_objMon.GetActiveCCo(m_userDefaultDevice);
            if (cco == null)
            {
                return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szToS));
            }
            if (cco.m_ccoType == ECCoType.GENERIC_TYPE_CALL || cco.m_ccoType == ECCoType.GENERIC_TYPE_CONFERENCE)
            {
                if (cco.m_ccoState == ECCoState.GENERIC_STATE_WAIT_FOR_DIAL_TONE)
                {
                    if (cco.m_Connections[0].m_currentState == EConnectionState.PROGRESS &&
                        cco.m_Connections[0].m_connectionDirection == EConnectionDirection.SENDER)
                    {
                        return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szToS));
                    }
                    return ((int)this.m_objMon.ConsultationCallActive(m_userDefaultDevice, szToS));
                }
            }
            return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szToS));
        }

        /// <summary>
        /// Two-leg transfer from the default device. Both numbers are resolved, and
        /// Make2CallTransfer runs only while the device has no active connection; otherwise the
        /// result is -1.
        /// </summary>
        public int EvriTiabackByDefaultDevice(string tokenGuid, string szNum1, string szNum2)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            string szNum1S = TWS_ResolveNumber(m_userDefaultDevice, szNum1);
            string szNum2S = TWS_ResolveNumber(m_userDefaultDevice, szNum2);

            if (this.m_objMon.GetActiveConnection(m_userDefaultDevice) == null)
            {
                return (this.m_objMon.Make2CallTransfer(m_userDefaultDevice, szNum1S, szNum2S));
            }
            else
            {
                return (-1);
            }
        }

        /// <summary>
        /// Queries the default device. MAGIC_TOKEN callers are identified by userGuid alone; other
        /// callers by token. RTP_XLAW devices on VTI return 0 at once. Otherwise the forward
        /// monitor runs the query; a positive result waits on the reference number, and a final
        /// zero is replaced by the reference number. Example: 1 with ref 42, then wait returns 0,
        /// gives 42.
        /// </summary>
        public int TWS_QueryDevice(string tokenGuid, string userGuid, short f)
        {
            int res = -1;
            if (tokenGuid == CContext.Controllers.Tokens.MAGIC_TOKEN)
            {
                InitContextByUserGuid(userGuid);
            }
            else
            {
                CResult result = InitContext(tokenGuid, false);
                if (!result.Ok)
                    return ((int)CError.WS_INVALID_LOGIN);
            }

            if (m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
                return 0; //no need to query, default forward are not applicable on E9040

            getMyGenericForwardMonitor();
            long refNum;
            res = (int)m_objMonForForward.QueryDevice(m_userDefaultDevice, f, out refNum);
            if (res > 0)
            {
                res = (int)m_objMonForForward.waitResponseEvent(refNum);
            }
            if (res == 0)
            {
                res = (int)refNum;
            }
            return res;
        }

        /// <summary>
        /// Reads forward settings for the default device. The softphone case (RTP_XLAW on VTI) asks
        /// m_objMon and flags the result IsSoftPhone; other devices ask the forward monitor and
        /// flag false. With no forward monitor the result is null.
        /// </summary>
        public CForwardInfo TWS_QueryDeviceForwardInfo(string tokenGuid, string userGuid)
        {
            CForwardInfo info = null;
            if (tokenGuid == CContext.Controllers.Tokens.MAGIC_TOKEN)
            {
                InitContextByUserGuid(userGuid);
            }
            else
            {
                CResult result = InitContext(tokenGuid, false);
                if (!result.Ok)
                    return null;
            }

            if (m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
            {
                info = m_objMon.QueryDeviceForwardInfo(m_userDefaultDevice);
                if (info != null) info.IsSoftPhone = true;
                return info;
            }

            getMyGenericForwardMonitor();

            if (m_objMonForForward != null)
            {
                info = m_objMonForForward.QueryDeviceForwardInfo(m_userDefaultDevice);
                if (info != null) info.IsSoftPhone = false;
                return info;
            }

            return null;
        }

        /// <summary>
        /// Forward settings for a device. "0000" users and admin tokens query the passed device,
        /// while other users always get their default device's settings, whatever szDevice is. The
        /// softphone case again uses m_objMon.
        /// </summary>
        public CForwardInfo TWS_QueryDeviceForwardInfoByDevice(string tokenGuid, string szDevice)
        {
            CForwardInfo info = null;
            CResult result = InitContext(tokenGuid, false);
            if (!result.Ok)
                return null;

            if (this.m_tokenAdmin != null)
            {
                result = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!result.Ok)
                    return null;
            }

            if (m_user != null && m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
            {
                if ((m_userDefaultDevice != "0000") && !m_useTokenAdmin)
                    info = m_objMon.QueryDeviceForwardInfo(m_userDefaultDevice);
                else
                    info = m_objMon.QueryDeviceForwardInfo(szDevice);
                if (info != null) info.IsSoftPhone = true;
                return info;
            }

            getMyGenericForwardMonitor();

            if ((m_userDefaultDevice != "0000") && !m_useTokenAdmin)
                info = m_objMonForForward.QueryDeviceForwardInfo(m_userDefaultDevice);
            else
                info = m_objMonForForward.QueryDeviceForwardInfo(szDevice);

            if (info != null) info.IsSoftPhone = false;
            return info;
        }

        /// <summary>
        /// Turns forwarding on for the default device. The target is resolved in the chosen user's
        /// context, and -251 is returned when it comes out empty. SetForward always gets 2 as its
        /// second argument, and intType picks the forward kind; softphones use m_objMon, other
        /// devices the forward monitor.
        /// </summary>
        public int TWS_SetForwardOn(string tokenGuid, string userGuid, string szTo, short intType)
        {
            if (tokenGuid == CContext.Controllers.Tokens.MAGIC_TOKEN)
            {
                InitContextByUserGuid(userGuid);
            }
            else
            {
                CResult res = InitContext(tokenGuid, false);
                if (!res.Ok)
                    return ((int)CError.WS_INVALID_LOGIN);
            }

            // TWS_ResolveNumberByUserGuid reloads that user from the database and reselects
            // m_objMon, even on the token path.
            szTo = TWS_ResolveNumberByUserGuid(tokenGuid, m_user != null ? m_user.Guid : userGuid, szTo);

            if (String.IsNullOrEmpty(szTo))
            {
                return (int)-251;
            }

            long refNum;

            if (m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
                return (int)m_objMon.SetForward(m_userDefaultDevice, (short)2, intType, szTo, out refNum);

            getMyGenericForwardMonitor();
            return (int)m_objMonForForward.SetForward(m_userDefaultDevice, (short)2, intType, szTo, out refNum);
        }

        /// <summary>
        /// Device form of TWS_SetForwardOn. Users resolve the target through their own guid, admins
        /// without a user through the plain resolver. "0000" and admin set the forward on the
        /// passed device; others on their default device.
        /// </summary>
        public int TWS_SetForwardOnByDevice(string tokenGuid, string szDevice, string szTo, short intType)
        {
            CResult res = InitContext(tokenGuid, false);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (m_user != null)
            {
                szTo = TWS_ResolveNumberByUserGuid(tokenGuid, m_user.Guid, szTo);
            }
            else
            {
                szTo = TWS_ResolveNumber(szTo);
            }

            if (String.IsNullOrEmpty(szTo))
            {
                return (int)-251;
            }

            long refNum;

            int resInt;
            if (m_user != null && m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
            {
                resInt = (int)m_objMon.SetForward(m_userDefaultDevice, (short)2, intType, szTo, out refNum);
                return resInt;
            }

            getMyGenericForwardMonitor();
            if ((m_userDefaultDevice != "0000") && !m_useTokenAdmin)
            {
                resInt = (int)m_objMonForForward.SetForward(m_userDefaultDevice, (short)2, intType, szTo, out refNum);
            }
            else
            {
                resInt = (int)m_objMonForForward.SetForward(szDevice, (short)2, intType, szTo, out refNum);
            }
            return resInt;
        }

        /// <summary>
        /// Turns forwarding off by sending an empty target for the given forward type, choosing the
        /// monitor as TWS_SetForwardOn does.
        /// </summary>
        public int TWS_SetForwardOff(string tokenGuid, string userGuid, short intType)
        {
            if (tokenGuid == CContext.Controllers.Tokens.MAGIC_TOKEN)
            {
                InitContextByUserGuid(userGuid);
            }
            else
            {
                CResult res = InitContext(tokenGuid, false);
                if (!res.Ok)
                    return ((int)CError.WS_INVALID_LOGIN);
            }

            long refNum;

            if (m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
                return (int)m_objMon.SetForward(m_userDefaultDevice, (short)2, intType, String.Empty, out refNum);

            getMyGenericForwardMonitor();
            return (int)m_objMonForForward.SetForward(m_userDefaultDevice, (short)2, intType, String.Empty, out refNum);
        }

        /// <summary>
        /// Device form of TWS_SetForwardOff, with the same device choice as
        /// TWS_SetForwardOnByDevice.
        /// </summary>
        public int TWS_SetForwardOffByDevice(string tokenGuid, string szDevice, short intType)
        {
            CResult res = InitContext(tokenGuid, false);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            long refNum;

            int resInt;
            if (m_user != null && m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
            {
                resInt = (int)m_objMon.SetForward(m_userDefaultDevice, (short)2, intType, String.Empty, out refNum);
                return resInt;
            }

            getMyGenericForwardMonitor();
            if ((m_userDefaultDevice != "0000") && !m_useTokenAdmin)
            {
                resInt = (int)m_objMonForForward.SetForward(m_userDefaultDevice, (short)2, intType, String.Empty, out refNum);
            }
            else
            {
                resInt = (int)m_objMonForForward.SetForward(szDevice, (short)2, intType, String.Empty, out refNum);
            }
            return resInt;
        }

        /// <summary>
        /// Asks the softphone monitor to refresh forward state for the default device; other
        /// devices return 0 without any monitor call.
        /// </summary>
        public int TWS_ForwardUpdate(string tokenGuid, string userGuid)
        {
            if (tokenGuid == CContext.Controllers.Tokens.MAGIC_TOKEN)
            {
                InitContextByUserGuid(userGuid);
            }
            else
            {
                CResult res = InitContext(tokenGuid, true);
                if (!res.Ok)
                    return ((int)CError.WS_INVALID_LOGIN);
            }

            if (m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
            {
                getMyGenericMonitor();
                return (int)m_objMon.ForwardUpdate(m_userDefaultDevice);
            }

            return 0;
        }

        /// <summary>
        /// Sets the message-waiting light through the forward monitor; softphones (RTP_XLAW on VTI)
        /// return 0 without any change.
        /// </summary>
        public int TWS_SetMessageLight(string tokenGuid, string userGuid, bool bState)
        {
            if (tokenGuid == CContext.Controllers.Tokens.MAGIC_TOKEN)
            {
                InitContextByUserGuid(userGuid);
            }
            else
            {
                CResult res = InitContext(tokenGuid, false);
                if (!res.Ok)
                    return ((int)CError.WS_INVALID_LOGIN);
            }

            if (m_userDefaultMediaProtocole == EMediaProtocol.RTP_XLAW && m_userDefaultProtocole == EProtocol.VTI_PROTOCOL)
                return 0;

            getMyGenericForwardMonitor();
            return (int)m_objMonForForward.SetMessageLight(m_userDefaultDevice, bState);
        }

        /// <summary>
        /// Takes a snapshot of the device after the token and ownership checks only; there is no
        /// admin rebinding or "0000" authorisation.
        /// </summary>
        public int TWS_SnapshotDevice(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.SnapshotDevice(szDevice));
        }

        /// <summary>
        /// Reconnects the given call after the standard guard order; the held-call arguments are
        /// not passed to the monitor.
        /// </summary>
        public int TWS_ReconnectCall(string tokenGuid, string szCall, string szDevice, string szHeldCall, string szHeldDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ReconnectCall(szCall, szDevice));
        }

        /// <summary>
        /// Reconnects the device's active call after the standard guard order.
        /// </summary>
        public int TWS_ReconnectCallActive(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ReconnectCallActive(szDevice));
        }

        /// <summary>
        /// Reconnects the active call on the default device; an empty default device gives
        /// WS_RESOLVE_USER.
        /// </summary>
        public int TWS_ReconnectCallActiveByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.ReconnectCallActive(m_userDefaultDevice));
        }

        /// <summary>
        /// Retrieves the given held call after the standard guard order.
        /// </summary>
        public int TWS_RetrieveCall(string tokenGuid, string szCall, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.RetrieveCall(szCall, szDevice));
        }

        /// <summary>
        /// Retrieves the device's held call after the standard guard order.
        /// </summary>
        public int TWS_RetrieveCallHeld(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.RetrieveCallHeld(szDevice));
        }

        /// <summary>
        /// Retrieves the held call on the default device; an empty default device gives
        /// WS_RESOLVE_USER.
        /// </summary>
        public int TWS_RetrieveCallHeldByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.RetrieveCallHeld(m_userDefaultDevice));
        }

        /// <summary>
        /// Transfers the given call in one step to szTo, after normalising the device and resolving
        /// the target.
        /// </summary>
        public int TWS_SingleStepTrans(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.SingleStepTransfer(szCall, szDevice, szTo));
        }

        /// <summary>
        /// One-step transfer of the device's active call, with the same number handling as
        /// TWS_SingleStepTrans.
        /// </summary>
        public int TWS_SingleStepTransActive(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            szDevice = NormalizeNumber(szDevice);
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return ((int)this.m_objMon.SingleStepTransferActive(szDevice, szTo));
        }

        /// <summary>
        /// One-step transfer of the default device's active call; the device is not normalised
        /// here, only the target.
        /// </summary>
        public int TWS_SingleStepTransActiveByDefaultDevice(string tokenGuid, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            szTo = TWS_ResolveNumber(m_userDefaultDevice, szTo);

            return ((int)this.m_objMon.SingleStepTransferActive(m_userDefaultDevice, szTo));
        }

        /// <summary>
        /// Completes a consultation transfer between the given call and the held call; only the
        /// device is normalised, and the held call and device go through unchanged.
        /// </summary>
        public int TWS_TransferCall(string tokenGuid, string szCall, string szDevice, string szHeldCall, string szHeldDev)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            szDevice = NormalizeNumber(szDevice);

            return ((int)this.m_objMon.TransferCall(szCall, szDevice, szHeldCall, szHeldDev));
        }

        /// <summary>
        /// Completes the transfer of the device's active calls after normalising the device number.
        /// </summary>
        public int TWS_TransferCallTransActive(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            szDevice = NormalizeNumber(szDevice);

            return ((int)this.m_objMon.TransferCallActive(szDevice));
        }

        /// <summary>
        /// Completes the transfer on the default device; an empty default device gives
        /// WS_RESOLVE_USER.
        /// </summary>
        public int TWS_TransferCallActiveByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.TransferCallActive(m_userDefaultDevice));
        }

        /// <summary>
        /// Parks the given call at szTo; the park target is passed as given, without resolution.
        /// </summary>
        public int TWS_ParkCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.ParkCall(szCall, szDevice, szTo));
        }

        /// <summary>
        /// Parks the default device's active call at szTo, with no ownership or authorisation
        /// checks.
        /// </summary>
        public int TWS_ParkCallActiveByDefaultDevice(string tokenGuid, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.ParkCallActive(m_userDefaultDevice, szTo));
        }

        /// <summary>
        /// Sends a facility request made of the prefix and argument from the default device.
        /// </summary>
        public int TWS_SendFacility(string tokenGuid, string szPrefix, string szArg)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.SendFacility(m_userDefaultDevice, szPrefix, szArg));
        }

        /// <summary>
        /// Sets the agent state on the default device; the agent id and the numeric state go
        /// through as given.
        /// </summary>
        public int TWS_SetAgentState(string tokenGuid, string agentId, int state)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return ((int)this.m_objMon.SetAgentState(m_userDefaultDevice, agentId, state));
        }

        /// <summary>
        /// Logs an agent in on the device; after the token and admin steps there is no
        /// authorisation or ownership check.
        /// </summary>
        public int TWS_AgentLogin(string tokenGuid, string szDevice, string agentDevice, string agentID, string agentGroup, string password)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            return ((int)this.m_objMon.AgentLogin(szDevice, agentDevice, agentID, agentGroup, password));
        }

        /// <summary>
        /// Logs the agent out after the standard guard order.
        /// </summary>
        public int TWS_AgentLogout(string tokenGuid, string szDevice, string agentID, string password)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.AgentLogout(szDevice, agentID, password));
        }

        /// <summary>
        /// Returns the monitor's agent state value as is, or an error code when a check fails.
        /// </summary>
        public int TWS_QueryAgentState(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return (this.m_objMon.QueryAgentState(szDevice));
        }

        /// <summary>
        /// Agent state for the default device; an empty default device gives WS_RESOLVE_USER.
        /// </summary>
        public int TWS_QueryAgentStateByDefaultDevice(string tokenGuid)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return ((int)CError.WS_RESOLVE_USER);

            return (this.m_objMon.QueryAgentState(m_userDefaultDevice));
        }

        /// <summary>
        /// Lists device sets for the device. CTI monitors get a built list: a CTI entry, plus a
        /// Softphone entry when the device is a OneNumber device. Other monitors return their own
        /// list for the default device. Any failed check gives null.
        /// </summary>
        public CGenericDeviceSet[] TWS_GetMyDeviceSetList(string tokenGuid, string szDevice)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
            {
                return null;
            }

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                {
                    return null;
                }
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
            {
                return null;
            }

            if (!IsMyDevice(szDevice))
            {
                return null;
            }

            if (m_objMon.MonitorType == EMonitorType.CTI)
            {
                CDevice d = CContext.Controllers.Admin.GetDeviceByNumber(szDevice, m_user.DomainGuid);
                List<CGenericDeviceSet> listDevice = new List<CGenericDeviceSet>();
                if (d.IsOneNumber)
                {
                    listDevice.Add(new CGenericDeviceSet("0", "CTI", EPbxType.ALCATEL, m_userDefaultProtocole, String.Empty, true, ""));
                    listDevice.Add(new CGenericDeviceSet("0", "Softphone", EPbxType.ALCATEL, m_userDefaultProtocole, String.Empty, true, ""));
                }
                else
                {
                    listDevice.Add(new CGenericDeviceSet("0", "CTI", EPbxType.ALCATEL, m_userDefaultProtocole, String.Empty, true, ""));
                }

                return listDevice.ToArray();
            }
            else
            {
                return (m_objMon.getMyDeviceSetList(m_userDefaultDevice));
            }
        }

        /// <summary>
        /// Activates a device set by id on the default device, even when szDevice names another
        /// device.
        /// </summary>
        public int TWS_SetMyActiveDeviceSet(string tokenGuid, string szDevice, string szId)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            return ((int)this.m_objMon.setMyActiveDeviceSet(m_userDefaultDevice, szId));
        }

        /// <summary>
        /// Activates a device set by name on the default device; a foreign device returns -1 rather
        /// than AUTHORIZATION_ERROR.
        /// </summary>
        public int TWS_SetMyActiveDeviceSetByName(string tokenGuid, string szDevice, string szName)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (this.m_tokenAdmin != null)
            {
                res = InitDeviceContext(m_tokenAdmin.DomainGuid, szDevice);
                if (!res.Ok)
                    return ((int)TWS_Constants.EErrorParser.Parse(res.ErrorMessage));
            }

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return (-1);

            return ((int)this.m_objMon.setMyActiveDeviceSetByName(m_userDefaultDevice, szName));
        }

        /// <summary>
        /// Sets or clears forwarding by dialling a facility code from the default device. With a
        /// target, the type selects a prefix that is joined to the number; "Busy" with "1234" dials
        /// "*231234". With no target, the matching clear code is dialled. An unrecognised type
        /// leaves szF empty, and that empty string is still dialled.
        /// </summary>
        public int TWS_SetForwardByFacility(string tokenGuid, string szTo, string szType)
        {
            CResult res = InitContext(tokenGuid, true);
            string szF = String.Empty;

            if (szTo != "")
            {
                if (szType == "Immediate")
                {
                    szF = "*21" + szTo;
                }
                else if (szType == "Busy")
                {
                    szF = "*23" + szTo;
                }
                else if (szType == "NoAnswer")
                {
                    szF = "*22" + szTo;
                }
                else if (szType == "ImmediateInt")
                {
                    szF = "*95" + szTo;
                }
                else if (szType == "ImmediateExt")
                {
                    szF = "*94" + szTo;
                }

                return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szF));

            }
            else
            {
                if (szType == "Immediate")
                {
                    szF = "#21";
                }
                else if (szType == "Busy")
                {
                    szF = "#23";
                }
                else if (szType == "NoAnswer")
                {
                    szF = "#22";
                }
                else if (szType == "ImmediateInt")
                {
                    szF = "#95" + szTo;
                }
                else if (szType == "ImmediateExt")
                {
                    szF = "#94" + szTo;
                }

                return ((int)this.m_objMon.MakeCall(m_userDefaultDevice, szF));
            }
        }

        public int TWS_vmExecByDefaulDevice(string vmProfile, string szSequence)
        {
            return (0);
        }

        public string TWS_vmGetMyProfil(string vmNumber)
        {
            return (String.Empty);
        }

        /// <summary>
        /// Returns provider states for a domain's CSTA, VTI or ATCP3 monitor; any other protocol,
        /// or an exception, gives null.
        /// </summary>
        public CProviderInfos[] TWS_GetProvidersState(string domainGuid, EProtocol protocol)
        {
            IGenericMonitor monitor = null;
            CProviderInfos[] res = null;

            try
            {
                switch (protocol)
                {
                    case EProtocol.CSTA_PROTOCOL:
                        monitor = cstaMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.VTI_PROTOCOL:
                        monitor = vtiMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.ATCP3_PROTOCOL:
                        monitor = atpc3Monitors.getControl(domainGuid);
                        break;
                    default:
                        monitor = null;
                        break;
                }

                if (monitor != null)
                {
                    res = monitor.GetProvidersState();
                }
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
            }
            return res;
        }

        /// <summary>
        /// NonAction keeps Web API from routing requests to this method; it can only be called from
        /// code.
        /// </summary>
        [NonAction]
        public CDeviceInfos[] TWS_GetDevicesState(string domainGuid, EProtocol protocol, string firstNumber, string lastNumber)
        {
            IGenericMonitor monitor = null;
            CDeviceInfos[] res = null;

            try
            {
                switch (protocol)
                {
                    case EProtocol.CSTA_PROTOCOL:
                        monitor = cstaMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.VTI_PROTOCOL:
                        monitor = vtiMonitors.getControl(domainGuid);
                        break;
                    case EProtocol.ATCP3_PROTOCOL:
                        monitor = atpc3Monitors.getControl(domainGuid);
                        break;
                    default:
                        monitor = null;
                        break;
                }

                if (monitor != null)
                {
                    res = monitor.GetDevicesState(firstNumber, lastNumber);
                }
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
            }

            return res;
        }

        /// <summary>
        /// Sends a message event to the given user guid, not to the token's user; the token only
        /// has to be valid.
        /// </summary>
        public void TWS_SendMessageEvent(string tokenGuid, string _userGuid,
                                              string _class, string _application, string _xmlEvent)
        {
            if (!InitContext(tokenGuid, false).Ok) return;
            CGenericMessageEvent private0 = new CGenericMessageEvent(_class, _application, _xmlEvent);
            CGenericEvent evt = new CGenericEvent(_userGuid, string.Empty, string.Empty, private0);
            m_genericEventProvider.sendGenericEvent(evt, false);
        }

        /// <summary>
        /// Places an open make-call from the default device. The user must be authorised for either
        /// cached application guid, otherwise WS_APP_NOT_AUTHORIZED; an empty default device gives
        /// -1. The call goes through the forward monitor.
        /// </summary>
        public int TWS_OpenMakeCallByDefaultDevice(string tokenGuid, string szTo)
        {
            CResult res = InitContext(tokenGuid, false);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (String.IsNullOrEmpty(m_userDefaultDevice))
                return (-1);

            bool appAutorized = false;

            if (CContext.Controllers.Authorizations.IsUserAuthorizedToApplication(appOmkGuid, m_user.Guid) ||
                CContext.Controllers.Authorizations.IsUserAuthorizedToApplication(appCallGuid, m_user.Guid))
            {
                appAutorized = true;
            }

            if (!appAutorized)
                return ((int)CError.WS_APP_NOT_AUTHORIZED);

            szTo = TWS_ResolveNumber(tokenGuid, szTo);

            getMyGenericForwardMonitor();

            return ((int)this.m_objMonForForward.OpenMakeCall(m_userDefaultDevice, szTo));
        }

        /// <summary>
        /// Open make-call from a device. Normal users always call from their default device and
        /// need OMK or CAL authorisation. "0000" users and admin tokens call from the passed
        /// device, with no application check.
        /// </summary>
        public int TWS_OpenMakeCall(string tokenGuid, string szDevice, string szTo)
        {
            CResult res = InitContext(tokenGuid, true);
            if (!res.Ok)
                return ((int)CError.WS_INVALID_LOGIN);

            if (!InitAuthorizedDeviceContext(tokenGuid, szDevice, true))
                return ((int)CError.AUTHORIZATION_ERROR);
            if (!IsMyDevice(szDevice))
                return ((int)CError.AUTHORIZATION_ERROR);

            string szFrom = ((m_userDefaultDevice != "0000") && !m_useTokenAdmin) ? m_userDefaultDevice : szDevice;

            if ((m_userDefaultDevice != "0000") && !m_useTokenAdmin)
            {
                bool appAutorized = false;

                if (CContext.Controllers.Authorizations.IsUserAuthorizedToApplication(CTwsApplicationsGuids.OMK, m_user.Guid) ||
                    CContext.Controllers.Authorizations.IsUserAuthorizedToApplication(CTwsApplicationsGuids.CAL, m_user.Guid))
                {
                    appAutorized = true;
                }

                if (!appAutorized)
                    return ((int)CError.WS_APP_NOT_AUTHORIZED);
            }

            szTo = TWS_ResolveNumber(tokenGuid, szTo);

            getMyGenericForwardMonitor();

            return ((int)this.m_objMonForForward.OpenMakeCall(szFrom, szTo));
        }

        /// <summary>
        /// Finds the domain by exact name and then the callback group by exact name. It uses the
        /// first group device whose monitor reports an empty CCo list to run a two-leg transfer. A
        /// missing domain, group or idle device gives WS_APP_NOT_AUTHORIZED.
        /// </summary>
        public int TWS_Make2CallTransferInGroup(string DomainName, string GroupName, string FirstCall, string SecondCall)
        {
            CDomain[] domains = CContext.Database.Queryable<CDomain>().ToArray();
            CDomain domain = null;
            for (int i = 0; i < domains.Length; i++)
            {
                if (domains[i].Name == DomainName)
                {
                    domain = domains[i];
                    break;
                }
            }

            if (domain != null)
            {
                CCallbackGroup[] groups = CContext.Database.Queryable<CCallbackGroup>().Where(obj => obj.DomainGuid == domain.Guid).ToArray();
                for (int i = 0; i < groups.Length; i++)
                {
                    if (groups[i].Name == GroupName)
                    {
                        for (int j = 0; j < groups[i].Devices.Count; j++)
                        {
                            IGenericMonitor monitor = getGenericMonitor(groups[i].Devices[j].Protocole, domain.Guid);
                            if (monitor != null)
                            {
                                CGenericCCo[] ccos = monitor.QueryGenericCCosByDevice(groups[i].Devices[j].Number);
                                // A null CCo list does not count as idle; only an empty array
                                // selects the device.
                                if (ccos != null && ccos.Length == 0)
                                {
                                    return monitor.Make2CallTransfer(groups[i].Devices[j].Number, FirstCall, SecondCall);
                                }
                            }
                        }
                    }
                }
            }

            return ((int)CError.WS_APP_NOT_AUTHORIZED);
        }

        /// <summary>
        /// Stores or appends call data under a key; the result is NO_ERROR on success and WS_EMP
        /// when the store throws.
        /// </summary>
        public int TWS_SetCallData(string key, string data, bool add)
        {
            EError res = EError.WS_EMP;
            TWS_Logger.ClTrace.WriteLine("CMonitor()->SetCallData({0})", key);
            try
            {
                CallData.SetCallData(key, data, add);
                res = EError.NO_ERROR;
            }
            catch (Exception e)
            {
                TWS_Logger.ClTrace.WriteLine("CMonitor()->SetCallData->Exception: {0}", e.Message);
            }

            return (int)res;
        }

        /// <summary>
        /// Reads call data by key; an exception gives null.
        /// </summary>
        public string TWS_GetCallData(string key)
        {
            string res = null;
            TWS_Logger.ClTrace.WriteLine("CMonitor()->GetCallData({0})", key);

            try
            {
                res = CallData.GetCallData(key);
            }
            catch (Exception e)
            {
                TWS_Logger.ClTrace.WriteLine("CMonitor()->GetCallData->Exception: {0}", e.Message);
            }

            return res;
        }

        /// <summary>
        /// Renames a call-data key; the result is NO_ERROR on success and WS_EMP on an exception.
        /// </summary>
        public int TWS_ChangeKeyCallData(string oldkey, string newkey)
        {
            EError res = EError.WS_EMP;
            TWS_Logger.ClTrace.WriteLine("CMonitor()->ChangeKeyCallData({0})", oldkey);
            try
            {
                CallData.ChangeKeyCallData(oldkey, newkey);
                res = EError.NO_ERROR;
            }
            catch (Exception e)
            {
                TWS_Logger.ClTrace.WriteLine("CMonitor()->ChangeKeyCallData->Exception: {0}", e.Message);
            }
            return (int)res;
        }

        /// <summary>
        /// Looks up a user by email when the input is email-shaped, else by username, lower-cased
        /// in both cases. Their presences fold into one summary. SIP counts busy unless ONLINE,
        /// online presence unless FREE, and each non-null CCo on the first device adds a busy
        /// fixed-terminal entry. Any busy entry makes the summary 1/BUSY, else 0/FREE; an unknown
        /// user gives null.
        /// </summary>
        public CMiniPresence TWS_GetUserPresence(string username_or_email)
        {
            try
            {
                CContact user = null;

                if (!String.IsNullOrEmpty(username_or_email))
                {
                    if (Regex.IsMatch(username_or_email, "^(?(\")(\"[^\"]+?\"@)|(([0-9a-zA-Z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-zA-Z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-zA-Z][-\\w]*[0-9a-zA-Z]\\.)+[a-zA-Z]{2,6}))$"))
                    {
                        user = CContext.Controllers.Contacts.GetUserByEmail(username_or_email.ToLower());
                    }
                    else
                    {
                        user = CContext.Controllers.Contacts.GetUserByUsername(username_or_email.ToLower());
                    }
                }

                List<CMiniPresence> miniRes = new List<CMiniPresence>();

                if (user != null)
                {
                    // Copies the presences into a list; presence types other than SIP and ONLINE
                    // are still added below, with only the username set.
                    List<CPresenceInfo> presences = new List<CPresenceInfo>(user.Presences);
                    if (presences != null)
                    {
                        foreach (CPresenceInfo presInfo in presences)
                        {
                            CMiniPresence miniPresence = new CMiniPresence();
                            miniPresence.Username = username_or_email;

                            if (presInfo.Type == EPresenceType.SIP)
                            {
                                miniPresence.PresenceType = EPresenceType.SIP;
                                if (presInfo.StatusBusy == "ONLINE")
                                {
                                    miniPresence.PresenceValue = 0;
                                }
                                else
                                {
                                    miniPresence.PresenceValue = 1;
                                }
                                miniPresence.PresenceLabel = presInfo.StatusBusy;
                            }
                            else if (presInfo.Type == EPresenceType.ONLINE)
                            {
                                miniPresence.PresenceType = EPresenceType.ONLINE;
                                if (presInfo.StatusBusy == "FREE")
                                {
                                    miniPresence.PresenceValue = 0;
                                }
                                else
                                {
                                    miniPresence.PresenceValue = 1;
                                }
                                miniPresence.PresenceLabel = presInfo.Summary;
                            }
                            miniRes.Add(miniPresence);
                        }
                    }

                    // The user's token drives the CCo query; when the user has no token, the
                    // dereference throws and the inner catch logs it.
                    CToken token = CContext.Controllers.Tokens.GetTokenByUser(user.Guid);
                    if (user.Devices.Count > 0)
                    {
                        try
                        {
                            // On an instance with no context yet, this builds it from the found
                            // user's token, so the query runs as that user.
                            CGenericCCo[] ccos = this.TWS_QueryCCosByDevice(token.Guid, user.Devices[0].Number);
                            if (ccos != null)
                            {
                                foreach (CGenericCCo cco in ccos)
                                {
                                    if (cco.m_ccoState != ECCoState.GENERIC_STATE_NULL)
                                    {
                                        CMiniPresence miniPresence = new CMiniPresence();
                                        miniPresence.Username = username_or_email;
                                        miniPresence.PresenceValue = 1;
                                        miniPresence.PresenceLabel = "BUSY";
                                        miniPresence.PresenceType = EPresenceType.FIXED_TERMINAL;
                                        miniRes.Add(miniPresence);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
                        }
                    }

                    CMiniPresence finalPresence = new CMiniPresence();
                    finalPresence.Username = username_or_email;
                    finalPresence.AllPresences = miniRes.ToArray();

                    // One busy entry among any number of free ones makes the overall presence
                    // busy.
                    if (miniRes.Count(u => u.PresenceValue == 1) > 0)
                    {
                        finalPresence.PresenceValue = 1;
                        finalPresence.PresenceLabel = "BUSY";
                    }
                    else
                    {
                        finalPresence.PresenceValue = 0;
                        finalPresence.PresenceLabel = "FREE";
                    }

                    return finalPresence;
                }
                return null;
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.ErrorLog("TWS_ToolkitWebSvc", e);
            }

            return null;
        }

        /// <summary>
        /// Returns the company's API keys; an exception is logged and its message set on the
        /// returned result.
        /// </summary>
        public CResult<CApiKey[]> TWS_GetApiKeys(string guidCompany)
        {
            CResult<CApiKey[]> result = new CResult<CApiKey[]>();
            try
            {
                result = CContext.Controllers.ApiKeys.Get(guidCompany);
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.Error(e);
                result.ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Creates a token-based, user-scoped API key for the server name, company and owner; an
        /// exception is logged and gives null.
        /// </summary>
        public CApiKey TWS_CreateApiKey(string servername, string guidCompany, string ownerguid)
        {
            CApiKey res = null;
            try
            {
                res = CContext.Controllers.ApiKeys.Create(EApiKeyType.TokenBased, EApiKeyScope.UserScope, guidCompany, servername, ownerguid);
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.Error(e);
            }
            return res;
        }

        /// <summary>
        /// Deletes the admin user referenced by the key, then the key itself. An unknown key guid
        /// makes the lookup null and the next line throw, and the exception message goes into the
        /// result.
        /// </summary>
        public CResult TWS_DeleteApiKey(string apiKeyGuid)
        {
            CResult result = new CResult();
            try
            {
                CApiKey key = CContext.Database.Queryable<CApiKey>().FirstOrDefault(u => u.Guid == apiKeyGuid);
                CContext.Database.Delete<CAdminUser>(key.AdminUserGuid);
                result = CContext.Database.Delete<CApiKey>(apiKeyGuid);
            }
            catch (Exception e)
            {
                TWS_Logger.CLogger.Error(e);
                result.ErrorMessage = e.Message;
            }
            return result;
        }
        #endregion
    }
}
