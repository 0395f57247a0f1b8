/*
 * A WCF endpoint behavior that adds a MyMessageInspector to a client endpoint and gives the text of
 * the last request and reply that inspector saw.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace FensaLor.Common.WebService
{
    public class CDInspectorBehavior : IEndpointBehavior
    {
        private readonly MyMessageInspector _inspector = new MyMessageInspector();

        /// <summary>
        /// Sent request( HTTP -> XML)
        /// </summary>
        public string LastRequestXML
        {
            get { return _inspector.LastRequestXML; }
        }

        /// <summary>
        /// Response request(XML -> HTTP)
        /// </summary>
        public string LastResponseXML
        {
            get { return _inspector.LastResponseXML; }
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(_inspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
