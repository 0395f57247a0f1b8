/*
 * Wraps a service proxy together with the channel factory that made it, so a using block closes
 * the connection when done. The two XML properties read the last request and response text from a
 * CDInspectorBehavior on the factory's endpoint, copy it onto the factory and return it.
 */
using System;
using FensaLor.Common.WebService;

namespace FensaLor.Common
{
    /// <summary>
    /// A channel connected to a service
    /// </summary>
    /// <remarks>
    /// It implements Disposable, which will close the channel
    /// </remarks>
    /// <typeparam name="TService"></typeparam>
    public class CDWcfChannel<TService> : IDisposable
    {
        public TService Service { get; private set; }
        internal CDChannelFactory<TService> ChannelFactory { get; private set; }
        public string LastRequestXml
        {
            get
            {
                var monitorBehavior = ChannelFactory.Endpoint.Behaviors.Find<CDInspectorBehavior>();

                // Null when no CDInspectorBehavior is attached; otherwise the value is also stored
                // on the factory before being returned.
                return monitorBehavior == null ? null : (ChannelFactory.LastRequestXml = monitorBehavior.LastRequestXML);
            }
        }
        public string LastResponseXml
        {
            get
            {
                var monitorBehavior = ChannelFactory.Endpoint.Behaviors.Find<CDInspectorBehavior>();

                return monitorBehavior == null ? null : (ChannelFactory.LastResponseXml = monitorBehavior.LastResponseXML);
            }
        }

        public CDWcfChannel(TService service, CDChannelFactory<TService> channelFactory)
        {
            Service = service;
            ChannelFactory = channelFactory;
        }

        public void Dispose()
        {
            // Closing comes first; if Close throws, the exception leaves Dispose before Service is
            // cleared.
            DisposeChannel();
            if (Service != null && !Service.Equals(default(TService)))
            {
                Service = default(TService);
            }
        }
        /// <summary>
        /// defensive close of a WCF connexion
        /// aborts it if the Close fails
        /// </summary>
        public void DisposeChannel()
        {
            bool closeSucceeded = false;
            try
            {
                ChannelFactory.Close();

                // Set only after Close returns, so the finally block can tell success from failure
                // without catching. On failure Abort releases the factory, and the original
                // exception still propagates.
                closeSucceeded = true; 
            }
            finally
            {
                if (!closeSucceeded)
                {
                    ChannelFactory.Abort();
                }
            }
        }
    }
}
