using System;
using System.Net;
using System.Net.Sockets;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MtRpc.Discovery;
using Xunit;

namespace PRIRONOR.Spectra.MtRpc.Tests
{
    /// <summary>
    /// 017's RpcClient: a failed Connect leaves nothing behind, so the same client connects later.
    /// </summary>
    public sealed class RpcClientTests
    {
        [Fact]
        public void AfterAConnectToAPortNobodyListensOnTheSameClientConnectsOnceTheServerListens()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var serverWorker = new SingleThreadedWorker("rpc-server");
            var clientWorker = new SingleThreadedWorker("rpc-client");
            serverWorker.Start();
            clientWorker.Start();
            var contexts = new TestContextManager(serverWorker);
            byte nodeId = ContextAwareRpcChannelBase.DynamicNodeId;
            var client = new FactoryBasedRpcClient<TestContext>(
                new Uri("tcp://127.0.0.1:" + port),
                p => new TestContext(nodeId, new RpcChannel(p, nodeId, clientWorker, 3), clientWorker),
                new SingleWorkerProvider(clientWorker));
            var listener = new TcpIpListener(IPAddress.Loopback, port);
            try
            {
                Assert.Throws<SpectraCommunicationException>(() => client.Connect(TimeSpan.FromSeconds(5)));

                var strategy = new ServerRpcChannelStrategy(contexts, serverWorker, 3);
                listener.ConnectionEstablished += (s, e) => strategy.CreateChannel(e.Port);
                listener.StartListening("test-host");

                client.Connect(TimeSpan.FromSeconds(5));
                Assert.Equal(RpcContextConnectionState.Connected, client.ConnectionState);
            }
            finally
            {
                client.Dispose();
                listener.Dispose();
                contexts.ReleaseAllContexts();
                clientWorker.Stop();
                serverWorker.Stop();
            }
        }

        [Fact]
        public void ConnectToARemoteThatNeverAnswersTheRegistrationFailsOnceTheRetriesAreUsedUp()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            int port = ((IPEndPoint)silent.LocalEndpoint).Port;
            var contextWorker = new SingleThreadedWorker("rpc-client");
            contextWorker.Start();
            byte nodeId = ContextAwareRpcChannelBase.DynamicNodeId;
            // The channel runs its state changes on the calling thread, as on a synchronous worker.
            var client = new FactoryBasedRpcClient<TestContext>(
                new Uri("tcp://127.0.0.1:" + port),
                p => new TestContext(nodeId, new RpcChannel(p, nodeId, SynchronousWorker.Instance, 3, 50), contextWorker),
                new SingleWorkerProvider(contextWorker));
            try
            {
                // Three registration attempts of 200 ms each go unanswered.
                var e = Assert.Throws<SpectraCommunicationException>(() => client.Connect(TimeSpan.FromSeconds(3)));
                Assert.Contains("Registration timeout", e.InnerException.Message);
            }
            finally
            {
                client.Dispose();
                silent.Stop();
                contextWorker.Stop();
            }
        }
    }
}
