/*
 * Serves V3-shaped authorization data while working on V4 records. Reads go to the local database
 * or authorization controller and pass through CDataConverter to V3 types. Additions are turned
 * into V4 records and sent to the remote admin service, whereas removals use the local controller.
 * The constructor sets up the admin client with unlimited message and object-graph limits, plus
 * the converter. It has no try, so a failure there aborts the request. Int-returning methods give
 * -10 when an exception is caught, and array-returning ones give null.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Web.Services;
using System.Xml;
using TWS_AdminWebSvcV5;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_Logger;
using V3;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Description résumée de TWS_Authorizations
    /// </summary>
    [WebService(Namespace = "http://telvirex.fr/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TWS_AuthorizationsWebSvc : System.Web.Services.WebService
    {
        /// <summary>
        /// Client to the admin service on localhost; in this class it is used only to add
        /// authorizations.
        /// </summary>
        private AdminServiceClient _adminClient;
        /// <summary>
        /// Converts between V4 database records and the V3 contract types returned by every reading
        /// method here.
        /// </summary>
        private CDataConverter _dataConverter;

        public TWS_AuthorizationsWebSvc()
        {
            // Called before the binding is built; it has no try, so an exception from it or from
            // the setup below fails the whole request.
            CFactory.Init();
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
            // Port is taken from CContext.Ports by the enum member's name.
            var adminEndPoint = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName.Tws_AdminWebSvc.ToString()] + "/tws/tws_adminwebsvc/tws_adminwebsvc.svc");
            _adminClient = new AdminServiceClient(httpBinding, adminEndPoint);
            // Each contract operation gets MaxItemsInObjectGraph raised to int.MaxValue so large
            // authorization arrays are not rejected by the serializer. An operation without that
            // behavior is logged and left at its default.
            foreach (System.ServiceModel.Description.OperationDescription op in _adminClient.Endpoint.Contract.Operations)
            {
                var dataContractBehavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>() as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null) dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                else CLogger.Error("Behavior 'DataContractSerializerOperationBehavior' is null in TWS_AuthorizationsWebSvc.asmx");
            }
            _dataConverter = new CDataConverter();
        }

        [WebMethod(Description = "Get all authorizations")]
        public V3.CAuthorization[] TWS_GetAllAuthorizations()
        {
            try
            {
                // Loads the whole authorization table into memory before conversion, so the result
                // grows with every stored row.
                var authorizations = CContext.Database.Queryable<TWS_Database.CAuthorization>().ToArray();
                return _dataConverter.FromV4ToV3<V3.CAuthorization>(authorizations);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod(Description = "Clear authorizations cache")]
        public Int32 TWS_ClearAuthorizationsCache()
        {
            try
            {
                // Returns 0 whenever the controller call does not throw.
                CContext.Controllers.Authorizations.ClearAuthorizationsCache();
                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public string[] TWS_GetAuthorizedSomethingsGuidsByUser(string guidUser, EGuidType guidSomethingsType)
        { 
            try
            {
                // The controller's array is returned unchanged; only an exception turns it into
                // null.
                return CContext.Controllers.Authorizations.GetAuthorizedSomethingsGuidsByUser(guidUser, guidSomethingsType);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }


        [WebMethod(Description = "DON'T USE THIS METHOD UNLESS YOU KNOW WHAT YOU ARE DOING.<br />" +
                                 "(GuidType : 0 -> USER , 1 -> GROUP , 2 -> APPLICATION , 3 -> DIRECTORY , 4 -> DEVICE , 5 -> INTERCOMGROUP , 6 -> PHONEQUEUE)")]
        public int TWS_AddAuthorizedSomeoneToSomething(string guidSomeone, EGuidType guidSomeoneType, string guidSomething, EGuidType guidSomethingType)
        {
            try
            {
                // Wraps the single guid in a one-element array so it shares the conversion of the
                // plural method. The admin service's return code is passed back unchanged.
                TWS_Database.CAuthorization[] authorizations = _dataConverter.FromAuthorizationsV3ToV4(new string[] { guidSomeone }, guidSomeoneType, guidSomething, guidSomethingType); 
                return _adminClient.TWS_AddAuthorizations(authorizations);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public int TWS_AddAuthorizedSomeonesToSomething(string[] guidsSomeones, EGuidType guidSomeoneType, string guidSomething, EGuidType guidSomethingType)
        {
            try
            {
                // All guids share one type and one target, and the converted records go to the
                // admin service in a single call whose return code is passed through.
                TWS_Database.CAuthorization[] authorizations = _dataConverter.FromAuthorizationsV3ToV4(guidsSomeones, guidSomeoneType, guidSomething, guidSomethingType);

                return _adminClient.TWS_AddAuthorizations(authorizations);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public int TWS_RemoveAuthorizedSomeonesToSomething(string[] guidsSomeones, string guidSomething, EGuidType guidSomethingType)
        {
            try
            {
                // Removal skips the admin service and uses the local controller, so no someone
                // type is needed.
                var result = CContext.Controllers.Authorizations.RemoveAuthorizations(guidsSomeones, guidSomething, guidSomethingType);
                // Maps the controller result to 0 when Ok and -1 otherwise, with -10 kept for
                // exceptions.
                return result.Ok ? 0 : -1;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        [WebMethod]
        public V3.CMiniAuthorization[] TWS_GetMiniAuthorizations(string guidDomain, EGuidType[] guidTypes, string guidApplication)
        {
            try
            {
                // Mini data for the requested types in the domain is converted, then sorted by
                // Label so callers get an alphabetical list.
                var miniDatas = CContext.Controllers.Admin.GetMiniDataByDomain(guidTypes, guidDomain);
                var miniAuthorizations = _dataConverter.FromV4ToV3<V3.CMiniAuthorization>(miniDatas).OrderBy(x => x.Label).ToArray();
                return miniAuthorizations;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public V3.CMiniAuthorization[] TWS_GetMiniAuthorizationsWhoEffective(string guidDomain, EGuidType[] guidWhoTypes, string guidWhat, EGuidType guidWhatType)
        {
            try
            {
                // Finds who holds an authorization on the target, limited to guidWhoTypes within
                // guidDomain. The controller takes the target type before its guid, the reverse of
                // this method's parameter order, and the result is not sorted.
                var authorizations = CContext.Controllers.Authorizations.GetAuthorizedMiniDataBySomething(guidWhatType, guidWhat, guidWhoTypes, guidDomain);
                return _dataConverter.FromV4ToV3<V3.CMiniAuthorization>(authorizations);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }
    }



}
