/*
 * Hosts a WCF service whose first constructed instance sets up process-wide state under a lock:
 * the factory, remoting configuration from web.config, one shared monitor set per telephony
 * protocol, the application GUIDs, and an event provider. The parameterless constructor also opens
 * an encrypted socket client to the event server. Because the service is created per call, each
 * instance first loads its own caller context: InitContext from a token, InitContextByUserGuid
 * from a user, or an InitDeviceContext overload from a device. That context fills the device
 * fields and picks activeMonitor from the shared monitor set that matches the device protocol.
 * IsUserAuthorized and GetClientIpAddress0 are per-request helpers that read that context and the
 * incoming message.
 */
using System;
using Telvirex.TWS.GenericClass;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TWS_Constants;
using TWS_Sockets;
using TWS_Context;
using TWS_Database;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Net;
using System.Linq;
using TWS_GenericServicesClass;
using Newtonsoft.Json;
using Telvirex.TWS.Toolkit;
using TWS_Factory;
using TWS_Logger;
using System.Runtime.Caching;
using Alchemy.Server;
using Alchemy.Classes;
using System.Net.Http;
using Telvirex.TWS.Server.SocketsEx;

namespace TWS_ToolkitWebSvc
{
  [ServiceBehavior(Namespace = "www.telvirex.fr", InstanceContextMode = InstanceContextMode.PerCall)]
  public partial class TWS_ToolkitWebSvc : IToolkitWebSvc
  {
    private static string ServiceName;
    private ChannelFactory<IGenericMonitors> MonitorChannelFactory;
    /// <summary>
    /// Monitor sets are static so that every per-call instance shares them; the first constructor
    /// creates each one only when it is still null.
    /// </summary>
    private static IGenericMonitors CstaMonitors;
    private static IGenericMonitors VtiXmlMonitors;
    private static IGenericMonitors MonitorSetC;
    private static IGenericMonitors MonitorSetD;
    private static IGenericMonitors AstMonitors;
    private static IGenericMonitors AstAriMonitors;
    private static IGenericMonitors MonitorSetG;
    /// <summary>
    /// Guards the one-time static start-up in both constructors so that concurrent first calls
    /// cannot both run it.
    /// </summary>
    private static object InitLock = new object();
    /// <summary>
    /// Per-instance monitor chosen by the InitDeviceContext overloads from the shared set that
    /// matches the device protocol.
    /// </summary>
    private IGenericMonitor activeMonitor;
    private IGenericMonitor SecondaryMonitor;
    /// <summary>
    /// Stays true until a constructor's start-up block finishes; an exception before the end leaves
    /// it true, so the next instance retries the whole start-up.
    /// </summary>
    public static bool bStarting = true;
    private string UserName;
    private EProtocol Protocol;
    private EMediaProtocol MediaProtocol;
    private string PbxLinkGuid;
    private int SipPort;
    private string DeviceIp;
    private string DialedNumber;
    private CProfile ActiveProfile;
    /// <summary>
    /// Set by InitContext and by the domain-based InitDeviceContext; once true, InitContext returns
    /// at once without touching the existing context.
    /// </summary>
    private bool ContextLoaded;
    private CContact currentContact;
    private string DeviceNumber;
    private string OutboundNumber;
    private string PendingUserGuid;
    /// <summary>
    /// Set for a TOKEN_ALL token; while true, IsUserAuthorized returns true without any lookup.
    /// </summary>
    private bool SkipAuthorization;
    private CToken currentToken;

    private static string OmkApplicationGuid;
    private static string CalApplicationGuid;
    private static CEvent ServiceEvent;
    /// <summary>
    /// Holds the first instance that ran the start-up block and is never replaced afterwards.
    /// </summary>
    public static TWS_ToolkitWebSvc instance;
    private static CGenericEventProvider EventProvider;
    private static SocketClient EventSocketClient;
    private static string ServerIpAddress;
    private static Thread WorkerThread;
    private static bool IsRunning;
    private static bool IsDisposed;
    private static IGenericMonitor defaultMonitor;

    public TWS_ToolkitWebSvc()
    {
      TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc Constructor");

      bool gotLock = false;
      // The ref overload of Monitor.Enter reports whether the lock was really taken, so the
      // finally block releases it only when it is held.
      Monitor.Enter(InitLock, ref gotLock);

      try // lock try
      {
        // static var all threads
        if (bStarting)
        {
          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc First constructor");

          // The factory is initialised before anything below that may depend on it.
          TWS_Factory.CFactory.Init();

          if (instance == null)
          {
            instance = this;
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc Load web.config remotting");

          String configFilePath = AppDomain.CurrentDomain.BaseDirectory + "web.config";

          if (configFilePath != "")
          {
            // Loads the remoting configuration from the application's own web.config, built from
            // the AppDomain base directory.
            System.Runtime.Remoting.RemotingConfiguration.Configure(configFilePath, false);
          }

          // The event server address comes from settings and is parsed as an IP literal further
          // down, so a host name here makes the constructor throw into the catch block.
          ServerIpAddress = CContext.Settings["EventServerAddress"];
          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CCSTAMonitors");

          if (CstaMonitors == null)
          {
            CstaMonitors = new CCSTAMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CVTIXMLMonitors");


          if (VtiXmlMonitors == null)
          {
            VtiXmlMonitors = new CVTIXMLMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CVTIXMLMonitors");


          if (MonitorSetD == null)
          {
            MonitorSetD = new CSIPMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CASTMonitors");


          if (AstMonitors == null)
          {
            AstMonitors = new CASTMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CASTARIMonitors");


          if (AstAriMonitors == null)
          {
            AstAriMonitors = new CASTARIMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CPJSIPMonitors");

          if (MonitorSetG == null)
          {
            MonitorSetG = new CPJSIPMonitors();
          }

          OmkApplicationGuid = CTwsApplicationsGuids.OMK;
          CalApplicationGuid = CTwsApplicationsGuids.CAL;

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CGenericEventProvider");

          // One event provider is shared by every instance and feeds the socket client created
          // just below.
          EventProvider = new CGenericEventProvider(EToken.WBS_TOKEN, null, null, false, false);

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc Start SocketClient");

          EventSocketClient = new SocketClient(EventProvider, DelimiterType.CRLF, CDelimiter.STATICDELIMITER, 2048, 65535, 1200000, -1);
          // Registers a single connector named Provider that targets the event server on the
          // configured web socket port, with AES encryption and no compression.
          EventSocketClient.AddConnector("Provider", new IPEndPoint(IPAddress.Parse(ServerIpAddress), CContext.Ports[EPortsName.WEB_SOCKET_PORT.ToString()]), EncryptType.AES, CompressionType.None, null, 65000, 30000);
          EventSocketClient.Start();

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CGenericEventProvider");

          String user = Process.GetCurrentProcess().ProcessName;
          // Cleared only after every step has succeeded, which marks the static start-up as
          // complete.
          bStarting = false;

        } // end first time

      }
      catch (Exception e)  // lock try
      {
        // Start-up errors are logged and swallowed, so the instance is still built even if the
        // shared state is only partly set.
        CLogger.ErrorLog(MethodInfo.GetCurrentMethod().ToString(), e);
      }
      finally
      {
        if (gotLock) Monitor.Exit(InitLock);
      }
      // Runs outside the lock for every instance, so each new per-call object starts with no
      // loaded context.
      ContextLoaded = false;
    }

    /// <summary>
    /// Performs the same one-time static start-up as the parameterless constructor but never
    /// creates or starts the event socket client.
    /// </summary>
    public TWS_ToolkitWebSvc(Boolean wsSocket)
    {
      TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc Constructor");

      bool gotLock = false;
      Monitor.Enter(InitLock, ref gotLock);

      try // lock try
      {
        // static var all threads
        if (bStarting)
        {
          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc First constructor");

          TWS_Factory.CFactory.Init();

          if (instance == null)
          {
            instance = this;
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc Load web.config remotting");

          String configFilePath = AppDomain.CurrentDomain.BaseDirectory + "web.config";

          if (configFilePath != "")
          {
            System.Runtime.Remoting.RemotingConfiguration.Configure(configFilePath, false);
          }

          ServerIpAddress = CContext.Settings["EventServerAddress"];
          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CCSTAMonitors");

          if (CstaMonitors == null)
          {
            CstaMonitors = new CCSTAMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CVTIXMLMonitors");

          if (VtiXmlMonitors == null)
          {
            VtiXmlMonitors = new CVTIXMLMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CVTIXMLMonitors");


          if (MonitorSetD == null)
          {
            MonitorSetD = new CSIPMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CASTMonitors");


          if (AstMonitors == null)
          {
            AstMonitors = new CASTMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CASTARIMonitors");

          if (AstAriMonitors == null)
          {
            AstAriMonitors = new CASTARIMonitors();
          }

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CPJSIPMonitors");

          if (MonitorSetG == null)
          {
            MonitorSetG = new CPJSIPMonitors();
          }

          OmkApplicationGuid = CTwsApplicationsGuids.OMK;
          CalApplicationGuid = CTwsApplicationsGuids.CAL;

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CGenericEventProvider");

          EventProvider = new CGenericEventProvider(EToken.WBS_TOKEN, null, null, false, false);

          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc New CGenericEventProvider");

          String user = Process.GetCurrentProcess().ProcessName;
          bStarting = false;

        } // end first time

      }
      catch (Exception e)  // lock try
      {
        CLogger.ErrorLog(MethodInfo.GetCurrentMethod().ToString(), e);
      }
      finally
      {
        if (gotLock) Monitor.Exit(InitLock);
      }
      ContextLoaded = false;
    }

    /// <summary>
    /// Builds a sample connection whose speaker at index 0 is an external incoming party on the
    /// loopback address, and returns null if construction throws.
    /// </summary>
    public CGenericConnection TWS_GetCGenericConnectionTest()
    {
      try
      {
        CGenericConnection conn = new CGenericConnection();
        CGenericUser user = new CGenericUser();
        user.Company = "telvirex";
        user.m_publicUserNumber = "Toolkittest";

        CGenericUser connectedParty =  conn.setSpeaker(0, "127.0.0.1", EConnectionDirection.EXTERNAL_INCOMING, "Telvirex");
        connectedParty.Company = "telvirex";

        return conn;
      } catch (Exception e)
      {
        CLogger.ErrorLog(MethodInfo.GetCurrentMethod().ToString(), e);
        return null;
      }

    }

    /// <summary>
    /// Aborts the faulted channel, then, if the sender is a monitor set, replaces VtiXmlMonitors
    /// with a fresh channel from MonitorChannelFactory. It subscribes this handler again so that a
    /// later fault is also handled.
    /// </summary>
    private void OnMonitorFaulted(object sender, EventArgs e)
    {
      ((ICommunicationObject)(sender)).Abort();
      if (sender is IGenericMonitors)
      {
        VtiXmlMonitors = MonitorChannelFactory.CreateChannel();
        ((ICommunicationObject)(object)VtiXmlMonitors).Faulted += new EventHandler(OnMonitorFaulted);
      }
    }

    //Check if a user is Authorized to connect the wbs 
    private bool IsUserAuthorized(string token, string number, bool app = false)
    {
      // Starts at true, so the result stays true when authorization is skipped, the token user
      // fails the device test, or no contact matches the number.
      var isAuthorized = true;
      try
      {
        if (!SkipAuthorization)
        {
          CContact user = CContext.Controllers.Tokens.GetUserByToken(token, true);

          // The contact search below runs only when the token resolves to a user whose first
          // device number matches this comparison.
          if (user != null && user.Devices != null && user.Devices.Count > 0 && user.Devices[0].Number == "".Replace(" ", ""))
          {
            var usersFound = CContext.Controllers.Contacts.GetByPhoneNumber(number, user.DomainGuid, true, null);
            if (usersFound != null && usersFound.Length != 0)
            {
              // Stops at the first matching contact that is authorized; if none is, the result is
              // the answer for the last contact checked, which is false.
              foreach (var userFound in usersFound)
              {
                isAuthorized = CContext.Controllers.Authorizations.IsUserAuthorizedToClientApplications(userFound.Guid, app);
                if (isAuthorized)
                {
                  break;
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        TWS_Logger.ClTrace.WriteLine("Exception CheckApplicationAuthorized e.Message={0}", e.Message);
        // Any failure in the lookups denies access.
        isAuthorized = false;
      }
      return isAuthorized;
    }

    public TWS_Database.CResult InitContext(string tokenGuid, bool CheckToken, EWhereToExecute where = EWhereToExecute.None)
    {

      TWS_Database.CResult Output = new TWS_Database.CResult();

      // Makes the call idempotent per instance: after the first call, later calls return an empty
      // result instead of the token result.
      if (ContextLoaded)
      {
        return Output;
      }

      try
      {
        // No setting yet
        currentContact = null;
        // Clears what an earlier token set, so a user token never keeps the skip-authorization
        // flag or the token object of a TOKEN_ALL token.
        SkipAuthorization = false;
        currentToken = null;

        // Init context
        TWS_Database.CResult<TWS_Database.CToken> tokenResult = CContext.Controllers.Tokens.CheckToken(tokenGuid);

        if (tokenResult.Ok)
        {
          // TOKEN_USER is matched without regard to case, while TOKEN_ALL below must match
          // exactly.
          if (tokenResult.InfoMessage.ToUpper() == "TOKEN_USER")
          {
            currentContact = CContext.Controllers.Tokens.GetUserByToken(tokenGuid, true);
            // The first device of the contact is the one used; a contact with no devices gets a
            // DEVICE_NOT_FOUND error written into the token result.
            if (currentContact != null && currentContact.Devices != null && currentContact.Devices.Count > 0)
            {
              DeviceNumber = currentContact.Devices[0].Number;
              Protocol = currentContact.Devices[0].Protocole;
              MediaProtocol = currentContact.Devices[0].MediaProtocole;
              PbxLinkGuid = currentContact.Devices[0].PbxLinkGuid;
              // The SIP port is a fixed value here, not taken from the device.
              SipPort = 8500;
              DeviceIp = currentContact.Devices[0].Ip;
              UserName = currentContact.UserInfos.Username;
              // Get active Profile
              ActiveProfile = CContext.Controllers.User.GetActiveProfile(currentContact.Guid);

              if (ActiveProfile != null)
              {
                OutboundNumber = ActiveProfile.OutNumber;
                // The profile's outgoing number is normalised only when it differs from the device
                // number; when they are equal it is kept as is.
                if (DeviceNumber != OutboundNumber)
                {
                  OutboundNumber = NormalizeRegExp(OutboundNumber);
                }
              }

              // The monitor is started only when the caller asks for the token check, so the
              // context can be loaded without attaching a monitor.
              if (CheckToken)
              {
                InitMonitor(where);
              }
            }
            else
            {
              tokenResult.ErrorMessage = TWS_Constants.EError.DEVICE_NOT_FOUND.ToString();
            }
          }
          else if (tokenResult.InfoMessage == "TOKEN_ALL")
          {
            SkipAuthorization = true;
            currentToken = tokenResult.Result;
          }
        }
        else
        {
          CLogger.Warn("Token err {0}", tokenResult.ErrorMessage);
        }

        // Returns the token result itself, including any DEVICE_NOT_FOUND error set above; if an
        // exception occurs before this line, the empty result is returned.
        Output = tokenResult;

      }
      catch (Exception e)
      {
        CLogger.Error(e);
      }
      // Set even after an exception, so a failed load is not retried on the same instance.
      ContextLoaded = true;
      return Output;
    }

    public void InitContextByUserGuid(string userGuid)
    {
      try
      {
        // Looks up the contact directly in the database by GUID and reads its first device without
        // going through the token controllers.
        currentContact = CContext.Database.Queryable<CContact>().Where(item => item.Guid == userGuid).FirstOrDefault();
        if (currentContact != null)
        {
          DeviceNumber = currentContact.Devices[0].Number;
          Protocol = currentContact.Devices[0].Protocole;
          MediaProtocol = currentContact.Devices[0].MediaProtocole;
          PbxLinkGuid = currentContact.Devices[0].PbxLinkGuid;
          InitMonitor(EWhereToExecute.None);
        }
        else
        {
          // An unknown user GUID is kept as pending instead of raising an error.
          PendingUserGuid = userGuid;
        }
      }
      catch (Exception e)
      {
        // Errors, including a contact that has no device, are only written to the trace.
        TWS_Logger.ClTrace.WriteLine("ToolkitWebSvc InitContextByUserGuid e.Message={0}", e.Message);
      }
    }

    public TWS_Database.CResult InitDeviceContext(string deviceNumber, EGuidType deviceType)
    {
      TWS_Database.CResult res = new TWS_Database.CResult();

      // Requires a contact already loaded by one of the context methods; otherwise it returns
      // USER_VAR_NOT_INITIALIZED.
      if (currentContact != null)
      {
        CDevice device = CContext.Controllers.Admin.GetDeviceByNumber(deviceNumber, currentContact.DomainGuid, deviceType);
        if (device != null)
        {
          // Start monitor
          if (activeMonitor == null)
          {
            try
            {
              // The switch uses the protocol of the looked-up device, not the Protocol field.
              // ETHERNET and PHONE_TOKEN both use the VTI XML set, and an unlisted protocol leaves
              // no monitor.
              switch (device.Protocole)
              {
                case EProtocol.STANDARD:
                  {
                    bool pbxFound = false;
                    if (!string.IsNullOrEmpty(PbxLinkGuid))
                    {
                      var pbxLink = CContext.Database.Queryable<TWS_Database.CPbxLink>().FirstOrDefault(p => p.Guid == PbxLinkGuid);
                      // A STANDARD device goes to the ARI monitor set only when its PBX link
                      // exists and has type PHONE_TOKEN; in every other case it goes to the CSTA
                      // set.
                      pbxFound = (pbxLink != null && pbxLink.PbxType == EPbxType.PHONE_TOKEN);
                    }
                    if (pbxFound == true)
                    {
                      activeMonitor = AstAriMonitors.getControl(this.currentContact.DomainGuid);
                    }
                    else
                    {
                      activeMonitor = CstaMonitors.getControl(this.currentContact.DomainGuid);
                    }
                  }
                  break;
                case EProtocol.ETHERNET:
                  activeMonitor = VtiXmlMonitors.getControl(this.currentContact.DomainGuid);
                  break;
                case EProtocol.PHONE_TOKEN:
                  activeMonitor = VtiXmlMonitors.getControl(this.currentContact.DomainGuid);
                  break;
                case EProtocol.LOCATEL130:
                  activeMonitor = MonitorSetC.getControl(this.currentContact.DomainGuid);
                  break;
                case EProtocol.PJSIP:
                  activeMonitor = MonitorSetG.getControl(this.currentContact.DomainGuid);
                  break;
                default:
                  activeMonitor = null;
                  break;
              }
            }
            catch (Exception e)
            {
              res.ErrorMessage = TWS_Constants.EError.BASE_EXCEPTION.ToString();
              TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc InitDeviceContext e.Message={0}", e.Message);
            }
          }
        }
        else
        {
          res.ErrorMessage = TWS_Constants.EError.DEVICE_NOT_FOUND.ToString();
        }
      }
      else
      {
        res.ErrorMessage = TWS_Constants.EError.USER_VAR_NOT_INITIALIZED.ToString();
      }

      return res;
    }

    /// <summary>
    /// Loads the context from a domain and a device number. It overwrites the protocol fields from
    /// the device and always chooses a new monitor. A caller-supplied contact is used as given;
    /// without one, the first contact owning the number is used.
    /// </summary>
    public TWS_Database.CResult InitDeviceContext(string domainGuid, string deviceNumber, EWhereToExecute where = EWhereToExecute.None, CContact userFound = null)
    {
      TWS_Database.CResult res = new TWS_Database.CResult();

      TWS_Database.CDevice device = CContext.Controllers.Admin.GetDeviceByNumber(deviceNumber, domainGuid, EGuidType.DEVICE);
      if (device != null)
      {
        Protocol = device.Protocole;
        MediaProtocol = device.MediaProtocole;
        PbxLinkGuid = device.PbxLinkGuid;

        if (userFound == null)
        {
          TWS_Database.CContact[] contacts = CContext.Controllers.Contacts.GetByPhoneNumber(deviceNumber, domainGuid, true, null);
          if (contacts != null && contacts.Length != 0)
          {
            userFound = contacts.ElementAt(0);
          }
        }

        if (userFound != null)
        {
          // When no contact is found, any contact already loaded stays in place, and the user
          // fields below are filled from it.
          currentContact = userFound;
        }

        if (currentContact != null)
        {
          DeviceNumber = deviceNumber;
          UserName = currentContact.UserInfos.Username;
          // Get active Profile
          ActiveProfile = CContext.Controllers.User.GetActiveProfile(currentContact.Guid);
          if (ActiveProfile != null)
          {
            OutboundNumber = ActiveProfile.OutNumber;
            if (DeviceNumber != OutboundNumber)
            {
              OutboundNumber = NormalizeRegExp(OutboundNumber);
            }
          }
        }

        // Start monitor
        try
        {
          // The switch uses the protocol just copied from the device. Unlike the other overload,
          // PHONE_TOKEN asks GetPhoneTokenMonitor for a monitor and PJSIP falls to the default
          // case.
          switch (Protocol)
          {
            case EProtocol.STANDARD:
              bool pbxFound = false;
              if (!string.IsNullOrEmpty(PbxLinkGuid))
              {
                var pbxLink = CContext.Database.Queryable<TWS_Database.CPbxLink>().FirstOrDefault(p => p.Guid == this.PbxLinkGuid);
                pbxFound = (pbxLink != null && pbxLink.PbxType == EPbxType.PHONE_TOKEN);
              }
              if (pbxFound == true)
              {
                activeMonitor = AstAriMonitors.getControl(domainGuid);
              }
              else
              {
                activeMonitor = CstaMonitors.getControl(domainGuid);
              }
              break;
            case EProtocol.ETHERNET:
              activeMonitor = VtiXmlMonitors.getControl(domainGuid);
              break;
            case EProtocol.LOCATEL130:
              activeMonitor = MonitorSetC.getControl(domainGuid);
              break;
            case EProtocol.PHONE_TOKEN:
              // When no contact is loaded, the contact GUID and user name are passed as empty
              // strings, so the device alone identifies the monitor.
              activeMonitor = GetPhoneTokenMonitor(domainGuid, currentContact == null ? "" : currentContact.Guid, currentContact == null ? "" : UserName, device.Guid, deviceNumber, where);
              break;
            default:
              activeMonitor = null;
              break;
          }
        }
        catch (Exception e)
        {
          res.ErrorMessage = TWS_Constants.EError.BASE_EXCEPTION.ToString();
          TWS_Logger.ClTrace.WriteLine("TWS_ToolkitWebSvc InitDeviceContext e.Message={0}", e.Message);
        }
      }
      else
      {
        res.ErrorMessage = TWS_Constants.EError.DEVICE_NOT_FOUND.ToString();
      }
      // Set even when the device is not found, so a later InitContext on this instance returns at
      // once.
      ContextLoaded = true;

      // The log line shows the monitor type and class when a monitor was chosen, and otherwise KO
      // followed by the error text.
      CLogger.Debug("INT/INIT_Device_Context: dom.case - user:{0} device:{1}  loc:{2} <-> userFound: {3} monitor:{4}",
        domainGuid, deviceNumber, where.ToString(),
        userFound != null ? "Yes" : "No",
        activeMonitor != null ? activeMonitor.MonitorType.ToString() + " (" + activeMonitor.GetType().ToString() : "KO " + res.ErrorMessage);

      return res;
    }

    public string GetClientIpAddress0()
    {
      // Reads the caller's address from the remote endpoint property of the current WCF message,
      // so this only works inside a service operation.
      string pepe = (OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty).Address;

      // Only an address starting with the IPv6 loopback text is resolved further; any other
      // address is returned as received.
      if (pepe.IndexOf("::1") == 0)
      {
        IPAddress[] addr = System.Net.Dns.GetHostAddresses(pepe);
        for (int c = 0; c < addr.Length; c++)
        {
          // Returns the first resolved address whose text contains a dot, which is an IPv4 form;
          // if none has one, the original loopback text is returned.
          if (addr[c].ToString().IndexOf(".") > -1)
          {
            return addr[c].ToString();
          }
        }
        return pepe;
      }
      return pepe;
    }
  }
}
