namespace PRIRONOR.Spectra.WebService.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml.Serialization;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.WebService.Instrument.Contracts;
    using PRIRONOR.Spectra.WebService.Instrument.Services;
    using PRIRONOR.Spectra.WebService.TwoWayChannel;
    using Xunit;

    public class WebServiceHostTests : IDisposable
    {
        private const string ClientType = "LabClient";

        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("WebServiceTestWorker");
        private readonly MultithreadedWebServiceDispatcher _dispatcher = new MultithreadedWebServiceDispatcher(1);
        private readonly SpectraInstrumentWebService _service;
        private readonly WebServiceTwoWayPortListener _listener;
        private readonly IChannelFactory<IRequestChannel> _clientFactory;
        private readonly IRequestChannel _client;

        public WebServiceHostTests()
        {
            _worker.Start();
            _service = new SpectraInstrumentWebService(_worker, new InstrumentInfo());
            _service.RegisterClientType(
                new WebServiceSessionStore<WebServiceSession>(ClientType, 1, int.MaxValue, new SessionFactory()),
                new LoginHandler());
            _dispatcher.AddServiceInterface(typeof(ISpectraInstrumentWebService), _service, _worker);
            _dispatcher.Start();

            int port = FreePort();
            _listener = new WebServiceTwoWayPortListener(_dispatcher, new ServerTcpTwoWayBinding(), "127.0.0.1", port);
            _listener.Open();

            var binding = new CustomBinding(
                new TwoWayMessageEncodingBindingElement(),
                new ClientTcpTransportBindingElement(null));
            _clientFactory = binding.BuildChannelFactory<IRequestChannel>();
            _clientFactory.Open();
            _client = _clientFactory.CreateChannel(new EndpointAddress("net.tcp://127.0.0.1:" + port));
            _client.Open();
        }

        public void Dispose()
        {
            _client.Close();
            _clientFactory.Close();
            _listener.Dispose();
            _dispatcher.Dispose();
            _service.Dispose();
            _worker.Dispose();
        }

        [Fact]
        public void ClientOpensPingsAndClosesSessionOverTcp()
        {
            var opened = Call<OpenSession, OpenSessionReply>(new OpenSession { ClientType = ClientType, ClientName = "Lims", ClientVersion = "1.0" });
            Assert.False(string.IsNullOrEmpty(opened.SessionId));

            Assert.NotNull(Call<Ping, PingReply>(new Ping()));

            Call<CloseSession, CloseSessionReply>(new CloseSession { ClientType = ClientType, SessionId = opened.SessionId });

            // The session is gone: keeping it alive now gives an UnknownSession fault.
            Message fault = Send(new KeepSessionAlive { ClientType = ClientType, SessionId = opened.SessionId });
            Assert.True(fault.IsFault);
            Assert.Contains("UnknownSession", fault.ToString());
        }

        [Fact]
        public void SecondSessionBeyondTheStoreLimitIsRefusedWithFault()
        {
            var request = new OpenSession { ClientType = ClientType, ClientName = "Lims" };
            Call<OpenSession, OpenSessionReply>(request);

            Message fault = Send(request);

            Assert.True(fault.IsFault);
            Assert.Contains("CannotOpenSessionFault", fault.ToString());
        }

        [Fact]
        public void RequestWithoutServiceMethodGetsClientFault()
        {
            Message fault = Send(new ShowLoginScreen());

            Assert.True(fault.IsFault);
            Assert.Contains("NoInterfaceForRequest", fault.ToString());
        }

        [Fact]
        public void RequestWithAnInfiniteTimeoutGetsItsReply()
        {
            var serializer = new WebServiceAnyTypeSerializer(typeof(Ping), Namespaces.DefaultNamespaceV1);
            Message message = Message.CreateMessage(TwoWayBinding.TwoWayMessageVersion, string.Empty, new Ping(), serializer);

            Message reply = _client.Request(message, TimeSpan.MaxValue);

            Assert.NotNull(reply);
            Assert.False(reply.IsFault, reply.ToString());
        }

        [Fact]
        public void AbortedChannelClosesItsConnection()
        {
            using (var closed = new System.Threading.ManualResetEvent(false))
            {
                _listener.ChannelClosed += (s, e) => closed.Set();

                _client.Abort();

                Assert.True(closed.WaitOne(5000), "the server still holds the aborted client's connection");
            }
        }

        private TReply Call<TRequest, TReply>(TRequest request)
        {
            Message reply = Send(request);
            Assert.False(reply.IsFault, reply.ToString());
            using (var reader = reply.GetReaderAtBodyContents())
            {
                return (TReply)new XmlSerializer(typeof(TReply), Namespaces.DefaultNamespaceV1).Deserialize(reader);
            }
        }

        private Message Send<TRequest>(TRequest request)
        {
            var serializer = new WebServiceAnyTypeSerializer(typeof(TRequest), Namespaces.DefaultNamespaceV1);
            Message message = Message.CreateMessage(TwoWayBinding.TwoWayMessageVersion, string.Empty, request, serializer);
            Message reply = _client.Request(message, TimeSpan.FromSeconds(10));
            Assert.NotNull(reply);
            return reply;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private class SessionFactory : IWebServiceSessionFactory
        {
            public WebServiceSession CreateWebServiceSession(string sessionId, string clientName, string clientVersion)
            {
                return new WebServiceSession(sessionId);
            }
        }

        private class LoginHandler : ISpectraLoginWebService
        {
            public RegisterClientPublicKeyReply RegisterClientPublicKey(RegisterClientPublicKey request)
            {
                return new RegisterClientPublicKeyReply();
            }

            public ShowLoginScreenReply ShowLoginScreen(ShowLoginScreen request)
            {
                return new ShowLoginScreenReply();
            }
        }
    }
}
