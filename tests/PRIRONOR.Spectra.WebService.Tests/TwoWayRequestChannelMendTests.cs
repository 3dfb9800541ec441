namespace PRIRONOR.Spectra.WebService.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.WebService.Instrument.Contracts;
    using PRIRONOR.Spectra.WebService.Instrument.Services;
    using PRIRONOR.Spectra.WebService.TwoWayChannel;
    using Xunit;

    /// <summary>
    /// 022's two-way request channel over TCP: a request may wait without limit, and an aborted
    /// channel releases its connection.
    /// </summary>
    public sealed class TwoWayRequestChannelMendTests : IDisposable
    {
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("TwoWayMendWorker");
        private readonly MultithreadedWebServiceDispatcher _dispatcher = new MultithreadedWebServiceDispatcher(1);
        private readonly SpectraInstrumentWebService _service;
        private readonly WebServiceTwoWayPortListener _listener;
        private readonly IChannelFactory<IRequestChannel> _clientFactory;
        private readonly IRequestChannel _client;

        public TwoWayRequestChannelMendTests()
        {
            _worker.Start();
            _service = new SpectraInstrumentWebService(_worker, new InstrumentInfo());
            _dispatcher.AddServiceInterface(typeof(ISpectraInstrumentWebService), _service, _worker);
            _dispatcher.Start();

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener = new WebServiceTwoWayPortListener(_dispatcher, new ServerTcpTwoWayBinding(), "127.0.0.1", port);
            _listener.Open();

            var binding = new CustomBinding(new TwoWayMessageEncodingBindingElement(), new ClientTcpTransportBindingElement(null));
            _clientFactory = binding.BuildChannelFactory<IRequestChannel>();
            _clientFactory.Open();
            _client = _clientFactory.CreateChannel(new EndpointAddress("net.tcp://127.0.0.1:" + port));
            _client.Open();
        }

        public void Dispose()
        {
            _client.Abort();
            _clientFactory.Abort();
            _listener.Dispose();
            _dispatcher.Dispose();
            _service.Dispose();
            _worker.Dispose();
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
            using (var closed = new ManualResetEvent(false))
            {
                _listener.ChannelClosed += (s, e) => closed.Set();

                _client.Abort();

                Assert.True(closed.WaitOne(5000), "the server still holds the aborted client's connection");
            }
        }
    }
}
