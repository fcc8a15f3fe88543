using System.ServiceProcess;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// A Windows service of the product and its status (TWS_GenericWebSvc's service control).
    /// </summary>
    public class CService
    {
        public string ServiceName { get; set; }
        public ServiceControllerStatus Status { get; set; }

        public CService() { }

        public CService(string serviceName, ServiceControllerStatus status)
        {
            ServiceName = serviceName;
            Status = status;
        }
    }
}
