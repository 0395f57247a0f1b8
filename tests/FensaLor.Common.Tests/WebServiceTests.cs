/*
 * Jobs 20, 22 and 23: an in-process WCF service on 127.0.0.1, called through the libraries'
 * channel, inspector, credentials and SOAP logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web.Services;
using System.Web.Services.Protocols;
using FensaLor.Common.WebService;
using Xunit;
using Xunit.Abstractions;

// Under Mono, the first ASMX client call puts System.Web's configuration in place of the
// App.config for the rest of the process, so these tests run alone and after all the others.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("FensaLor.Common.Tests.WebServiceTestsLast", "FensaLor.Common.Tests")]

namespace FensaLor.Common.Tests
{
    public class WebServiceTestsLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // OrderBy on a bool key puts false before true and is stable, so collections whose
            // display name contains "WebServiceTests" run last and the others keep their relative
            // order.
            return testCollections.OrderBy(c => c.DisplayName.Contains(nameof(WebServiceTests)));
        }
    }

    [ServiceContract]
    public interface IEcho
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEcho
    {
        /// <summary>
        /// Static, so the values persist after the call returns and the tests can read them; each
        /// call overwrites both, which is one reason the tests must not run in parallel.
        /// </summary>
        public static string Username;
        public static string Password;

        public string Echo(string text)
        {
            // The raw HTTP request headers are read because the credentials are expected as HTTP
            // headers, not SOAP headers.
            var request = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
            // The header indexer gives null when the header is absent, which the test for a null
            // password relies on.
            Username = request.Headers["username"];
            Password = request.Headers["password"];
            // The prefix lets a test tell the service's reply apart from its own input.
            return "echo:" + text;
        }
    }

    public class EchoClient : ClientBase<IEcho>, IEcho
    {
        /// <summary>
        /// The binding must match the host's BasicHttpBinding, or the call fails.
        /// </summary>
        public EchoClient(string url) : base(new BasicHttpBinding(), new EndpointAddress(url))
        {
        }

        public string Echo(string text)
        {
            return Channel.Echo(text);
        }
    }

    [WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class EchoAsmxProxy : SoapHttpClientProtocol
    {
        public const string LogFile = "soap-message-log.txt";

        /// <summary>
        /// The action matches the WCF default for this contract (namespace, contract name,
        /// operation name), so the ASMX-style proxy can call the WCF endpoint.
        /// </summary>
        [CDSoapMessageLogger(Filename = LogFile)]
        [SoapDocumentMethod("http://tempuri.org/IEcho/Echo")]
        public string Echo(string text)
        {
            // Invoke returns an array of outputs; element 0 holds the return value.
            return (string)Invoke("Echo", new object[] { text })[0];
        }
    }

    public class FaultedFactory : ChannelFactory<IEcho>
    {
        public FaultedFactory() : base(new BasicHttpBinding(), new EndpointAddress("http://localhost/"))
        {
            // Faulting it at once gives a factory in the Faulted state without ever contacting the
            // endpoint address.
            Fault();
        }
    }

    public class EchoHostFixture : IDisposable
    {
        public readonly string Url;
        private readonly ServiceHost _host;

        public EchoHostFixture()
        {
            // Port 0 asks the system for any free loopback port; the listener is stopped only to
            // release that port so the service host can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/echo";
            listener.Stop();
            _host = new ServiceHost(typeof(EchoService));
            _host.AddServiceEndpoint(typeof(IEcho), new BasicHttpBinding(), Url);
            _host.Open();
        }

        public void Dispose()
        {
            // xUnit disposes the fixture once, after every test in the class has run.
            _host.Close();
        }
    }

    public class WebServiceTests : IClassFixture<EchoHostFixture>
    {
        private readonly string _url;

        public WebServiceTests(EchoHostFixture fixture)
        {
            _url = fixture.Url;
        }

        [Fact]
        public void WcfChannelCapturesRequestAndResponse()
        {
            // The test expects the channel to record the last request and response XML, to share
            // them with the factory, and to close the factory when disposed.
            var factory = new CDChannelFactory<IEcho>(new BasicHttpBinding(), new EndpointAddress(_url));
            factory.Endpoint.Behaviors.Add(new CDInspectorBehavior());
            using (var channel = new CDWcfChannel<IEcho>(factory.CreateChannel(), factory))
            {
                Assert.Equal("echo:hello", channel.Service.Echo("hello"));
                Assert.Contains("<text>hello</text>", channel.LastRequestXml);
                Assert.Contains("echo:hello", channel.LastResponseXml);
                Assert.Equal(channel.LastRequestXml, factory.LastRequestXml);
                Assert.Equal(channel.LastResponseXml, factory.LastResponseXml);
            }
            Assert.Equal(CommunicationState.Closed, factory.State);
        }

        [Fact]
        public void CallsWithAuthSendTheHeadersAndCloseSafely()
        {
            var proxy = new EchoClient(_url);
            // CallWithAuth returns whatever the delegate returns.
            Assert.Equal("echo:a", proxy.CallWithAuth(() => proxy.Echo("a"), "alice", "pw1"));
            Assert.Equal("alice", EchoService.Username);
            Assert.Equal("pw1", EchoService.Password);

            proxy.CallWithAuthAction(() => proxy.Echo("b"), "bob", "pw2");
            Assert.Equal("bob", EchoService.Username);
            Assert.Equal("pw2", EchoService.Password);

            // The test expects no username header to be sent when the password is null.
            proxy.CallWithAuth(() => proxy.Echo("c"), "carol", null);
            Assert.Null(EchoService.Username);

            proxy.SafelyCloseConnection();
            Assert.Equal(CommunicationState.Closed, proxy.State);

            var faulted = new FaultedFactory();
            // The test expects the close to throw on a faulted factory yet still leave it Closed.
            Assert.Throws<CommunicationObjectFaultedException>(() => faulted.SafelyCloseConnection());
            Assert.Equal(CommunicationState.Closed, faulted.State);
        }

        [Fact]
        public void SoapMessageLoggerAppendsRequestAndResponse()
        {
            // File.Delete does not throw for a missing file; clearing the log ensures the asserts
            // only see this call.
            File.Delete(EchoAsmxProxy.LogFile);
            var proxy = new EchoAsmxProxy { Url = _url };
            Assert.Equal("echo:logged", proxy.Echo("logged"));

            var log = File.ReadAllText(EchoAsmxProxy.LogFile);
            Assert.Contains("<text>logged</text>", log);
            // WCF wraps the return value in an element named after the operation plus "Result".
            Assert.Contains("<EchoResult>echo:logged</EchoResult>", log);
        }
    }
}
