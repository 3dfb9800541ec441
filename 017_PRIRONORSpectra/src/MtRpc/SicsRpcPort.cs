/*
 * Carries RPC byte frames over an ISicsPort as SICS commands named RPC. Outgoing frames are
 * base-64 encoded and sent through the wrapped port. Incoming RPC commands are decoded back into
 * byte frames and raised through FrameReceived, while every other incoming command is re-raised
 * through this object's own CommandReceived. The wrapped port comes from the public constructor
 * or, for derived classes, from the parameterless constructor followed by SetSicsPort. State
 * changes only through its setter: frames are delivered only while it is Open, and sending is
 * refused while it is Closed.
 */
using System;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Implements <see cref="IRpcPort"/> using the actual SICS protocol. Specifically, an RPC
    /// command is sent and received through the standard SICS command connection using base-64 
    /// encoded strings. 
    /// </summary>
    public class SicsRpcPort : IRpcPort, ISicsPort, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SicsRpcPort));
        protected const string SicsRpcCommand = "RPC";

        /// <summary>
        /// Every outgoing command goes through this port, and its CommandReceived event is the only
        /// source of incoming traffic.
        /// </summary>
        private ISicsPort _sicsPort;

        private RpcPortState _state = RpcPortState.Closed;
        private bool _disposed;

        /// <param name="sicsPort">SICS implementation to send commands on, not null.</param>
        public SicsRpcPort(ISicsPort sicsPort)
        {
            _sicsPort = ParameterHelper.ThrowIfNull(sicsPort, "sicsPort");
            _sicsPort.CommandReceived += OnCommandReceived;
        }

        protected SicsRpcPort()
        {}
        
        /// <summary>
        /// Lets a derived class attach the wrapped port after construction, subscribing the same
        /// routing handler the public constructor does.
        /// </summary>
        protected void SetSicsPort(ISicsPort sicsPort)
        {
            _sicsPort = ParameterHelper.ThrowIfNull(sicsPort, "sicsPort");
            _sicsPort.CommandReceived += OnCommandReceived;
        }

        /// <see cref="IRpcPort.State"/>
        public RpcPortState State
        {
            get { return _state; }
            set
            {
                // StateChanged fires only on a real change, so setting Open twice in a row
                // notifies once.
                if (value != _state)
                {
                    _state = value;
                    if (StateChanged != null)
                    {
                        StateChanged(_state);
                    }
                }
            }
        }

        private void OnCommandReceived(SicsCommand command)
        {
            //Process RPC commands coming in
            if (command.CommandName.Equals(SicsRpcCommand))
            {
                String base64Call = command.CommandArguments;
                HandleRpcCommandReceived(base64Call);
            }
            else
            {
                //All other commands are just forwarded.
                HandleSicsCommandReceived(command);
            }
        }

        protected virtual void HandleRpcCommandReceived(String commandArguments)
        {
            // An RPC command is silently dropped when nobody subscribes to FrameReceived or the
            // state is anything other than Open.
            if (FrameReceived != null && State == RpcPortState.Open)
            {
                try
                {
                    byte[] frame = Convert.FromBase64String(commandArguments);
                    // An empty argument string decodes to zero bytes, which is logged rather than
                    // raised.
                    if (frame.Length > 0)
                    {
                        FrameReceived(frame);
                    }
                    else
                    {
                        Logger.Error("Received RPC frame with length 0.");
                    }
                }
                catch (FormatException ex)
                {
                    Logger.Error("Received invalid base-64 characters", ex);
                }
            }
        }

        protected virtual void HandleSicsCommandReceived(SicsCommand command)
        {
            if (CommandReceived != null)
            {
                CommandReceived(command);
            }
        }

        /// <see cref="IRpcPort.SendFrame"/>
        public virtual void SendFrame(byte[] frame, int length)
        {
            // Only Closed is rejected; any other state allows sending.
            if (State == RpcPortState.Closed)
            {
                throw new SpectraCommunicationException("SendFrame cannot be called when the port is closed.");
            }
            ParameterHelper.ThrowIfNull(frame, "frame");
            // Only the first length bytes are encoded, e.g. length 3 of a 10-byte frame gives a
            // 4-character string; a length beyond the array makes Convert throw.
            SendCommand(SicsRpcCommand, Convert.ToBase64String(frame, 0, length));
        }

        /// <see cref="IRpcPort.FrameReceived"/>
        public event FrameReceivedEventHandler FrameReceived;

        /// <see cref="IRpcPort.StateChanged"/>
        public event StateChangedEventHandler StateChanged;

        /// <see cref="ISicsPort.SendCommand"/>
        public void SendCommand(String commandName, String commandArgs)
        {
            // A null or empty command name throws, while the arguments pass unchecked.
            _sicsPort.SendCommand(ParameterHelper.ThrowIfNullOrEmpty(commandName, "command"), commandArgs);
        }

        /// <see cref="ISicsPort.CommandReceived"/>
        public event SicsCommandReceivedEventHandler CommandReceived;

        /// <summary>
        /// Releases command processor.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so the handler is unsubscribed once.
            if (!_disposed)
            {
                _disposed = true;
                if (disposing)
                {
                    //Cleanup managed resources
                    _sicsPort.CommandReceived -= OnCommandReceived;
                }
            }
        }
    }
}
