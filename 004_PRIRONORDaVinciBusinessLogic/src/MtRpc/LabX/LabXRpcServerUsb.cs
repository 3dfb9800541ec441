/*
 * Runs the RPC server over an existing server-side SICS RPC port instead of a socket, and reports
 * the given port name through Port. CreateHost wraps that port, so the host listens on it without
 * taking ownership.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public class LabXRpcServerUsb : LabXRpcServerBase
    {
        private readonly string _port;
        private readonly ServerSideSicsRpcPort _rpcPort;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public LabXRpcServerUsb(IocContainer iocContainer, IWorker worker, IFileSystem fileSystem, ServerSideSicsRpcPort rpcPort, string port)
            : base(iocContainer, worker, fileSystem)
        {
            _port = port;
            _rpcPort = rpcPort.ThrowIfNull("rpcPort");
        }

        protected override RpcHost<LabXRpcServerContext> CreateHost(IWorker worker)
        {
            // Plain strategy, without the reconnect timespan the TCP server uses.
            var rpcProtocolStrategy = new ServerRpcChannelStrategy(this, worker, 20);
            var rpcHost = new RpcHost<LabXRpcServerContext>(this, rpcProtocolStrategy);
            // The wrapper has no Dispose, so the host cannot release the shared rpcPort through
            // it, and its lifetime stays with the caller.
            var rpcPortAdapter = new NotDisposableRpcListenerAdapter(_rpcPort);
            rpcHost.AddListener(rpcPortAdapter);
            return rpcHost;
        }

        public override string Port
        {
            // Returned exactly as passed in; it is not checked, so it may be null.
            get { return _port; }
        }
    }
}
