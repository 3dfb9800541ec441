using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Node;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using Xunit;

namespace PRIRONOR.Spectra.MtRpc.Tests
{
    /// <summary>The node's side of the node interface, as far as these tests call it.</summary>
    public interface IEchoNodeServer : IServer
    {
        string GetEchoString(string inputString);
    }

    /// <summary>
    /// Stand-in for a node's firmware stub: serves procedure 4 (GetEchoString) of the node
    /// interface that <see cref="NodeProxy"/> calls.
    /// </summary>
    public sealed class EchoNodeStub : StubBase<IEchoNodeServer>
    {
        public EchoNodeStub() : base(NodeProxy.NodeInterfaceId, NodeProxy.NodeInterfaceVersion) { }

        public override System.Collections.Generic.IEnumerable<RequestHandlerDefinition<IEchoNodeServer>> RequestHandlerDefinitions
        {
            get { return new[] { new RequestHandlerDefinition<IEchoNodeServer>(4, true, 44, GetEchoString) }; }
        }

        private static void GetEchoString(IEchoNodeServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var result = target.GetEchoString(new SerializerReader(arguments).ReadString());
            new SerializerWriter(response).Write(result, 30);
        }
    }

    public sealed class EchoNode : IEchoNodeServer
    {
        public string GetEchoString(string inputString)
        {
            return inputString.ToUpperInvariant();
        }
    }

    public sealed class TestContext : RpcContext
    {
        public TestContext(byte nodeId, IRpcChannel channel, IWorker worker)
            : base(nodeId, channel, new RpcDispatcher(new SingleWorkerProvider(worker), 2000), worker)
        {
        }

        public IRpcDispatcher RpcDispatcher { get { return Dispatcher; } }

        public void Serve(EchoNodeStub stub, IEchoNodeServer server)
        {
            AddStub(stub, server);
        }
    }

    public sealed class TestContextManager : RpcContextManagerBase<TestContext>
    {
        private readonly IWorker _worker;

        public TestContextManager(IWorker worker) { _worker = worker; }

        protected override TestContext CreateNewContext(byte nodeId, IRpcChannel channel)
        {
            var context = new TestContext(nodeId, channel, _worker);
            context.Serve(new EchoNodeStub(), new EchoNode());
            return context;
        }
    }

    /// <summary>
    /// A client connects over TCP on 127.0.0.1 to a listener whose channels get their node id
    /// from a context manager; the client's NodeProxy calls the node stub served there.
    /// </summary>
    public sealed class RpcTcpTests : IDisposable
    {
        private readonly SingleThreadedWorker _serverWorker = new SingleThreadedWorker("rpc-server");
        private readonly SingleThreadedWorker _clientWorker = new SingleThreadedWorker("rpc-client");
        private readonly TcpIpListener _listener;
        private readonly TestContextManager _contexts;
        private readonly int _port;
        private FactoryBasedRpcClient<TestContext> _client;
        private TestContext _clientContext;

        public RpcTcpTests()
        {
            _serverWorker.Start();
            _clientWorker.Start();
            _port = FreeTcpPort();
            _contexts = new TestContextManager(_serverWorker);
            var strategy = new ServerRpcChannelStrategy(_contexts, _serverWorker, 3);
            _listener = new TcpIpListener(IPAddress.Loopback, _port);
            _listener.ConnectionEstablished += (s, e) => strategy.CreateChannel(e.Port);
            _listener.StartListening("test-host");
        }

        private void Connect(byte nodeId)
        {
            _client = new FactoryBasedRpcClient<TestContext>(
                new Uri("tcp://127.0.0.1:" + _port),
                p => _clientContext = new TestContext(nodeId, new RpcChannel(p, nodeId, _clientWorker, 3), _clientWorker),
                new SingleWorkerProvider(_clientWorker));
            _client.Connect(TimeSpan.FromSeconds(5));
        }

        private static int FreeTcpPort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void ProxyCallIsAnsweredByTheRemoteStub()
        {
            Connect(ContextAwareRpcChannelBase.DynamicNodeId);
            Assert.Equal(RpcContextConnectionState.Connected, _client.ConnectionState);
            // The context manager hands out node ids from 64 upwards.
            Assert.Equal(64, _clientContext.NodeId);

            var proxy = new NodeProxy(_clientContext.RpcDispatcher);

            Assert.Equal("HELLO NODE", proxy.GetEchoString("hello node", 3000));
            Assert.Equal("SECOND", proxy.GetEchoString("second", 3000));
        }

        [Fact]
        public void CallOfAProcedureTheStubDoesNotServeFailsWithDispatchingException()
        {
            Connect(ContextAwareRpcChannelBase.DynamicNodeId);
            var proxy = new NodeProxy(_clientContext.RpcDispatcher);

            Assert.Throws<DispatchingException>(() => proxy.GetMtu(3000));
        }

        [Fact]
        public void RegistrationForANodeIdTheServerDoesNotKnowFails()
        {
            // The server strategy only hands out dynamic ids and answers 254 to a static request.
            var e = Assert.Throws<SpectraCommunicationException>(() => Connect(5));
            Assert.Contains("Unexpected NodeId", e.InnerException.Message);
        }

        public void Dispose()
        {
            if (_client != null) _client.Dispose();
            _listener.Dispose();
            _contexts.ReleaseAllContexts();
            _clientWorker.Stop();
            _serverWorker.Stop();
        }
    }
}
