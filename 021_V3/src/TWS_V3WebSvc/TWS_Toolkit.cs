using System.ServiceModel;
using System.Xml;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_Logger;
using TWS_ToolkitWebSvcV5;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// TWS_Toolkit class
    /// </summary>
    [System.Web.Services.WebService(Namespace = "http://www.vendor.example")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TWS_Toolkit : System.Web.Services.WebService
    {

        TWS_ToolkitWebSvcV5.ToolkitWebSvcClient _toolkitClient;

        public TWS_Toolkit()
        {
            CFactory.Init();
            try
            {
                BasicHttpBinding b = new BasicHttpBinding();
                b.MaxBufferSize = int.MaxValue;
                b.MaxReceivedMessageSize = int.MaxValue;
                b.MaxBufferPoolSize = int.MaxValue;
                b.ReaderQuotas = new XmlDictionaryReaderQuotas();
                b.ReaderQuotas.MaxArrayLength = int.MaxValue;
                b.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                b.ReaderQuotas.MaxDepth = int.MaxValue;
                b.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                b.ReaderQuotas.MaxStringContentLength = int.MaxValue;

                EndpointAddress adr = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName._TWS_WCFUSER.ToString()].ToString() + "/tws/tws_toolkitwebsvc/tws_toolkitwebsvc.svc");
                _toolkitClient = new ToolkitWebSvcClient(b, adr);
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
            }

        }

        #region Publics

        ///  <summary>
        ///  <para>
        ///  Method starts monitoring call for the given session. All call on the device was bypass to the application if the call is current wait return, evolve into active call.
        ///  </para>
        ///  <para>
        ///  On a phono, the driver listen all event return by the device. One another application want monitoring on the sane device famylet (communication port of the device), the driver returns error code.
        ///  </para>
        ///  </summary>
        ///
        ///  <param name="tokenGuid">String the token of the session used for the operation</param>
        ///  <param name="szApp">String the short name of the application used for colored specific traces.</param>
        ///  <param name="szDevice">String the device to monitor, return by GetDevicesList method.</param>
        ///  
        ///  <returns>
        ///                     0    : success monitoring.
        ///                     -10 : invalid token Guid.
        ///                     -12 : invalid parameter.
        ///                     -20 : device is not exist.
        ///                     -50 : the device in access by another application. driver can be un monitor mode any moment.
        ///                     -100 : bad return from driver.
        ///                  
        ///  </returns>
        [System.Web.Services.WebMethod]
        public int TWS_WebStartMonitor(string tokenGuid, string szApp, string szDevice)
        {
            try
            {
                return _toolkitClient.TWS_WebStartMonitor(tokenGuid, szApp, szDevice);
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -100;
            }
        }
        [System.Web.Services.WebMethod]
        public int EvriTia(string tokenGuid, string szDevice, string szTo)
        {
            try
            {
                return _toolkitClient.EvriTia(tokenGuid, szDevice, szTo);
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -100;
            }
        }
        [System.Web.Services.WebMethod]
        public int EvriTiaByDefaultDevice(string tokenGuid, string szTo)
        {
            try
            {
                return _toolkitClient.EvriTiaByDefaultDevice(tokenGuid, szTo);
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -100;
            }
        }

        [System.Web.Services.WebMethod(Description = "Return provider state")]
        public CProviderInfos[] TWS_GetProvidersState(string domainGuid, EProtocol protocol)
        {
            try
            {
                return _toolkitClient.TWS_GetProvidersState(domainGuid, protocol);
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }

        }
        [System.Web.Services.WebMethod(Description = "Return provider state")]
        public CDeviceInfos[] TWS_GetDevicesState(string domainGuid, EProtocol protocol, string firstNumber, string lastNumber)
        {
            try
            {
                return _toolkitClient.TWS_GetDevicesState(domainGuid, protocol, firstNumber, lastNumber);
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }

        }

        /// <summary>
        /// This method starts a syslog device trace service.
        /// </summary>
        /// <param name="domainGuid">the domain id</param>
        /// <param name="protocol"> the protocol</param>
        /// <param name="Ip">the address of the syslog</param>
        /// <returns>
        /// 0    : success,
        /// -10 : error
        /// </returns> 
        [System.Web.Services.WebMethod(Description = "Start syslog trace service")]
        public int TWS_StartSysLog(string domainGuid, string protocol, string Ip)
        {
            try
            {
                _toolkitClient.TWS_StartSysLog(domainGuid, protocol, Ip);
                return 0;
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -10;
            }
        }

        /// <summary>
        /// This method stops a syslog device trace service.
        /// </summary>
        /// <param name="domainGuid">the domain id</param>
        /// <param name="protocol"> the protocol</param>
        /// <returns>
        /// 0    : success,
        /// -10 : error
        /// </returns> 
        [System.Web.Services.WebMethod(Description = "Stop syslog trace service")]
        public int TWS_StopSysLog(string domainGuid, string protocol)
        {
            try
            {
                _toolkitClient.TWS_StopSysLog(domainGuid, protocol);
                return 0;
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -10;
            }
        }

        [System.Web.Services.WebMethod(Description = "Start pdu trace service")]
        public int TWS_StartPduTrace(string domainGuid, string protocol, string device)
        {
            try
            {
                _toolkitClient.TWS_StartPduTrace(domainGuid, protocol, device);
                return 0;
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -10;
            }
        }

        [System.Web.Services.WebMethod(Description = "Stop pdu trace service")]
        public int TWS_StopPduTrace(string domainGuid, string protocol)
        {
            try
            {
                _toolkitClient.TWS_StopPduTrace(domainGuid, protocol);
                return 0;
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
                return -10;
            }
        }

        #endregion

    }

}
