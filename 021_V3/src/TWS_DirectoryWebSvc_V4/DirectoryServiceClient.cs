// The client of the V4 directory service (/tws/tws_directorywebsvc/tws_directorywebsvc.svc, WCF, basicHttpBinding),
// with only the operations the V3 generic service calls.
namespace TWS_DirectoryWebSvc_V4
{
    using TWS_Database;

    /// <summary>
    /// The namespace and action strings must match the server's exactly for WCF to route each call
    /// to the right operation.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://telvirex.fr", ConfigurationName = "TWS_DirectoryWebSvc_V4.IDirectoryService")]
    public interface IDirectoryService
    {
        /// <summary>
        /// Asks the service to synchronise the one directory named by its guid, and returns the
        /// service's CResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://telvirex.fr/IDirectoryService/TWS_SyncDirectory", ReplyAction = "http://telvirex.fr/IDirectoryService/TWS_SyncDirectoryResponse")]
        CResult TWS_SyncDirectory(string guidDirectory);

        /// <summary>
        /// Returns the service's synchronisation results.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://telvirex.fr/IDirectoryService/TWS_GetSyncsResults", ReplyAction = "http://telvirex.fr/IDirectoryService/TWS_GetSyncsResultsResponse")]
        CSyncResult[] TWS_GetSyncsResults();
    }

    /// <summary>
    /// Each method relays to the channel that ClientBase opens from the binding and address given
    /// to the constructor. No configuration endpoint is looked up by name.
    /// </summary>
    public class DirectoryServiceClient : System.ServiceModel.ClientBase<IDirectoryService>, IDirectoryService
    {
        public DirectoryServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public CResult TWS_SyncDirectory(string guidDirectory)
        {
            return base.Channel.TWS_SyncDirectory(guidDirectory);
        }

        public CSyncResult[] TWS_GetSyncsResults()
        {
            return base.Channel.TWS_GetSyncsResults();
        }
    }
}
