// The client of the V4 rules service (/tws/TWS_RulesWebSvc/TWS_RulesWebSvc.asmx, an ASMX service: SOAP 1.1, XML
// serializer, namespace http://tempuri.org/), with only the operations the V3 rules service calls.
namespace TWS_RulesWebSvc_V4
{
    using TWS_Constants;
    using TWS_Database;

    /// <summary>
    /// The tempuri namespace and the bare SOAP actions match the way an ASMX service names its
    /// operations. A mismatch would make the server reject or misroute the calls.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://tempuri.org/", ConfigurationName = "TWS_RulesWebSvc_V4.RulesServiceSoap")]
    public interface RulesServiceSoap
    {
        /// <summary>
        /// XmlSerializerFormat makes WCF use XmlSerializer, so CRule and CResult travel as their
        /// public read/write members, as the ASMX side expects. ReplyAction "*" accepts any reply
        /// action.
        /// </summary>
        [System.ServiceModel.XmlSerializerFormatAttribute]
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/TWS_GetAdminRules", ReplyAction = "*")]
        CResult<CRule[]> TWS_GetAdminRules(string applicationShortName, string guidToken, string guidDomain);

        /// <summary>
        /// Saves one rule together with the CMiniData list passed as whosGuid, and gets a rule
        /// array back inside the result.
        /// </summary>
        [System.ServiceModel.XmlSerializerFormatAttribute]
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/TWS_SaveAdminRule", ReplyAction = "*")]
        CResult<CRule[]> TWS_SaveAdminRule(string applicationShortName, string guidToken, CRule rule, CMiniData[] whosGuid);

        /// <summary>
        /// Deletes the rule identified by its domain guid and rule guid.
        /// </summary>
        [System.ServiceModel.XmlSerializerFormatAttribute]
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/TWS_DeleteAdminRule", ReplyAction = "*")]
        CResult<CRule[]> TWS_DeleteAdminRule(string applicationShortName, string guidToken, string guidDomain, string guidRule);

        /// <summary>
        /// Sets a rule's activation state to the given ERuleActivationState value.
        /// </summary>
        [System.ServiceModel.XmlSerializerFormatAttribute]
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/TWS_SetAdminActivationState", ReplyAction = "*")]
        CResult<CRule[]> TWS_SetAdminActivationState(string applicationShortName, string guidToken, string guidDomain, string guidRule, ERuleActivationState state);
    }

    /// <summary>
    /// Each method only relays to the channel. Faults and communication failures reach the caller
    /// as WCF exceptions.
    /// </summary>
    public class RulesServiceClient : System.ServiceModel.ClientBase<RulesServiceSoap>, RulesServiceSoap
    {
        /// <summary>
        /// The binding must be a SOAP 1.1 binding such as basicHttpBinding to talk to this ASMX
        /// service.
        /// </summary>
        public RulesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public CResult<CRule[]> TWS_GetAdminRules(string applicationShortName, string guidToken, string guidDomain)
        {
            return base.Channel.TWS_GetAdminRules(applicationShortName, guidToken, guidDomain);
        }

        public CResult<CRule[]> TWS_SaveAdminRule(string applicationShortName, string guidToken, CRule rule, CMiniData[] whosGuid)
        {
            return base.Channel.TWS_SaveAdminRule(applicationShortName, guidToken, rule, whosGuid);
        }

        public CResult<CRule[]> TWS_DeleteAdminRule(string applicationShortName, string guidToken, string guidDomain, string guidRule)
        {
            return base.Channel.TWS_DeleteAdminRule(applicationShortName, guidToken, guidDomain, guidRule);
        }

        public CResult<CRule[]> TWS_SetAdminActivationState(string applicationShortName, string guidToken, string guidDomain, string guidRule, ERuleActivationState state)
        {
            return base.Channel.TWS_SetAdminActivationState(applicationShortName, guidToken, guidDomain, guidRule, state);
        }
    }
}
