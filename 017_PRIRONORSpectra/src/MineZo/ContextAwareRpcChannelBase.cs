/*
 * Adds node-id registration and heartbeat supervision on top of an RPC channel, driven by a state
 * machine set up in the constructor. Opening the port moves the channel into NegotiateNodeId,
 * which arms a one-shot registration timer; the subclass guards Successful and RetriesExceeded
 * decide whether registration leads to Running or Error and whether a timeout retries negotiation.
 * Entering Running from registration starts or disables the heartbeat, and leaving Running tears
 * it down. Both timers and the heartbeat stopwatch are shared with thread-pool timer callbacks and
 * guarded by one lock. Each outbound message gets its source node id from an injected provider
 * just before sending.
 */
using System;
using System.Diagnostics;
using System.Threading;
using log4net.Core;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Commands;
using PRIRONOR.Spectra.MtRpc.Port;

namespace PRIRONOR.Spectra.MineZo
{
    /// <summary>
    /// Subclasses supply the registration guards and the heartbeat timer processing; this base owns
    /// the timers, the state transitions and the heartbeat on/off handling.
    /// </summary>
    public abstract class ContextAwareRpcChannelBase : RpcChannelBase, IContextAwareRpcChannel
    {
        #region Constants

        public const byte MaxRegistrationRetries = 3;

        /// <summary>
        /// Evaluates to 500 ms.
        /// </summary>
        public const int HeartbeatTimeoutDefault = 1000/2; // in [ms]

        public const byte RpcRuntimeVersion = 1;

        /// <summary>
        /// An AssignedNodeId equal to this value is logged as "---".
        /// </summary>
        public const byte UnassignedNodeId = 254;
        /// <summary>
        /// An AssignedNodeId equal to this value is logged as "dyn".
        /// </summary>
        public const byte DynamicNodeId = 253;
        public const byte LowestStaticNodeId = 2;
        public const byte HighestStaticNodeId = 63;

        #endregion

        #region Fields

        /// <summary>
        /// Measures time since the heartbeat timer was last re-armed; reset to zero on cleanup.
        /// </summary>
        readonly Stopwatch _heartbeatStopwatch = new Stopwatch();

        /// <summary>
        /// Guards both timers and the stopwatch, since timer callbacks run on thread-pool threads
        /// concurrently with state transitions and Dispose.
        /// </summary>
        readonly object _timerLock = new object();

        /// <summary>
        /// Invoked with this channel on every SendMessage call.
        /// </summary>
        private readonly Func<ContextAwareRpcChannelBase, byte> _sourceIdProvider;

        /// <summary>
        /// Defaults to true, so entering Running starts the heartbeat unless a peer setting frame
        /// turned it off first.
        /// </summary>
        volatile bool _isHeartbeatActive = true;

        /// <summary>
        /// Each timer is one-shot and is null whenever it is not armed.
        /// </summary>
        Timer _registrationTimer;
        Timer _heartbeatTimer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ContextAwareRpcChannelBase class.
        /// </summary>
        /// <param name="rpcPort">The underlying port instance.</param>
        /// <param name="worker">The worker to use.</param>
        /// <param name="heartbeatTimeout">Heartbeat timeout interval.</param>
        /// <param name="sourceIdProvider">Provides the source node id of outbound messages.</param>
        protected ContextAwareRpcChannelBase(IRpcPort rpcPort,
                                             IWorker worker,
                                             int heartbeatTimeout,
                                             Func<ContextAwareRpcChannelBase, byte> sourceIdProvider)
            : base(rpcPort, worker, heartbeatTimeout)
        {
            _sourceIdProvider = sourceIdProvider;
            // Heartbeat setting frames from the peer switch HeartbeatActive.
            RegisterFrameHandler(RpcFrameType.HeartbeatSetting, HandleHeartbeatSettingFrame);
            ConfigureStateMachine();
        }

        #endregion

        #region Overrides of RpcChannelBase

        void ConfigureStateMachine()
        {
            // Closed leads only to NegotiateNodeId, on PortOpened.
            Machine.Configure(ChannelState.Closed)
                .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
                .Permit(StateTrigger.PortOpened, ChannelState.NegotiateNodeId);
            // Open is the superstate, so PortClosed and InternalError apply from every substate
            // below.
            Machine.Configure(ChannelState.Open)
                .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
                .Permit(StateTrigger.PortClosed, ChannelState.Closed)
                .Permit(StateTrigger.InternalError, ChannelState.Error);
            // Initialize runs only when entered via PortOpened, not on reentry after a
            // registration timeout, while NegotiateNodeId runs on every entry, so each retry arms
            // a fresh timer. The paired guards are complementary, so each trigger matches exactly
            // one transition.
            Machine.Configure(ChannelState.NegotiateNodeId)
                .SubstateOf(ChannelState.Open)
                .OnEntryFrom(StateTrigger.PortOpened, Initialize, "Initialize channel.")
                .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
                .OnEntry(NegotiateNodeId, "Negotiate node id.")
                .PermitIf(StateTrigger.RegistrationComplete, ChannelState.Running, Successful, "Registration successful.")
                .PermitIf(StateTrigger.RegistrationComplete, ChannelState.Error, () => !Successful(), "Registration failed.")
                .PermitIf(StateTrigger.RegistrationTimeout, ChannelState.Error, RetriesExceeded, "Registration retries exceeded.")
                .PermitReentryIf(StateTrigger.RegistrationTimeout, () => !RetriesExceeded(), "Registration retries available.")
                ;
            // The heartbeat is set up only when Running is reached through RegistrationComplete.
            Machine.Configure(ChannelState.Running)
                .SubstateOf(ChannelState.Open)
                .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
                .OnEntryFrom(StateTrigger.RegistrationComplete, InitializeHeartbeat, "Initialize heartbeat.")
                .OnExit(CleanupHeartbeat, "Cleanup heartbeat.")
                .Permit(StateTrigger.HeartbeatTimeout, ChannelState.Error)
                ;
            // The error text depends on which trigger led here; InternalError enters Error without
            // setting error info in this class.
            Machine.Configure(ChannelState.Error)
                .SubstateOf(ChannelState.Open)
                .OnEntryFrom(StateTrigger.RegistrationComplete, () => SetErrorInfo("Unexpected NodeId has been assigned.", null), "Set error info.")
                .OnEntryFrom(StateTrigger.RegistrationTimeout, () => SetErrorInfo("Registration timeout occurred.", null), "Set error info.")
                .OnEntryFrom(StateTrigger.HeartbeatTimeout, () => SetErrorInfo("Heartbeat timeout occurred.", null), "Set error info.")
                .OnEntry(OnRpcStateChanged, "Handle RPC state change.")
                ;
        }

        /// <summary>
        /// Sends an RPC request message to the remote-instance node.
        /// </summary>
        /// <param name="message">The RPC message.</param>
        /// <exception cref="ObjectDisposedException">This object is disposed.</exception>
        public override void SendMessage(IRpcMessage message)
        {
            // we do have to update the source id of the outbound message here
            message.SourceNodeId = _sourceIdProvider(this);
            // The source id is fixed above, so the base sends the already stamped message.
            base.SendMessage(message);
        }

        /// <summary>
        /// Gets a string context for logging.
        /// </summary>
        /// <returns>The logging context.</returns>
        protected override String GetLoggingContext()
        {
            // With AssignedNodeId 253 the context reads "dyn|" plus the remote URI; with 17 it
            // reads "17|" plus the URI.
            return String.Format("{0}|{1}",
                                AssignedNodeId == UnassignedNodeId
                                   ? "---"
                                   : AssignedNodeId == DynamicNodeId
                                        ? "dyn"
                                        : AssignedNodeId.ToString(),
                                Port.RemoteUri());
        }

        /// <summary>
        /// This method is called (by this class) in <see cref="IDisposable.Dispose()"/> to perform the actual work.
        /// </summary>
        /// <param name="disposing"><c>true</c>, if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // Timers are released after the base disposal; callbacks that still fire check
            // IsDisposed and return early.
            base.Dispose(disposing);
            if (disposing)
            {
                CleanupNodeRegistrationTimer();
                CleanupHeartbeat();
            }
        }

        #endregion

        #region NodeRegistration

        /// <summary>
        /// Written by subclasses during registration; shown in the logging context.
        /// </summary>
        public byte AssignedNodeId { get; protected set; }

        /// <summary>
        /// Guard deciding whether a registration timeout fails the channel or re-enters
        /// negotiation.
        /// </summary>
        internal abstract bool RetriesExceeded();

        /// <summary>
        /// Guard deciding whether RegistrationComplete leads to Running or Error.
        /// </summary>
        internal abstract bool Successful();

        internal virtual void NegotiateNodeId()
        {
            // Due time is RegistrationTimeout with an infinite period, so it fires once per
            // negotiation attempt.
            lock (_timerLock)
                _registrationTimer = new Timer(HandleRegistrationTimeout, null, RegistrationTimeout, Timeout.Infinite);
        }

        /// <summary>
        /// Hook that runs once per port opening, before node id negotiation.
        /// </summary>
        internal virtual void Initialize()
        { }

        void HandleRegistrationTimeout(Object state)
        {
            if (IsDisposed)
                return;
            // The expired timer is released first: reentry into NegotiateNodeId is allowed only
            // while retries remain, and entering it runs NegotiateNodeId again, which arms a new
            // registration timer. Once retries are exceeded, this trigger moves the channel to
            // Error instead.
            CleanupNodeRegistrationTimer();
            TriggerState(StateTrigger.RegistrationTimeout, true);
        }

        protected void CleanupNodeRegistrationTimer()
        {
            lock (_timerLock)
                if (_registrationTimer != null)
                {
                    // Nulling the field makes later cleanup calls, such as from Dispose, no-ops.
                    _registrationTimer.Dispose();
                    _registrationTimer = null;
                }
        }

        public virtual int RegistrationTimeout
        {
            // With the default 500 ms heartbeat this gives 2000 ms.
            get { return 4*HeartbeatTimeout; }
        }

        #endregion

        #region Heartbeat

        public override bool HeartbeatActive
        {
            get
            {
                return _isHeartbeatActive;
            }
            set
            {
                // Setting the same value again does nothing, so no repeated setting frames are
                // sent.
                if (_isHeartbeatActive != value)
                {
                    _isHeartbeatActive = value;

                    // reinitialize heartbeat only in running state to ensure
                    // consistency with heartbeat error detection
                    if (InternalState == ChannelState.Running)
                        InitializeHeartbeat();
                }
            }
        }

        void InitializeHeartbeat()
        {
            // Chooses between starting the local timer and telling the peer the heartbeat is off.
            if (_isHeartbeatActive)
                ActivateHeartbeat();
            else
                DeactivatedHeartbeat();
        }

        void DeactivatedHeartbeat()
        {
            LogDebugFormat(m => m("deactivate heartbeat"));

            // The peer is told before the local timer stops; a send failure is swallowed, so
            // cleanup still runs.
            SendHeartbeatSetting(false);
            CleanupHeartbeat();
        }

        /// <summary>
        /// Initializes the alive behavior handling.
        /// </summary>
        protected virtual void ActivateHeartbeat()
        {
            LogDebugFormat(m => m("activate heartbeat"));
            lock (_timerLock)
                _heartbeatTimer = new Timer(HandleHeartbeatTimerEvent, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Cleanups the alive behavior handling.
        /// </summary>
        protected virtual void CleanupHeartbeat()
        {
            lock (_timerLock)
            {
                if (_heartbeatTimer != null)
                {
                    _heartbeatTimer.Dispose();
                    _heartbeatTimer = null;
                }

                // Reset stops and zeroes the stopwatch, so the elapsed value reads 0 until the
                // next adjustment.
                _heartbeatStopwatch.Reset();
            }

            LogDebugFormat(m => "Heartbeat cleanup");
        }

        void HandleHeartbeatSettingFrame(Byte[] frame)
        {
            // Assigning through the property reinitializes the heartbeat only while Running and
            // only on an actual change.
            var setting = new RpcHeartbeatSetting(frame);
            HeartbeatActive = setting.IsEnabled;
        }

        void HandleHeartbeatTimerEvent(Object state)
        {
            // The timer can still fire after Dispose has begun.
            if (IsDisposed)
                return;
            ProcessHeartbeatTimerEvent();
        }

        /// <summary>
        /// Because the heartbeat timer is one-shot, it fires again only if AdjustHeartbeatTimer is
        /// called afterwards.
        /// </summary>
        protected abstract void ProcessHeartbeatTimerEvent();

        /// <summary>
        /// Re-arms the timer and restarts the stopwatch under one lock, so the elapsed time is
        /// measured from this call.
        /// </summary>
        protected void AdjustHeartbeatTimer(int heartbeatTimeout)
        {
            lock (_timerLock)
            {
                // Null when the heartbeat is inactive or cleaned up; the stopwatch is restarted
                // anyway.
                if (_heartbeatTimer != null)
                    _heartbeatTimer.Change(heartbeatTimeout, Timeout.Infinite);
                _heartbeatStopwatch.Reset();
                _heartbeatStopwatch.Start();
            }
        }

        protected Int64 ElapsedMillisecondsSinceLastHeartbeat
        {
            get
            {
                lock (_timerLock)
                    return _heartbeatStopwatch.ElapsedMilliseconds;
            }
        }

        protected void CheckHeartbeatInterval(String checkContext)
        {
            var elapsed = ElapsedMillisecondsSinceLastHeartbeat;
            // With HeartbeatTimeout 500 a warning is logged once elapsed exceeds 1000 ms; exactly
            // 1000 ms logs nothing.
            if (elapsed > 2 * HeartbeatTimeout)
            {
                Logger.Log(Level.Warn, m => m("Heartbeat {0} delay {1} ms (expected interval {2} ms)", checkContext, elapsed, HeartbeatTimeout), GetLoggingContext);
            }
        }

        /// <summary>
        /// Sends a heartbeat setting.
        /// </summary>
        /// <param name="enabled"><c>true</c>, if heartbeat is enabled, otherwise <c>false</c>.</param>
        void SendHeartbeatSetting(Boolean enabled)
        {
            // Both exception types are swallowed so that a failed send cannot break the heartbeat
            // state change that called it.
            try
            {
                var setting = new RpcHeartbeatSetting(enabled);
                SendFrame(setting);
                LogDebugFormat(m => m("Sent heartbeat setting: enabled={0}", enabled));
            }
            catch (SpectraOperationFailedException spectraException)
            {
                // ignore: disconnected link detection will notice disconnect
                LogDebugFormat(m => m("{0} during sending of heart beat setting: {1}", spectraException.GetType().Name, spectraException));
            }
            catch (InvalidOperationException exception)
            {
                // ignore
                Logger.Log(Level.Warn, m => m("InvalidOperationException during sending of heart beat setting: {0}", exception.Message), GetLoggingContext, exception);
            }
        }

        #endregion
    }
}
