/*
 * Extension methods for WCF client proxies: two run a caller's call with username and password
 * HTTP headers attached, and one closes a communication object, falling back to Abort. The call
 * must go through the same proxy inside the delegate, because the headers live on the operation
 * context scoped to that proxy's channel.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace FensaLor.Common
{
    /// <summary>
    /// Common extension for WCF client
    /// </summary>
    public static class CDWebServiceExtension
    {
        /// <summary>
        /// Connexion with authentication for a ISMS
        /// </summary>
        /// <typeparam name="TChannel"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="proxy"></param>
        /// <param name="func"></param>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static TResult CallWithAuth<TChannel, TResult>(this ClientBase<TChannel> proxy, Func<TResult> func, string user, string pwd) where TChannel : class
        {
            // The scope makes OperationContext.Current refer to this proxy's channel until it is
            // disposed, so message properties added below apply to calls made inside func.
            using (new OperationContextScope(proxy.InnerChannel))
            {
                var httpRequestProperty = new HttpRequestMessageProperty();
                // With a missing user or password the property is still attached, only without the
                // two headers.
                if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pwd))
                {
                    httpRequestProperty.Headers.Add("username", user);
                    httpRequestProperty.Headers.Add("password", pwd);
                }

                // Each call opens a fresh scope, so this property name does not collide with one
                // added by an earlier call.
                OperationContext.Current.OutgoingMessageProperties.Add(HttpRequestMessageProperty.Name, httpRequestProperty);

                return func();
            }
        }
        /// <summary>
        /// Connexion with authentication for a NON ISMS
        /// </summary>
        /// <typeparam name="TChannel"></typeparam>
        /// <param name="func"></param>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        public static void CallWithAuthAction<TChannel>(this ClientBase<TChannel> proxy, Action func, string user, string pwd) where TChannel : class
        {
            using (new OperationContextScope(proxy.InnerChannel))
            {
                var httpRequestProperty = new HttpRequestMessageProperty();
                // Unlike CallWithAuth, the headers are also skipped when the proxy's client
                // credentials or the factory's credentials are null.
                if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pwd) && proxy.ClientCredentials != null && proxy.ChannelFactory.Credentials != null)
                {
                    httpRequestProperty.Headers.Add("username", user);
                    httpRequestProperty.Headers.Add("password", pwd);
                }

                OperationContext.Current.OutgoingMessageProperties.Add(HttpRequestMessageProperty.Name, httpRequestProperty);

                func();
            }
        }

        /// <summary>
        /// defensive close of a WCF connexion
        /// aborts it if the Close fails
        /// </summary>
        public static void SafelyCloseConnection(this ICommunicationObject objectToClose)
        {
            bool closeSucceeded = false;
            try
            {
                // Close fails on a faulted object; Abort then tears it down, and the exception
                // from Close still reaches the caller, since nothing is caught.
                objectToClose.Close();

                closeSucceeded = true;
            }
            finally
            {
                if (!closeSucceeded)
                {
                    objectToClose.Abort();
                }
            }
        }
    }
}
