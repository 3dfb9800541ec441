/*
 * Server end of an RPC channel that answers a client's heartbeat and node-registration frames. The
 * constructor registers handlers for both frame types. Heartbeat requests restart a timeout window
 * of tolerance times timeout, and expiry of that window fires the HeartbeatTimeout trigger. A
 * first registration request asks the channel strategy for a node id and sends the reply
 * asynchronously. Repeats of the request re-send the stored id. AssignedNodeId uses 253 for not
 * yet assigned and 254 for failed assignment, and Successful rejects both.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Commands;
using log4net;
using log4net.Core;

namespace PRIRONOR.Spectra.MtRpc
{
    public class ServerSideContextAwareRpcChannel : ContextAwareRpcChannelBase, IServerSideRpcChannel
    {
        private static readonly ILog IntenalLogger = LogManager.GetLogger(typeof (ServerSideContextAwareRpcChannel));

        private readonly IRpcChannelStrategy _channelStrategy;
        private readonly int _missedHeartbeatTolerance;
        private readonly DelegateWorker _delegateWorker;

        protected override ILog Logger
        {
            get { return IntenalLogger; }
        }

        public ServerSideContextAwareRpcChannel(IRpcPort rpcPort, DelegateWorker worker, IRpcChannelStrategy channelStrategy, int missedHeartbeatTolerance)
            : this(rpcPort, worker, channelStrategy, missedHeartbeatTolerance, 500)
        { }

        public ServerSideContextAwareRpcChannel(IRpcPort rpcPort, DelegateWorker worker, IRpcChannelStrategy channelStrategy, int missedHeartbeatTolerance, int heartbeatTimeout)
            : base(rpcPort, worker, heartbeatTimeout, c => 0)
        {
            this._channelStrategy = channelStrategy;
            this._missedHeartbeatTolerance = missedHeartbeatTolerance;
            this.RegisterFrameHandler(RpcFrameType.HeartbeatRequest, this.HandleHeartbeatRequestFrame);
            // 253 means no node assigned yet. It must be set before registration requests arrive,
            // because only this value makes the handler ask the strategy.
            this.AssignedNodeId = 253;
            this.RegisterFrameHandler(RpcFrameType.RegisterNodeRequest, this.HandleRegisterNodeRequestFrame);
            this._delegateWorker = worker;
        }

        public override int RegistrationTimeout
        {
            // Gives a client three times the base registration time; a base of 1000 would allow
            // 3000.
            get { return 3 * base.RegistrationTimeout; }
        }

        protected override void ActivateHeartbeat()
        {
            base.ActivateHeartbeat();
            // With a tolerance of 3 and a 500 ms timeout, 1500 ms may pass without a request
            // before the timer fires.
            base.AdjustHeartbeatTimer(this._missedHeartbeatTolerance * this.HeartbeatTimeout);
        }

        protected override void ProcessHeartbeatTimerEvent()
        {
            // The server sends no heartbeats of its own; the timer only signals that requests
            // stopped coming.
            TriggerState(StateTrigger.HeartbeatTimeout, true);
        }

        private void HandleHeartbeatRequestFrame(byte[] frame)
        {
#pragma warning disable 168,219
            var active = HeartbeatActive;
#pragma warning restore 168,219
            // Requests arriving 100 ms or less after the last heartbeat count as a backlog. They
            // get no reply and do not restart the timer.
            if (ElapsedMillisecondsSinceLastHeartbeat > 100L)
            {
                this.CheckHeartbeatInterval("reception");
                // Each accepted request pushes the timeout window out again.
                this.AdjustHeartbeatTimer(this._missedHeartbeatTolerance*this.HeartbeatTimeout);
                // Send failures are logged and swallowed, so a lost reply leaves the timer to
                // detect a dead link.
                try
                {
                    this.SendFrame(RpcHeartbeatFrame.CreateReply());
                }
                catch (SpectraOperationFailedException spectraException)
                {
                    LogDebugFormat((m) => m("{0} during sending of heart beat request: {1}", spectraException.GetType().Name, spectraException.ToString()));
                }
                catch (InvalidOperationException exception)
                {
                    Logger.Log(Level.Warn, (m) => m("InvalidOperationException during sending of heart beat request: {0}", exception.Message), GetLoggingContext);
                }
            }
            else
            {
                LogDebugFormat((m) => m("skipped accumulated heartbeat request"));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "don't crash, but return unassigned node id")]
        private void HandleRegisterNodeRequestFrame(byte[] frame)
        {
            var request = new RpcNodeHandlingFrame(frame);
            // Only versions 0 and 1 are handled. Any other version is logged and gets no reply.
            if (request.RpcVersion <= 1)
            {
                this.CleanupNodeRegistrationTimer();
                this.LogDebugFormat((m) => m("received node registration request: runtimeVersion={0}, expectedNodeId={1}", request.RpcVersion, request.NodeId));
                if (this.AssignedNodeId == 253)
                {
                    try
                    {
                        // The client's requested id is passed to the strategy, which returns the
                        // id actually used. Any exception turns into 254, and that id is still
                        // sent back to the client.
                        this.AssignedNodeId = this._channelStrategy.RegisterChannelForNode(request.NodeId, this);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(Level.Error, (m) => m("Error while assigning new NodeId"), GetLoggingContext, e);
                        this.AssignedNodeId = 254;
                    }
                    // The reply always states version 1, whatever version the client sent.
                    var response = RpcNodeHandlingFrame.CreateResponse(1, this.AssignedNodeId);
                    // The reply goes out asynchronously, and RegistrationComplete fires only after
                    // the send succeeds, even for id 254. If the send fails, the failure is logged
                    // and the state is not triggered.
                    this.ExecuteAsync(delegate
                    {
                        try
                        {
                            this.SendFrame(response);
                            LogDebugFormat((m) => m("sent node registration response: runtimeVersion={0}", response.RpcVersion));
                            this.TriggerState(StateTrigger.RegistrationComplete, true);
                        }
                        catch (SpectraOperationFailedException exception)
                        {
                            Logger.Log(Level.Warn, (formatter) => formatter(string.Format("Sending node registration failed for NodeId {0} and RuntimeVersion {1}", response.NodeId, response.RpcVersion)), GetLoggingContext, exception);
                        }
                    });
                }
                else
                {
                    // The response message on client side got lost or the client didn't get our reply.
                    // So the client sends requests without an answer several times (re-using the node id
                    // it already got from us).
                    var response = RpcNodeHandlingFrame.CreateResponse(1, this.AssignedNodeId);
                    // A repeated request reuses the stored id without asking the strategy again or
                    // firing the state trigger, and this send is synchronous.
                    this.SendFrame(response);
                    this.LogDebugFormat((m) => "resent registration response");
                }
            }
            else
            {
                Logger.Log(Level.Error, (m) => m("Invalid runtime version {0} received.", request.RpcVersion), GetLoggingContext);
            }
        }

        internal override bool RetriesExceeded()
        {
            return true;
        }

        internal override bool Successful()
        {
            // Both 253 (unassigned) and 254 (assignment failed) count as failure.
            return this.AssignedNodeId != 254 && this.AssignedNodeId != 253;
        }

        public IWorker ChannelWorker
        {
            get { return _delegateWorker; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Detaching the target drops the event subscriptions on the worker this channel
                // used.
                _delegateWorker.ChangeTarget(null);
            }
        }
    }
}
