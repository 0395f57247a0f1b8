/*
 * A WCF client message inspector that keeps the text of the last request and reply; the client
 * runtime calls BeforeSendRequest before sending and AfterReceiveReply once the reply arrives.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace FensaLor.Common.WebService
{
    public class MyMessageInspector : IClientMessageInspector
    {
        /// <summary>
        /// Sent request( HTTP -> XML)
        /// </summary>
        public string LastRequestXML { get; private set; }

        /// <summary>
        /// Response request(XML -> HTTP)
        /// </summary>
        public string LastResponseXML { get; private set; }

        /// <summary>
        /// Message in reponse
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            // Each reply overwrites the previous text, so one inspector shared by several calls
            // holds only the latest.
            LastResponseXML = reply.ToString();
        }

        /// <summary>
        /// Message to send
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            LastRequestXML = request != null ? request.ToString() : null;
            // The request is returned as the correlation state that WCF passes to
            // AfterReceiveReply.
            return request;
        }
    }
}
