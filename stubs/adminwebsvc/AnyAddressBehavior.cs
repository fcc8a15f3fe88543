// Part of the administration service stand-in. Its clients reach it on two ports (settings Admin and
// Tws_AdminWebSvc), BelmeRa's on two too (_TWS_WCFUSER and BelmeRa), and the host the site makes at the first
// request knows only that request's address (Mono keeps ServiceBehaviorAttribute.AddressFilterMode without
// applying it). This behavior, named anyAddress in the site's web.config, lets each endpoint take messages
// addressed to either.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace TWS_AdminWebSvc
{
    public sealed class AnyAddressBehavior : IServiceBehavior
    {
        public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
        {
            foreach (ChannelDispatcher channel in host.ChannelDispatchers)
                foreach (EndpointDispatcher endpoint in channel.Endpoints)
                    endpoint.AddressFilter = new MatchAllMessageFilter();
        }

        public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }

        public void Validate(ServiceDescription description, ServiceHostBase host) { }
    }

    public sealed class AnyAddressElement : BehaviorExtensionElement
    {
        public override Type BehaviorType => typeof(AnyAddressBehavior);

        protected override object CreateBehavior() => new AnyAddressBehavior();
    }
}
