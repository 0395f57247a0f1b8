/*
 * A WCF channel factory for a service contract that adds two settable properties for the raw XML
 * of the last request and the last response; nothing here sets them.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace FensaLor.Common
{
    public class CDChannelFactory<TService> : ChannelFactory<TService>
    {
        public CDChannelFactory(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public string LastRequestXml { get; set; }

        public string LastResponseXml { get; set; }
    }
}
