/*
 * Groups administration calls for V3 clients: directory synchronisation, Windows service control,
 * licence queries and upload, and dialing plan export. The constructor builds local HTTP clients
 * to the admin and directory services on ports from CContext.Ports. A failure there is logged and
 * swallowed, leaving the clients null, so later calls fail inside their own try and return their
 * error code. Service start and stop only act on services whose name starts with
 * CTwsWindowsServices.SearchServiceNamePrefix, and they run under CImpersonate. TWS_SetValidUser
 * requires a session flag marking a super user before it passes credentials to CImpersonate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using System.Web;
using System.Web.Services;
using System.ServiceModel;
using TWS_AdminWebSvcV5;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_DirectoryWebSvc_V4;
using TWS_Factory;
using TWS_Logger;
using System.Xml;
using System.IO;

namespace TWS_V3WebSvc
{
    [WebService(Namespace = "http://www.telvirex.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TWS_GenericWebSvc : System.Web.Services.WebService
    {
        /// <summary>
        /// Used for remoting test, licence, dongle and dialing plan calls; null if the constructor
        /// failed.
        /// </summary>
        private TWS_AdminWebSvcV5.AdminServiceClient _adminClient;
        /// <summary>
        /// Used for directory synchronisation and its status; null if the constructor failed.
        /// </summary>
        private DirectoryServiceClient _directoryClient;
        private CDataConverter _dataConverter;

        public TWS_GenericWebSvc()
        {
            // Runs outside the try, so an exception here escapes the constructor unlogged.
            CFactory.Init();
            try
            {
                // Both clients share this binding, with every size and reader quota lifted to
                // Int32.MaxValue.
                var httpBinding = new BasicHttpBinding();
                httpBinding.MaxBufferSize = Int32.MaxValue;
                httpBinding.MaxReceivedMessageSize = 2147483647;
                httpBinding.MaxBufferPoolSize = 2147483647;
                httpBinding.ReaderQuotas = new XmlDictionaryReaderQuotas();
                httpBinding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                httpBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                var adminEndPoint = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName.Tws_AdminWebSvc.ToString()] + "/tws/tws_adminwebsvc/tws_adminwebsvc.svc");
                var directoryEndPoint = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName.Tws_DirectoryWebSvc.ToString()] + "/tws/tws_directorywebsvc/tws_directorywebsvc.svc");
                _adminClient = new AdminServiceClient(httpBinding, adminEndPoint);
                _directoryClient = new DirectoryServiceClient(httpBinding, directoryEndPoint);
                _dataConverter = new CDataConverter();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        [WebMethod(Description = "TWS_Directory - Fill or update a directory content")]
        public Int32 TWS_UpdateDirectoryContent(string directoryGuid)
        {
            try
            {
                // Returns 0 as soon as the remote call returns without an exception. Any failure,
                // including an unreachable service, gives -1.
                _directoryClient.TWS_SyncDirectory(directoryGuid);
                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return -1;
            }
        }

        [WebMethod(Description = "TWS_Directory - Import User list from external DB")]
        public Int32 TWS_ImportUser(string importUserGuid)
        {
            try
            {

                // An import is started through the same directory sync call, with the import guid
                // in place of a directory guid.
                _directoryClient.TWS_SyncDirectory(importUserGuid);
                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return -1;
            }
        }

        [WebMethod]
        public CInfosDetails[] TWS_GetInfosDirectoryUpdating()
        {
            try
            {
                // Sync results come back as V4 objects and are converted to V3 CInfosDetails.
                var infosV4 = _directoryClient.TWS_GetSyncsResults();
                return _dataConverter.FromV4ToV3<CInfosDetails>(infosV4); 
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                // On any failure the caller still gets an array: one STATUS_ERROR entry reading
                // "Server not found", whatever the actual exception was.
                var infosArray = new List<CInfosDetails>();
                var infosDetail = new CInfosDetails{ Status = EDirectoryUpdateStatus.STATUS_ERROR, ErrorMessage = "Server not found" };
                infosArray.Add(infosDetail);
                return infosArray.ToArray();
            }
        }

        [WebMethod]
        public CInfosDetails[] TWS_GetInfosImportUsersUdating()
        {
            // Import status shares the directory sync results, since imports run as directory
            // syncs.
            return TWS_GetInfosDirectoryUpdating();
        }

        [WebMethod(Description = "TWS_Services - Get TWS Services status")]
        public CService[] TWS_GetServicesStatus()
        {
            try
            {
                // Lists every Windows service on the machine and keeps those whose service name,
                // or failing that display name, starts with the prefix. A service whose internal
                // name lacks the prefix but whose display name has it is reported under its
                // display name.
                var services = ServiceController.GetServices();
                var servicesList = new List<CService>();
                foreach (var service in services)
                {
                    if (service.ServiceName.StartsWith(CTwsWindowsServices.SearchServiceNamePrefix) == true)
                    {
                        servicesList.Add(new CService(service.ServiceName, service.Status));
                    }
                    else if (service.DisplayName.StartsWith(CTwsWindowsServices.SearchServiceNamePrefix) == true)
                    {
                        servicesList.Add(new CService(service.DisplayName, service.Status));
                    }
                }
                return servicesList.ToArray();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod(Description = "TWS_Services - Start a service")]
        public Int32 TWS_StartService(CService service)
        {
            try
            {
                var services = ServiceController.GetServices();
                foreach (var tmp in services)
                {
                    // A service matches by either name, but the requested name itself must carry
                    // the prefix, so services outside the prefix are never started here. With no
                    // match, a service that is not stopped, or a failed impersonation, the method
                    // still returns 0.
                    if ((tmp.ServiceName == service.ServiceName || tmp.DisplayName == service.ServiceName) && service.ServiceName.StartsWith(CTwsWindowsServices.SearchServiceNamePrefix) == true)
                    {
                        if (tmp.Status == ServiceControllerStatus.Stopped)
                        {
                            if (CImpersonate.ImpersonateValidUser() == true)
                            {
                                // The finally restores the original identity even when Start
                                // throws; the exception then reaches the outer catch and gives
                                // -10.
                                try
                                {
                                    // Start does not wait for the service to run; Refresh only
                                    // updates this controller's cached status.
                                    tmp.Start();
                                    tmp.Refresh();
                                }
                                finally
                                {
                                    CImpersonate.UndoImpersonation();
                                }
                            }
                        }
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod(Description = "TWS_Services - Stop a service")]
        public Int32 TWS_StopService(CService service)
        {
            try
            {
                var services = ServiceController.GetServices();
                foreach (var temp in services)
                {
                    // Same matching rule as TWS_StartService. Only a Running service is stopped;
                    // any other state returns 0 without action.
                    if ((temp.ServiceName == service.ServiceName || temp.DisplayName == service.ServiceName) && service.ServiceName.StartsWith(CTwsWindowsServices.SearchServiceNamePrefix) == true)
                    {
                        if (temp.Status == ServiceControllerStatus.Running)
                        {
                            if (CImpersonate.ImpersonateValidUser() == true)
                            {
                                try
                                {
                                    temp.Stop();
                                    temp.Refresh();
                                }
                                finally
                                {
                                    CImpersonate.UndoImpersonation();
                                }
                            }
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod(Description = "TWS_Services - ", EnableSession = true)]
        public Int32 TWS_SetValidUser(string username, string password)
        {
            try
            {
                // EnableSession makes Session available here. A missing flag reads as null and
                // counts as false, and the thrown exception is caught below, so the caller gets
                // -10.
                if (!(((bool?)Session["AdminUserIsSuperUser"]) ?? false))
                    throw new CAdminAuthenticationException("TWS Admin : Authentication : Admin user is not a super user");
                // Reached only after the super-user check passes.
                CImpersonate.SetValidUser(username, password);
                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public int TWS_RemotingTest()
        {
            try
            {
                // Any failure, including a null client, gives -100 without logging.
                return _adminClient.TWS_RemotingTest();
            }
            catch (Exception)
            {
                return -100;
            }
        }

        [WebMethod]
        public int TWS_GetFreeAudioChannelLicences()
        {
            try
            {
                // Takes FreeLicenced from the first licence whose Application equals "TWS-CNF".
                // For example, entries TWS-CNV with 3 and TWS-CNF with 5 give 5. A null list or no
                // match gives 0, the same as a used-up licence.
                var result = 0;
                var licences = _adminClient.TWS_GetLicencesStatus();
                if (licences != null)
                {
                    foreach (var licence in licences)
                    {
                        if (Equals(licence.Application, "TWS-CNF"))
                        {
                            result = licence.FreeLicenced;
                            break;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public int TWS_GetFreeVideoChannelLicences()
        {
            try
            {
                // Same search as the audio count, keyed on "TWS-CNV".
                var result = 0;
                var licences = _adminClient.TWS_GetLicencesStatus();

                if (licences != null)
                {
                    foreach (var licence in licences)
                    {
                        if (Equals(licence.Application, "TWS-CNV"))
                        {
                            result = licence.FreeLicenced;
                            break;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public string TWS_GetDongleIdent()
        {
            try
            {
                return _adminClient.TWS_GetDongleIdent();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public int TWS_UploadLicenceFile()
        {
            try
            {
                // Only the first file posted with the request is read, as text, and its whole
                // content goes to the admin service, whose code is returned. With no file the
                // result is -251; on an exception it is -1.
                var files = HttpContext.Current.Request.Files;
                if (files.Count > 0)
                {
                    var sr = new StreamReader(files[0].InputStream);
                    var licenceFile = sr.ReadToEnd();
                    sr.Close();
                    return _adminClient.TWS_SaveLicenceFile(licenceFile);
                }
                return -251;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -1;
            }
        }

        [WebMethod]
        public Int32 TWS_ExportDialingPlanRules(string guidDomain, string type)
        {
            try
            {
                // Enum.Parse matches the member name case-sensitively and also accepts numeric
                // strings, even ones naming no member. A null, empty or unknown name throws and
                // yields -23.
                var usedType = (EDialingPlanRuleType)Enum.Parse(typeof(EDialingPlanRuleType), type);
                return _adminClient.TWS_ExportDialingPlanRules(guidDomain, usedType);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -23;
            }
        }

    }
}
