using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Spectra.MtRpc;


namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    /// <summary>
    /// Proxy class for accessing a remote Axis Current Control 
    /// </summary>
    public class PwmControlProxy : ProxyBase, IPwmControlProxy
    {
        #region Fields

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int PwmControlMtu = 0x10;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short PwmControlInterfaceId = 2005;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte PwmControlInterfaceVersion = 0;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetPwmValueProcedureIndex = 0;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetPwmValueProcedureIndex = 1;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setPwmValueWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ushort> _getPwmValueWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setPwmValueSequence = new ByteSequence(0, 0xF);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getPwmValueSequence = new ByteSequence(0, 0xF);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Open a proxy to a remote <see cref="PwmControlProxy"/> over a point-to-point connection.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PwmControlProxy(byte targetNodeId) : base(
            targetNodeId,
            PwmControlInterfaceId,
            PwmControlInterfaceVersion)
        {
            _setPwmValueWaitHandle = new ResultWaitHandle<object>(_setPwmValueSequence.GetAndIncrement());
            _getPwmValueWaitHandle = new ResultWaitHandle<ushort>(_getPwmValueSequence.GetAndIncrement());
        }

        /// <summary>
        /// Create a proxy over a user provided <see cref="IRpcDispatcher"/> implementation with Node ID: 0.
        /// </summary>
        /// <param name="dispatcher">An initialized dispatcher.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PwmControlProxy(IRpcDispatcher dispatcher) : this((byte) 0, dispatcher)
        {
        }
        
        /// <summary>
        /// Create a proxy over a user provided <see cref="IRpcDispatcher"/> implementation.
        /// </summary>
        /// <param name="targetNodeId">The target node ID.</param>
        /// <param name="dispatcher">An initialized dispatcher.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PwmControlProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(
            targetNodeId,
            PwmControlInterfaceId,
            PwmControlInterfaceVersion,
            dispatcher)
        {
            _setPwmValueWaitHandle = new ResultWaitHandle<object>(_setPwmValueSequence.GetAndIncrement());
            _getPwmValueWaitHandle = new ResultWaitHandle<ushort>(_getPwmValueSequence.GetAndIncrement());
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
                    new ResponseHandlerDefinition(SetPwmValueProcedureIndex, SetPwmValueResponseHandler),
                    new ResponseHandlerDefinition(GetPwmValueProcedureIndex, GetPwmValueResponseHandler),
                };
            }
        }

        #endregion Overrides of ProxyBase
        #region Procedure SetPwmValue
        /// <summary>
        /// Sets a new pwn value
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <param name="pwmValue">Requested PWM value</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPwmValue(Byte index, UInt16 pwmValue)
        {
            SetPwmValue(index, pwmValue, null);
        }

        /// <summary>
        /// Sets a new pwn value
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <param name="pwmValue">Requested PWM value</param>
        /// <param name="millisecondsTimeout">
        /// A timeout in milliseconds which is used during this call.
        /// If no timeout is specified, the DefaultTimeout will be used.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPwmValue(Byte index, UInt16 pwmValue, int? millisecondsTimeout)
        {
            var request = CreateTwoWayRequest(SetPwmValueProcedureIndex, PwmControlMtu);
            var writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            writer.Write(pwmValue);
            Byte sequenceNumber;
            lock (_setPwmValueSequence)
            {
                sequenceNumber = _setPwmValueSequence.GetAndIncrement();
                _setPwmValueWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_setPwmValueWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetPwmValueResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setPwmValueWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setPwmValueWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception exception)
            {
                _setPwmValueWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        #endregion Procedure SetPwmValue
        #region Procedure GetPwmValue
        /// <summary>
        /// Get the current pwn value
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <returns>the PWM in %</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 GetPwmValue(Byte index)
        {
            return GetPwmValue(index, null);
        }

        /// <summary>
        /// Get the current pwn value
        /// </summary>
        /// <param name="index">Axis index.</param>
        /// <param name="millisecondsTimeout">
        /// A timeout in milliseconds which is used during this call.
        /// If no timeout is specified, the DefaultTimeout will be used.
        /// </param>
        /// <returns>the PWM in %</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 GetPwmValue(Byte index, int? millisecondsTimeout)
        {
            var request = CreateTwoWayRequest(GetPwmValueProcedureIndex, 0xE);
            var writer = new SerializerWriter(request.Arguments);
            writer.Write(index);
            Byte sequenceNumber;
            lock (_getPwmValueSequence)
            {
                sequenceNumber = _getPwmValueSequence.GetAndIncrement();
                _getPwmValueWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(_getPwmValueWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetPwmValueResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getPwmValueWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    var returnValue = reader.ReadUInt16();
                    _getPwmValueWaitHandle.SetResult(message.SequenceNumber, returnValue);
                }
            }
            catch (Exception exception)
            {
                _getPwmValueWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        #endregion Procedure GetPwmValue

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
                    return new PwmControlInvalidParamException();
                case 1025:
                    return new PwmControlOperationRefusedException();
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
                    _setPwmValueWaitHandle.Dispose();
                    _getPwmValueWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
