/*
 * Calls a one-operation service through CDChannelFactory, CDInspectorBehavior and CDWcfChannel,
 * and prints the reply and the SOAP text captured on the way. The service runs in-process on
 * 127.0.0.1, standing in for the remote service a caller would reach.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using FensaLor.Common;
using FensaLor.Common.WebService;

namespace FensaLor.Common.Example
{
    [ServiceContract]
    public interface IGreeting
    {
        [OperationContract]
        string Greet(string text);
    }

    public class GreetingService : IGreeting
    {
        public string Greet(string text)
        {
            return "Hello, " + text;
        }
    }

    public class Program
    {
        public static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/greeting";
            listener.Stop();

            var host = new ServiceHost(typeof(GreetingService));
            host.AddServiceEndpoint(typeof(IGreeting), new BasicHttpBinding(), url);
            host.Open();

            var factory = new CDChannelFactory<IGreeting>(new BasicHttpBinding(), new EndpointAddress(url));
            factory.Endpoint.Behaviors.Add(new CDInspectorBehavior());
            using (var channel = new CDWcfChannel<IGreeting>(factory.CreateChannel(), factory))
            {
                Console.WriteLine("Reply: " + channel.Service.Greet(string.Join(" ", args)));
                Console.WriteLine("LastRequestXml:");
                Console.WriteLine(channel.LastRequestXml);
                Console.WriteLine("LastResponseXml:");
                Console.WriteLine(channel.LastResponseXml);
            }

            host.Close();
        }
    }
}
