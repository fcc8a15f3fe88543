/*
 * Serves V3-shaped SOAP requests for user data by fetching V4 objects and converting them to their
 * V3 counterparts with CDataConverter. The profile comes from the WCF user service on localhost,
 * and contact lists come from the in-process controller in CContext. The constructor builds the
 * WCF client with every size limit set to Int32.MaxValue. If anything inside its try block fails,
 * the error is logged and the fields set after that point stay null. The web methods then catch
 * the resulting exception, log it and return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Xml;
using TWS_Factory;
using System.ServiceModel.Description;
using System.ServiceModel;
using TWS_Logger;
using TWS_Context;
using System.ServiceModel.Channels;

using V4 = TWS_Database;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Summary description for Preferences
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class RalmeVikWebSvc : System.Web.Services.WebService
    {

        BelmeRa.UserServiceClient _userClient;
        CDataConverter _dataConverter;
        public RalmeVikWebSvc()
        {
            // CFactory.Init runs outside the try block, so an exception from it escapes the
            // constructor and no instance is created.
            CFactory.Init();
            try
            {
                BasicHttpBinding b = new BasicHttpBinding();
                b.MaxBufferSize = Int32.MaxValue;
                b.MaxReceivedMessageSize = Int32.MaxValue;
                b.MaxBufferPoolSize = Int32.MaxValue;
                // A fresh quotas object replaces the defaults, so that every reader limit set
                // below is raised, not only the message-size limits.
                b.ReaderQuotas = new XmlDictionaryReaderQuotas();
                b.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                b.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                b.ReaderQuotas.MaxDepth = Int32.MaxValue;
                b.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                b.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                // The port is read from CContext.Ports, keyed by the enum member's name as a
                // string.
                EndpointAddress adr = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName._TWS_WCFUSER.ToString()].ToString() + "/tws/belmera/belmera.svc");
                _userClient = new BelmeRa.UserServiceClient(b, adr);
                // The binding quotas do not cover the serializer's object-graph limit, so it is
                // raised separately on each operation of the contract.
                foreach (OperationDescription op in _userClient.Endpoint.Contract.Operations)
                {
                    DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                    }
                    else
                    {
                        CLogger.Error("Behavior 'DataContractSerializerOperationBehavior' is null in RalmeVikWebSvc.asmx" );
                    }
                }
                _dataConverter = new CDataConverter();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }


        [WebMethod]
        public V3.CUserProfile TWS_GetUserProfileByToken(String guidToken)
        {
            try
            {
                V4.CUserProfile profile = _userClient.TWS_GetMyProfile(guidToken);
                return _dataConverter.FromV4ToV3<V3.CUserProfile>(profile);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod]
        public V3.CContactsList[] TWS_GetContactsListsNameByUser(String guidToken)
        {
            try
            {
                ICollection<V4.CContactsList> clistVoiceMail = CContext.Controllers.ContactsLists.Get(guidToken, false);
                // If Get returns null, the LINQ ToArray call throws ArgumentNullException, which
                // the catch block below turns into a null result.
                return _dataConverter.FromV4ToV3<V3.CContactsList>(clistVoiceMail.ToArray());
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
    }

}
