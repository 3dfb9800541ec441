using System.Threading;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Commands;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Client side of an rpc link. When the port opens it asks the remote side for its node id
    /// (RegisterNodeRequest, up to MaxRegistrationRetries times) and, once running, sends a
    /// heartbeat request every HeartbeatTimeout ms; more than the tolerated number of
    /// unanswered requests moves the channel to Error.
    /// </summary>
    public class RpcChannel : ContextAwareRpcChannelBase
    {
        private static readonly ILog InternalLogger = LogManager.GetLogger(typeof(RpcChannel));

        private readonly byte _requestedNodeId;
        private readonly int _missedHeartbeatTolerance;
        private int _registrationAttempts;
        private int _missedHeartbeats;

        /// <param name="rpcPort">The underlying port.</param>
        /// <param name="nodeId">The node id to register with, or DynamicNodeId to get one assigned.</param>
        /// <param name="worker">The worker handling frames and state changes.</param>
        /// <param name="missedHeartbeatTolerance">Number of unanswered heartbeat requests tolerated.</param>
        public RpcChannel(IRpcPort rpcPort, byte nodeId, IWorker worker, int missedHeartbeatTolerance)
            : this(rpcPort, nodeId, worker, missedHeartbeatTolerance, HeartbeatTimeoutDefault)
        {
        }

        public RpcChannel(IRpcPort rpcPort, byte nodeId, IWorker worker, int missedHeartbeatTolerance, int heartbeatTimeout)
            : base(rpcPort, worker, heartbeatTimeout, c => c.AssignedNodeId)
        {
            _requestedNodeId = nodeId;
            _missedHeartbeatTolerance = missedHeartbeatTolerance;
            AssignedNodeId = UnassignedNodeId;
            RegisterFrameHandler(RpcFrameType.RegisterNodeReply, HandleRegisterNodeReplyFrame);
            RegisterFrameHandler(RpcFrameType.HeartbeatReply, HandleHeartbeatReplyFrame);
        }

        protected override ILog Logger
        {
            get { return InternalLogger; }
        }

        internal override void Initialize()
        {
            _registrationAttempts = 0;
            AssignedNodeId = UnassignedNodeId;
        }

        internal override void NegotiateNodeId()
        {
            _registrationAttempts++;
            base.NegotiateNodeId();
            SendFrame(RpcNodeHandlingFrame.CreateRequest(RpcRuntimeVersion, _requestedNodeId));
            LogDebugFormat(m => m("sent node registration request {0} for node id {1}", _registrationAttempts, _requestedNodeId));
        }

        internal override bool RetriesExceeded()
        {
            return _registrationAttempts >= MaxRegistrationRetries;
        }

        internal override bool Successful()
        {
            if (_requestedNodeId == DynamicNodeId)
            {
                return AssignedNodeId != UnassignedNodeId && AssignedNodeId != DynamicNodeId;
            }
            return AssignedNodeId == _requestedNodeId;
        }

        private void HandleRegisterNodeReplyFrame(byte[] frame)
        {
            var reply = new RpcNodeHandlingFrame(frame);
            if (InternalState != ChannelState.NegotiateNodeId || !reply.IsValid)
            {
                LogDebugFormat(m => m("ignored node registration reply in state {0}", InternalState));
                return;
            }
            CleanupNodeRegistrationTimer();
            AssignedNodeId = reply.NodeId;
            LogDebugFormat(m => m("received node registration reply: runtimeVersion={0}, nodeId={1}", reply.RpcVersion, reply.NodeId));
            TriggerState(StateTrigger.RegistrationComplete, false);
        }

        protected override void ActivateHeartbeat()
        {
            base.ActivateHeartbeat();
            Interlocked.Exchange(ref _missedHeartbeats, 0);
            AdjustHeartbeatTimer(HeartbeatTimeout);
        }

        protected override void ProcessHeartbeatTimerEvent()
        {
            if (Interlocked.Increment(ref _missedHeartbeats) > _missedHeartbeatTolerance)
            {
                TriggerState(StateTrigger.HeartbeatTimeout, true);
                return;
            }
            SendFrame(RpcHeartbeatFrame.CreateRequest());
            AdjustHeartbeatTimer(HeartbeatTimeout);
        }

        private void HandleHeartbeatReplyFrame(byte[] frame)
        {
            Interlocked.Exchange(ref _missedHeartbeats, 0);
        }
    }
}
