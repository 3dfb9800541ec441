using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Spectra.MtRpc;


namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    /// <summary>
    /// Proxy class for accessing a remote Position Control 
    /// </summary>
    public class PositionControlProxy : ProxyBase, IPositionControlProxy
    {
        #region Fields

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int PositionControlMtu = 74;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short PositionControlInterfaceId = 2001;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte PositionControlInterfaceVersion = 0;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveToAbsolutePositionProcedureIndex = 0;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelMoveToAbsolutePositionProcedureIndex = 1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentPositionProcedureIndex = 2;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetPositionControlCapabilitiesProcedureIndex = 3;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveToAbsolutePositionWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelMoveToAbsolutePositionWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _getCurrentPositionWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<PositionControlCapabilities> _getPositionControlCapabilitiesWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveToAbsolutePositionSequence = new ByteSequence(0, 0xF);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelMoveToAbsolutePositionSequence = new ByteSequence(0, 0xF);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentPositionSequence = new ByteSequence(0, 0xF);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getPositionControlCapabilitiesSequence = new ByteSequence(0, 0xF);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Open a proxy to a remote <see cref="PositionControlProxy"/> over a point-to-point connection.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionControlProxy(byte targetNodeId) : base(
            targetNodeId,
            PositionControlInterfaceId,
            PositionControlInterfaceVersion)
        {
            _moveToAbsolutePositionWaitHandle = new ResultWaitHandle<object>(_moveToAbsolutePositionSequence.GetAndIncrement());
            _cancelMoveToAbsolutePositionWaitHandle = new ResultWaitHandle<object>(_cancelMoveToAbsolutePositionSequence.GetAndIncrement());
            _getCurrentPositionWaitHandle = new ResultWaitHandle<float>(_getCurrentPositionSequence.GetAndIncrement());
            _getPositionControlCapabilitiesWaitHandle = new ResultWaitHandle<PositionControlCapabilities>(_getPositionControlCapabilitiesSequence.GetAndIncrement());
        }

        /// <summary>
        /// Create a proxy over a user provided <see cref="IRpcDispatcher"/> implementation with Node ID: 0.
        /// </summary>
        /// <param name="dispatcher">An initialized dispatcher.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionControlProxy(IRpcDispatcher dispatcher) : this((byte) 0, dispatcher)
        {
        }
        
        /// <summary>
        /// Create a proxy over a user provided <see cref="IRpcDispatcher"/> implementation.
        /// </summary>
        /// <param name="targetNodeId">The target node ID.</param>
        /// <param name="dispatcher">An initialized dispatcher.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionControlProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(
            targetNodeId,
            PositionControlInterfaceId,
            PositionControlInterfaceVersion,
            dispatcher)
        {
            _moveToAbsolutePositionWaitHandle = new ResultWaitHandle<object>(_moveToAbsolutePositionSequence.GetAndIncrement());
            _cancelMoveToAbsolutePositionWaitHandle = new ResultWaitHandle<object>(_cancelMoveToAbsolutePositionSequence.GetAndIncrement());
            _getCurrentPositionWaitHandle = new ResultWaitHandle<float>(_getCurrentPositionSequence.GetAndIncrement());
            _getPositionControlCapabilitiesWaitHandle = new ResultWaitHandle<PositionControlCapabilities>(_getPositionControlCapabilitiesSequence.GetAndIncrement());
        }
        #endregion Constructors
        #region Overrides of ProxyBase

        /// <summary>
        /// Gets the response handler definitions.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {
                    new ResponseHandlerDefinition(MoveToAbsolutePositionProcedureIndex, MoveToAbsolutePositionResponseHandler),
                    new ResponseHandlerDefinition(CancelMoveToAbsolutePositionProcedureIndex, CancelMoveToAbsolutePositionResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentPositionProcedureIndex, GetCurrentPositionResponseHandler),
                    new ResponseHandlerDefinition(GetPositionControlCapabilitiesProcedureIndex, GetPositionControlCapabilitiesResponseHandler),
                };
            }
        }

        #endregion Overrides of ProxyBase
        #region Procedure MoveToAbsolutePosition
        /// <summary>
        /// Move the axis to an absolute position.
        /// </summary>
        /// <remarks>
        /// If this operation is successful, the event PositionChanged will be raised with AxisMoveStatus::AXIS_MOVE_TARGET_REACHED.
        /// </remarks>
        /// <param name="index">Axis index.</param>
        /// <param name="position">The target position of the movement in um.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveToAbsolutePosition(Byte index, Single position)
        {
            MoveToAbsolutePosition(index, position, null);
        }

        /// <summary>
        /// Move the axis to an absolute position.
        /// </summary>
        /// <remarks>
        /// If this operation is successful, the event PositionChanged will be raised with AxisMoveStatus::AXIS_MOVE_TARGET_REACHED.
        /// </remarks>
        /// <param name="index">Axis index.</param>
        /// <param name="position">The target position of the movement in um.</param>
        /// <param name="millisecondsTimeout">
        /// A timeout in milliseconds which is used during this call.
        /// If no timeout is specified, the DefaultTimeout will be used.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveToAbsolutePosition(Byte index, Single position, int? millisecondsTimeout)
        {
            var request = CreateTwoWayRequest(MoveToAbsolutePositionProcedureIndex, 0x12);
            var writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            writer.Write(position);
            Byte sequenceNumber;
            lock (_moveToAbsolutePositionSequence)
            {
                sequenceNumber = _moveToAbsolutePositionSequence.GetAndIncrement();
                _moveToAbsolutePositionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_moveToAbsolutePositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveToAbsolutePositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _moveToAbsolutePositionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _moveToAbsolutePositionWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception exception)
            {
                _moveToAbsolutePositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        #endregion Procedure MoveToAbsolutePosition
        #region Procedure CancelMoveToAbsolutePosition
        /// <summary>
        /// Cancels the Movement to the absolute position. If no movement is active this function will have no effect.
        /// </summary>
        /// <param name="index">Axis index.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelMoveToAbsolutePosition(Byte index)
        {
            CancelMoveToAbsolutePosition(index, null);
        }

        /// <summary>
        /// Cancels the Movement to the absolute position. If no movement is active this function will have no effect.
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <param name="millisecondsTimeout">
        /// A timeout in milliseconds which is used during this call.
        /// If no timeout is specified, the DefaultTimeout will be used.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelMoveToAbsolutePosition(Byte index, int? millisecondsTimeout)
        {
            var request = CreateTwoWayRequest(CancelMoveToAbsolutePositionProcedureIndex, 0xD);
            var writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            Byte sequenceNumber;
            lock (_cancelMoveToAbsolutePositionSequence)
            {
                sequenceNumber = _cancelMoveToAbsolutePositionSequence.GetAndIncrement();
                _cancelMoveToAbsolutePositionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_cancelMoveToAbsolutePositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelMoveToAbsolutePositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _cancelMoveToAbsolutePositionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _cancelMoveToAbsolutePositionWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception exception)
            {
                _cancelMoveToAbsolutePositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        #endregion Procedure CancelMoveToAbsolutePosition
        #region Procedure GetCurrentPosition
        /// <summary>
        /// Request the current axis position.
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <returns>The Position parameter gives current axis position in um.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Single GetCurrentPosition(Byte index)
        {
            return GetCurrentPosition(index, null);
        }

        /// <summary>
        /// Request the current axis position.
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <param name="millisecondsTimeout">
        /// A timeout in milliseconds which is used during this call.
        /// If no timeout is specified, the DefaultTimeout will be used.
        /// </param>
        /// <returns>The Position parameter gives current axis position in um.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Single GetCurrentPosition(Byte index, int? millisecondsTimeout)
        {
            var request = CreateTwoWayRequest(GetCurrentPositionProcedureIndex, 0x10);
            var writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            Byte sequenceNumber;
            lock (_getCurrentPositionSequence)
            {
                sequenceNumber = _getCurrentPositionSequence.GetAndIncrement();
                _getCurrentPositionWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getCurrentPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCurrentPositionWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    var returnValue = reader.ReadFloat32();
                    _getCurrentPositionWaitHandle.SetResult(message.SequenceNumber, returnValue);
                }
            }
            catch (Exception exception)
            {
                _getCurrentPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        #endregion Procedure GetCurrentPosition
        #region Procedure GetPositionControlCapabilities
        /// <summary>
        /// Request the position control capabilities.
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <returns>The control capabilities for the requested axis.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionControlCapabilities GetPositionControlCapabilities(Byte index)
        {
            return GetPositionControlCapabilities(index, null);
        }

        /// <summary>
        /// Request the position control capabilities.
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <param name="millisecondsTimeout">
        /// A timeout in milliseconds which is used during this call.
        /// If no timeout is specified, the DefaultTimeout will be used.
        /// </param>
        /// <returns>The control capabilities for the requested axis.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionControlCapabilities GetPositionControlCapabilities(Byte index, int? millisecondsTimeout)
        {
            var request = CreateTwoWayRequest(GetPositionControlCapabilitiesProcedureIndex, PositionControlMtu);
            var writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            Byte sequenceNumber;
            lock (_getPositionControlCapabilitiesSequence)
            {
                sequenceNumber = _getPositionControlCapabilitiesSequence.GetAndIncrement();
                _getPositionControlCapabilitiesWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getPositionControlCapabilitiesWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetPositionControlCapabilitiesResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getPositionControlCapabilitiesWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    var capabilitiesPointer = reader.Read<PositionControlCapabilities>();
                    _getPositionControlCapabilitiesWaitHandle.SetResult(message.SequenceNumber, capabilitiesPointer);
                }
            }
            catch (Exception exception)
            {
                _getPositionControlCapabilitiesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        #endregion Procedure GetPositionControlCapabilities

        /// <summary>
        /// Creates an exception from its ID.
        /// </summary>
        /// <param name="exceptionId">Exception ID.</param>
        /// <returns>An instance of the corresponding exceptions class.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new PositionControlInvalidParamException();
                case 1025:
                    return new PositionControlOperationRefusedException();
                    case 1026:
                        return new PositionControlInitializationErrorException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources that are used by the object and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if(disposing)
                {
                    _moveToAbsolutePositionWaitHandle.Dispose();
                    _cancelMoveToAbsolutePositionWaitHandle.Dispose();
                    _getCurrentPositionWaitHandle.Dispose();
                    _getPositionControlCapabilitiesWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
