// Stand-in for the product's V4 directory WCF service (/tws/tws_directorywebsvc/tws_directorywebsvc.svc), another
// service that is not in this source, as far as the V3 generic service (021) calls it: its contract is the
// client's (021_V3/src/TWS_DirectoryWebSvc_V4), each operation doing what 011's TWS_DirectoryWebApiController does
// under the same name, through the contacts controller (the directory's reader, the results of the last syncs).
using System.ServiceModel;
using TWS_Context;
using TWS_Database;

namespace TWS_DirectoryWebSvc
{
    [ServiceContract(Namespace = "http://telvirex.fr", Name = "IDirectoryService")]
    public interface IDirectoryService
    {
        [OperationContract]
        CResult TWS_SyncDirectory(string guidDirectory);

        [OperationContract]
        CSyncResult[] TWS_GetSyncsResults();
    }

    /// <summary>
    /// An error reaches the client as a fault.
    /// </summary>
    public class DirectoryService : IDirectoryService
    {
        public CResult TWS_SyncDirectory(string guidDirectory) => CContext.Controllers.Contacts.SyncDirectory(guidDirectory);

        public CSyncResult[] TWS_GetSyncsResults() => CContext.Controllers.Contacts.GetSyncsResults();
    }
}
