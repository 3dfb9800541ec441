/*
 * Turns raw frames from an RPC port into channel events and state changes, and sends messages back
 * out through the same port. The constructor subscribes to the port's frame and state events.
 * Incoming frames are checked for zero length, then dispatched on the worker to a handler picked
 * by the frame's first byte. Port state changes become triggers fired on a Stateless state machine
 * whose state lives in a volatile field. Derived classes register more frame handlers, configure
 * the machine's transitions, and supply the logger and logging context, while sending is allowed
 * only in Running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using log4net;
using log4net.Core;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Commands;
using Stateless;

namespace PRIRONOR.Spectra.MtRpc
{
    public abstract class RpcChannelBase : IRpcChannel
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="RpcChannelBase" /> class.
        /// </summary>
        /// <param name="rpcPort"> The rpc port. </param>
        /// <param name="worker"> Worker thread </param>
        /// <param name="heartbeatTimeout"> Milliseconds. if set &gt; 0 a
        ///   heartbeat message needs to be received repeatetly in this intervals. If an interval does not contain at least one heartbeat
        ///   the channel will be closed. </param>
        protected RpcChannelBase(IRpcPort rpcPort, IWorker worker, int heartbeatTimeout)
        {
            _worker = worker.ThrowIfNull("worker");
            _rpcPort = rpcPort.ThrowIfNull("rpcPort");

            // Dispose(true) removes both of these handlers, so the port stops calling into the
            // channel once it has been disposed explicitly.
            _rpcPort.StateChanged += HandlePortStateChanged;
            _rpcPort.FrameReceived += OnFrameReceived;

            // The machine reads and writes _state through these accessors, so State, InternalState
            // and the machine see the same value; _state starts as Closed, the enum's default.
            Machine = new StateMachine<ChannelState, StateTrigger>(() => _state, s => _state = s);
            // Frame types are dictionary keys, so a derived class registering RoutablePackage or
            // RpcError again makes Dictionary.Add throw.
            RegisterFrameHandler(RpcFrameType.RoutablePackage, ProcessRoutablePackageFrame);
            RegisterFrameHandler(RpcFrameType.RpcError, ProcessRpcErrorFrame);
            // With this handler, firing a trigger the current state does not permit is only logged
            // at debug level instead of Stateless throwing an exception.
            Machine.OnUnhandledTrigger(HandledUnexpectedTrigger);
            HeartbeatTimeout = heartbeatTimeout;
        }

        ~RpcChannelBase()
        {
            // With disposing false, the port is neither unsubscribed nor disposed; only the debug
            // log line runs.
            Dispose(false);
        }

        #region IRpcChannel Members
        public RpcChannelState State { get { return ToRpcChannelState(_state); } }
        public event EventHandler<RpcChannelStateChangedEventArgs> StateChanged;
        public event MessageReceivedEventHandler MessageReceived;

        public virtual void SendMessage(IRpcMessage message)
        {
            // Throws in every internal state other than Running, so callers cannot send while the
            // channel is still negotiating.
            EnsureChannelInitialized();

            // Only the concrete RpcMessage can be sent, because sending rebuilds its frame buffer
            // in the private overload.
            var rpcMessage = message as RpcMessage;
            if (rpcMessage == null)
            {
                throw new ArgumentException("Message is not of type RpcMessage.");
            }

            // Resolves to the private RpcMessage overload, not back to this method, because the
            // argument's static type is RpcMessage.
            SendMessage(rpcMessage);

            LogDebugFormat(m => m("message {0} sent", rpcMessage.ToString()));
        }

        public IRpcPort Port { get { return _rpcPort; } }
        public IRpcChannel InnerChannel { get { return null; } }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The flag makes repeated calls harmless: only the first call runs Dispose(true).
            if (!_disposed)
            {
                _disposed = true;
                Dispose(true);
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        #region "Channel state handling"

        protected enum ChannelState
        {
            Closed,
            Open,
            Error,
            NegotiateNodeId,
            Running
        }

        protected enum StateTrigger
        {
            PortClosed,
            PortOpened,
            RegistrationComplete,
            RegistrationTimeout,
            InternalError,
            HeartbeatTimeout
        }

        /// <summary>
        /// Closed, Open and NegotiateNodeId map to Closed, Running maps to Open, and Error, like
        /// any other value, maps to Error.
        /// </summary>
        private static RpcChannelState ToRpcChannelState(ChannelState state)
        {
            switch (state)
            {
                case ChannelState.Closed:
                case ChannelState.Open:
                case ChannelState.NegotiateNodeId:
                    return RpcChannelState.Closed;
                case ChannelState.Running:
                    return RpcChannelState.Open;
                default:
                    return RpcChannelState.Error;
            }
        }


        /// <summary>
        /// Logs entries into Error with the stored error info, then raises StateChanged only when
        /// the outward state differs between source and destination; the event carries whatever
        /// _exception was last set, which may be null.
        /// </summary>
        protected void OnRpcStateChanged(StateMachine<ChannelState, StateTrigger>.Transition transition)
        {
            if (transition.Destination == ChannelState.Error) 
            {
                if (_exception != null) 
                {
                    // The inner exception is handed to the logger only when a cause was wrapped by
                    // SetErrorInfo.
                    if (_exception.InnerException != null)
                    {
                        Logger.Log(Level.Warn, m => m("Error state: {0}", _exception.Message), GetLoggingContext, _exception.InnerException);
                    }
                    else
                    {
                        Logger.Log(Level.Warn, m => m("Error state: {0}", _exception.Message), GetLoggingContext);
                    }
                }
                else
                {
                    Logger.Log(Level.Warn, m => m("Error state"), GetLoggingContext);
                }
            }

            RpcChannelState currentState = ToRpcChannelState(transition.Destination);
            LogDebugFormat(m => m("State change: internal={0} external={1}", transition.Destination, currentState));
            // Example: NegotiateNodeId to Running maps Closed to Open, so the event fires; Closed
            // to Open maps Closed to Closed, so nothing is raised.
            if (currentState != ToRpcChannelState(transition.Source))
            {
                var eventArgs = new RpcChannelStateChangedEventArgs
                {
                    NewState = currentState,
                    Exception = _exception
                };

                OnRpcStateChanged(eventArgs);
            }
        }

        /// <summary>
        /// Wraps the reason and optional cause in a plain Exception that OnRpcStateChanged logs and
        /// passes to StateChanged subscribers; call it before firing the trigger that leads to
        /// Error so the transition sees it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "General exception stores error info")]
        protected void SetErrorInfo(string reason, Exception exception)
        {
            _exception = new Exception(reason, exception);
        }

        private void HandledUnexpectedTrigger(ChannelState channelState, StateTrigger trigger)
        {
            LogDebugFormat(m => m("Unhandled trigger {0} in ChannelState {1}.", trigger, channelState));
        }

        private Exception _exception;

        #endregion

        #region Channel status logging
        protected abstract ILog Logger { get; }

        private void OnRpcStateChanged(RpcChannelStateChangedEventArgs e)
        {
            // Copying the delegate to a local means a subscriber removed on another thread between
            // the check and the call cannot cause a null reference.
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        ///   Whether debug logging is currently active
        /// </summary>
        private bool DebugLoggerActive
        {
            get
            {
                // Created on the first call; after that IsActive answers whether Debug is enabled
                // for that logger.
                if (_debugLevelCache == null)
                {
                    _debugLevelCache = new LogLevelCache(Logger, Level.Debug);
                }
                return _debugLevelCache.IsActive;
            }
        }

        /// <summary>
        ///   Creates and logs a debug message using a message formatter only if there is a debug logger active.
        /// </summary>
        /// <param name="formatter"> Function to create a message using a message formatter </param>
        protected void LogDebugFormat(Func<MessageFormatter, string> formatter)
        {
            // Checked first so neither the formatter nor GetLoggingContext runs when debug output
            // is off.
            if (DebugLoggerActive)
            {
                Logger.Log(Level.Debug, formatter, GetLoggingContext);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "used as lambda method group")]
        protected abstract string GetLoggingContext();

        private static LogLevelCache _debugLevelCache; 
        #endregion

        #region Frame handling
        /// <summary>
        /// Keyed by the frame type taken from a frame's first byte; filled by RegisterFrameHandler
        /// and read by HandleFrame on the worker.
        /// </summary>
        private readonly Dictionary<RpcFrameType, FrameHandler> _frameHandlers = new Dictionary<RpcFrameType, FrameHandler>();

        protected void RegisterFrameHandler(RpcFrameType frameType, FrameHandler handler)
        {
            _frameHandlers.Add(frameType, handler);
        }

        protected delegate void FrameHandler(byte[] frame);

        #endregion

        #region 'Internal' helper methods

        private readonly IRpcPort _rpcPort;
        private readonly IWorker _worker;
        private volatile bool _disposed;
        private volatile ChannelState _state;

        protected StateMachine<ChannelState, StateTrigger> Machine { get; private set; }
        protected bool IsDisposed { get { return _disposed; } }
        protected ChannelState InternalState { get { return _state; } }

        /// <summary>
        ///   Asynchronously executes the given action.
        /// </summary>
        /// <param name="action"> The action </param>
        protected void ExecuteAsync(Action action)
        {
            // After disposal, queued work is dropped without reaching the worker.
            if (_disposed) return;
            _worker.DoTask(action);
        }

        protected void TriggerState(StateTrigger trigger, bool triggerAsync)
        {
            if (_disposed) return;

            // The async path queues a synchronous call on the worker, so the disposed check runs
            // again when the task executes, and triggers from port callbacks fire on the worker
            // thread.
            if (triggerAsync)
            {
                ExecuteAsync(() => TriggerState(trigger, false));
                return;
            }

            LogDebugFormat(m => m("state trigger: {0}", trigger));
            // Transitions configured by derived classes run inside this call; triggers not
            // permitted in the current state go to HandledUnexpectedTrigger.
            Machine.Fire(trigger);
        }

        /// <summary>
        /// Runs on the worker. After disposal every frame is logged at Info and discarded;
        /// otherwise a frame whose type has no registered handler is logged as an error and
        /// dropped.
        /// </summary>
        private void HandleFrame(byte[] frame)
        {
            FrameHandler handler;
            if (IsDisposed)
            {
                Logger.Log(Level.Info,
                           m => m("Discarding received RpcFrame '{0}' - channel is already disposed", (RpcFrameType)frame[0]),
                           GetLoggingContext);
            }
            else if (_frameHandlers.TryGetValue((RpcFrameType)frame[0], out handler))
            {
                try
                {
                    // Heartbeat frames are left out of the debug log because one arrives in every
                    // heartbeat interval.
                    switch ((RpcFrameType)frame[0])
                    {
                        case RpcFrameType.HeartbeatReply:
                        case RpcFrameType.HeartbeatRequest:
                            break;
                        default:
                            LogDebugFormat(m => m("Handle '{0}' frame", (RpcFrameType)frame[0]));
                            break;
                    }
                    // Only SpectraOperationFailedException is caught and logged as a warning; any
                    // other exception from a handler leaves this method.
                    handler(frame);
                }
                catch (SpectraOperationFailedException e)
                {
                    Logger.Log(Level.Warn, m => m("there was an exception while processing frame: {0}", e.Message), GetLoggingContext, e);
                }
            }
            else
            {
                Logger.Log(Level.Error, m => m("Unsupported RpcFrameType: {0} received in frame.", (RpcFrameType)frame[0]), GetLoggingContext);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't fail on wrong incoming data")]
        private void ProcessRoutablePackageFrame(byte[] frame)
        {
            // Checked again because disposal can happen between the frame being queued and this
            // handler running on the worker.
            if (IsDisposed) return;
            RpcMessage message;
            try
            {
                // Parsing and the CRC check share one guard: a frame that fails to parse is logged
                // as an error, one with a bad CRC as a warning, and neither reaches
                // MessageReceived.
                message = new RpcMessage(frame);
                if (!message.CrcValid)
                {
                    Logger.Log(Level.Warn, m => m("Received message with invalid CRC."), GetLoggingContext);
                    return;
                }
                LogDebugFormat(m => m("Received message {0}.", message));
            }
            catch (Exception e)
            {
                Logger.Log(Level.Error, m => m("Exception caught during parsing of message frame."), GetLoggingContext, e);
                return;
            }

            // Disposal is checked once more just before raising, so a message is not delivered
            // after disposal has been observed.
            var handler = this.MessageReceived;
            if (handler != null && !IsDisposed)
            {
                handler(message);
            }
        }

        void ProcessRpcErrorFrame(byte[] frame)
        {
            // The second byte is read as the error code; the first byte is the frame type that
            // routed the frame here.
            Logger.Log(Level.Error, m=>m("RpcError received: {0}", (RpcErrorCode)frame[1]), GetLoggingContext);
        }

        #endregion

        #region other stuff

        /// <summary>
        /// Set once by the constructor; per its documentation, a value above zero means a heartbeat
        /// must arrive in each interval of this many milliseconds.
        /// </summary>
        public int HeartbeatTimeout { get; private set; }
        public abstract bool HeartbeatActive { get; set; }

        private void EnsureChannelInitialized()
        {
            if (_state != ChannelState.Running)
            {
                throw new SpectraCommunicationException("The channel is not open.");
            }
        }

        private void SendMessage(RpcMessage message)
        {
            // Refreshes the message's frame buffer before SendFrame reads it.
            message.UpdateFrameBuffer();            
            SendFrame(message);
        }

        protected void SendFrame(RpcFrame frame)
        {
            try
            {
                // The buffer is handed to the port together with frame.Length as the count of
                // bytes to send.
                byte[] buffer = frame.GetInternalBuffer();
                _rpcPort.SendFrame(buffer, frame.Length);
            }
            catch (PortNotAvailableAnymoreException e)
            {
                // A lost port is not rethrown to the sender: the error is recorded and
                // InternalError is fired synchronously on the calling thread.
                SetErrorInfo(string.Format("port closed unexpectedly -> {0}", e.Message), null);
                TriggerState(StateTrigger.InternalError, false);
            }
        }

        private void OnFrameReceived(byte[] frame)
        {
            // An empty frame has no type byte to dispatch on, so it becomes an internal error
            // fired on the worker; other frames are queued for HandleFrame.
            if (frame.Length == 0)
            {
                SetErrorInfo("zero length frame received", null);
                TriggerState(StateTrigger.InternalError, true);
                return;
            }
            ExecuteAsync(() => HandleFrame(frame));
        }

        private void HandlePortStateChanged(RpcPortState newState)
        {
            // Open maps to PortOpened and every other port state to PortClosed; the trigger fires
            // on the worker, not on the port's event thread.
            TriggerState(newState == RpcPortState.Open ? StateTrigger.PortOpened : StateTrigger.PortClosed, true);
        }

        #region IDisposable Members

        #region Implementation of IDisposable

        protected virtual void Dispose(bool disposing)
        {
            LogDebugFormat(m => m("{0} channel", disposing ? "disposing" : "finalizing"));

            // Only an explicit Dispose unhooks and disposes the port; the finalizer path leaves
            // managed objects alone.
            if (disposing)
            {
                if (_rpcPort != null)
                {
                    _rpcPort.FrameReceived -= OnFrameReceived;
                    _rpcPort.StateChanged -= HandlePortStateChanged;

                    // The cast lets ports that do not implement IDisposable pass through without
                    // being disposed.
                    var disposable = _rpcPort as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
