/*
 * Base for client proxies that call one interface, given by id and version, on one target node
 * through a shared dispatcher. Derived proxies build a message with CreateOneWayRequest or
 * CreateTwoWayRequest, fill its arguments and send it with the matching Send method. The
 * constructor registers the proxy with the dispatcher and Dispose unregisters it; after disposal
 * every send throws. One-way requests take sequence numbers from the proxy's own counter, while
 * two-way callers supply theirs. SyncWait turns a pending result handle into a value or an
 * exception, and the static helpers build exceptions for framework error ids and failed
 * deserialization.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtRpc.Commands;

namespace PRIRONOR.Spectra.MtRpc
{
    public abstract class ProxyBase : IDisposable, IProxy
    {
        private readonly short _interfaceId;
        private readonly byte _interfaceVersion;
        /// <summary>
        /// Gives each one-way request its sequence number; two-way requests never read it.
        /// </summary>
        private readonly ByteSequence _oneWaySequence = new ByteSequence(0, 15);

        /// <summary>
        /// Set by the constructor and cleared only by an explicit Dispose.
        /// </summary>
        private IRpcDispatcher _rpcDispatcher;
        private bool _disposed;

        public abstract IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions { get; }
        public short InterfaceId { get { return _interfaceId; } }
        public byte InterfaceVersion { get { return _interfaceVersion; } }
        public byte TargetNodeId { get; private set; }
        protected int DefaultTimeout { get { return _rpcDispatcher.DefaultTimeout; } }


        /// <summary>
        /// Waits up to millisecondsTimeout and maps the state. Finished returns the result. Waiting
        /// means the wait ran out, so the handle is told it timed out before
        /// SpectraTimeoutException is thrown. TimedOut throws the same exception without that call.
        /// Failed rethrows the exception stored in the handle.
        /// </summary>
        protected static T SyncWait<T>(IResultWaitHandle<T> resultWaitHandle, int millisecondsTimeout)
        {
            var waitHandleState = resultWaitHandle.Wait(millisecondsTimeout);
            switch (waitHandleState)
            {
                case WaitHandleState.Finished:
                    return resultWaitHandle.Result;

                case WaitHandleState.Waiting:
                    resultWaitHandle.TimeOut();
                    throw new SpectraTimeoutException();

                case WaitHandleState.TimedOut:
                    throw new SpectraTimeoutException();

                case WaitHandleState.Failed:
                    throw resultWaitHandle.Exception;

                default:
                    throw new InvalidOperationException("Unknown value of WaitHandleState enum: " + waitHandleState);
            }
        }

        /// <summary>
        /// Takes the dispatcher from the default IoC container.
        /// </summary>
        protected ProxyBase(byte targetNodeId, short interfaceId, byte interfaceVersion)
            : this(targetNodeId, interfaceId, interfaceVersion, IocContainer.Default.GetInstance<IRpcDispatcher>())
        {
        }

        protected ProxyBase(byte targetNodeId, short interfaceId, byte interfaceVersion, IRpcDispatcher dispatcher)
        {
            if (dispatcher == null) throw new ArgumentNullException("dispatcher");

            TargetNodeId = targetNodeId;
            _interfaceId = interfaceId;
            _interfaceVersion = interfaceVersion;
            _rpcDispatcher = dispatcher;
            // Runs before any derived constructor body, so the dispatcher receives the proxy while
            // derived fields are still unset.
            _rpcDispatcher.RegisterProxy(this);
        }

        protected IRpcMessage CreateOneWayRequest(byte procedureIndex, int maxArgumentSize)
        {
            return CreateRequest(RpcMessageType.OneWayRequest, procedureIndex, maxArgumentSize);
        }

        protected IRpcMessage CreateTwoWayRequest(byte procedureIndex, int maxArgumentSize)
        {
            return CreateRequest(RpcMessageType.TwoWayRequest, procedureIndex, maxArgumentSize);
        }

        /// <summary>
        /// Copies the proxy's addressing into the header; the sequence number is set later by the
        /// Send methods.
        /// </summary>
        private IRpcMessage CreateRequest(RpcMessageType type, byte procedureIndex, int maxArgumentSize)
        {
            return new RpcMessage(type, maxArgumentSize)
            {
                TargetNodeId = this.TargetNodeId,
                InterfaceId = this._interfaceId,
                InterfaceVersion = this._interfaceVersion,
                ProcedureIndex = procedureIndex
            };
        }

        /// <summary>
        /// Fills the message header and sends the request.
        /// </summary>
        protected void SendOneWayRequest(IRpcMessage request)
        {
            // Guards against a two-way message being sent without its caller-chosen sequence
            // number.
            if (request.MessageType != RpcMessageType.OneWayRequest)
            {
                throw new InvalidOperationException("the request is not a OneWayRequest");
            }
            request.SequenceNumber = _oneWaySequence.GetAndIncrement();
            SendRequest(request);
        }

        /// <summary>
        /// The caller picks the sequence number, so it must know it before sending.
        /// </summary>
        protected void SendTwoWayRequest(byte sequenceNumber, IRpcMessage request)
        {
            if (request.MessageType != RpcMessageType.TwoWayRequest)
            {
                throw new InvalidOperationException("the request is not a TwoWayRequest");
            }
            request.SequenceNumber = sequenceNumber;
            SendRequest(request);
        }

        private void SendRequest(IRpcMessage request)
        {
            // Both send paths pass through here, so neither kind of request can reach a dispatcher
            // after disposal.
            if (_disposed)
            {
                throw new SpectraCommunicationException("The proxy was already disposed", new ObjectDisposedException("ProxyBase"));
            }
            _rpcDispatcher.Send(request);
        }

        /// <summary>
        /// Maps ids 2, 3 and 4 to specific exceptions. Any other id, such as 7, yields
        /// SpectraOperationFailedException with the message "Unknown RPC exception received: 7".
        /// </summary>
        protected static Exception CreateFrameworkException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 2:
                    return new DispatchingException();
                case 3: //deserialization error
                    return new SerializationException();
                case 4: //reconnection exception
                    return new ReconnectionException();
                default:
                    return new SpectraOperationFailedException("Unknown RPC exception received: " + exceptionId);
            }
        }

        protected static SerializationException CreateDeserializationError(Exception caughtException, IRpcMessage failedMessage)
        {
            // Puts the message's hex dump in the text and keeps the original exception as the
            // inner one.
            var errorMessage = "error while deserializing message: " + failedMessage.GetMessageHexDump(false);
            return new SerializationException(errorMessage, caughtException);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Setting the flag first makes repeated calls do nothing.
            if (!_disposed)
            {
                _disposed = true;
                // Only an explicit Dispose touches the dispatcher; from the finalizer, other
                // managed objects may already be finalized.
                if (disposing)
                {
                    _rpcDispatcher.UnregisterProxy(this);
                    _rpcDispatcher = null;
                }
            }
        }

        /// <summary>
        /// Only marks the proxy disposed, because it passes false and so leaves the dispatcher
        /// alone.
        /// </summary>
        ~ProxyBase()
        {
            Dispose(false);
        }
    }
}
