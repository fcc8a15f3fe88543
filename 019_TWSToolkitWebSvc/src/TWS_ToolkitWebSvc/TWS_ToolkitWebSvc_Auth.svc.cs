/*
 * Declares an empty class deriving from TWS_ToolkitWebSvc and listing IToolkitWebSvc, so all its
 * members come from the base class.
 */
using System.Runtime.Serialization.Json;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Net.Http;
using System.Web.Script.Serialization;
using System.ServiceModel;

using Newtonsoft.Json;

using TWS;
using TWS.DataStore;

namespace TWS_ToolkitWebSvc
{
    public class TWS_ToolkitWebSvc_Auth : TWS_ToolkitWebSvc, IToolkitWebSvc
    {
    }
}
