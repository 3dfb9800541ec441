#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    public class RotationalSpeedControlProxy : ProxyBase, IRotationalSpeedControlProxy
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int RotationalSpeedControlMtu = 54;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short RotationalSpeedControlInterfaceId = 2003;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte RotationalSpeedControlInterfaceVersion = 0;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetRotationalSpeedProcedureIndex = 0;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentRotationalSpeedProcedureIndex = 1;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetRotationalSpeedControlCapabilitiesProcedureIndex = 2;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setRotationalSpeedWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<RotationalSpeedAndStatus> _getCurrentRotationalSpeedWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<RotationalSpeedControlCapabilities> _getRotationalSpeedControlCapabilitiesWaitHandle;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setRotationalSpeedSequence = new ByteSequence((byte)0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentRotationalSpeedSequence = new ByteSequence((byte)0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getRotationalSpeedControlCapabilitiesSequence = new ByteSequence((byte)0, 15);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedControlProxy(byte targetNodeId) : 
                base(targetNodeId, RotationalSpeedControlInterfaceId, RotationalSpeedControlInterfaceVersion)
        {
            _setRotationalSpeedWaitHandle = new ResultWaitHandle<object>(_setRotationalSpeedSequence.GetAndIncrement());
            _getCurrentRotationalSpeedWaitHandle = new ResultWaitHandle<RotationalSpeedAndStatus>(_getCurrentRotationalSpeedSequence.GetAndIncrement());
            _getRotationalSpeedControlCapabilitiesWaitHandle = new ResultWaitHandle<RotationalSpeedControlCapabilities>(_getRotationalSpeedControlCapabilitiesSequence.GetAndIncrement());
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedControlProxy(IRpcDispatcher dispatcher) : 
                this(0, dispatcher)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedControlProxy(byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, RotationalSpeedControlInterfaceId, RotationalSpeedControlInterfaceVersion, dispatcher)
        {
            _setRotationalSpeedWaitHandle = new ResultWaitHandle<object>(_setRotationalSpeedSequence.GetAndIncrement());
            _getCurrentRotationalSpeedWaitHandle = new ResultWaitHandle<RotationalSpeedAndStatus>(_getCurrentRotationalSpeedSequence.GetAndIncrement());
            _getRotationalSpeedControlCapabilitiesWaitHandle = new ResultWaitHandle<RotationalSpeedControlCapabilities>(_getRotationalSpeedControlCapabilitiesSequence.GetAndIncrement());
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {
                        new ResponseHandlerDefinition(SetRotationalSpeedProcedureIndex, SetRotationalSpeedResponseHandler),
                        new ResponseHandlerDefinition(GetCurrentRotationalSpeedProcedureIndex, GetCurrentRotationalSpeedResponseHandler),
                        new ResponseHandlerDefinition(GetRotationalSpeedControlCapabilitiesProcedureIndex, GetRotationalSpeedControlCapabilitiesResponseHandler)};
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetRotationalSpeed(byte index, float rotationalSpeed)
        {
            this.SetRotationalSpeed(index, rotationalSpeed, default(int?));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetRotationalSpeed(byte index, float rotationalSpeed, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(SetRotationalSpeedProcedureIndex, 18);
            var writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write(index);
            writer.Write(rotationalSpeed);
            byte sequenceNumber;
            lock (_setRotationalSpeedSequence)
            {
                sequenceNumber = _setRotationalSpeedSequence.GetAndIncrement();
                this._setRotationalSpeedWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._setRotationalSpeedWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetRotationalSpeedResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    // Exception occurred
                    this._setRotationalSpeedWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._setRotationalSpeedWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception e)
            {
                this._setRotationalSpeedWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte index)
        {
            return this.GetCurrentRotationalSpeed(index, default(int?));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte index, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetCurrentRotationalSpeedProcedureIndex, 21);
            var writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write(index);
            byte sequenceNumber;
            lock (_getCurrentRotationalSpeedSequence)
            {
                sequenceNumber = _getCurrentRotationalSpeedSequence.GetAndIncrement();
                this._getCurrentRotationalSpeedWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getCurrentRotationalSpeedWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentRotationalSpeedResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    // Exception occurred
                    this._getCurrentRotationalSpeedWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    var result = reader.Read<RotationalSpeedAndStatus>();
                    this._getCurrentRotationalSpeedWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception e)
            {
                this._getCurrentRotationalSpeedWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte index)
        {
            return this.GetRotationalSpeedControlCapabilities(index, default(int?));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte index, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetRotationalSpeedControlCapabilitiesProcedureIndex, RotationalSpeedControlMtu);
            var writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write(index);
            byte sequenceNumber;
            lock (_getRotationalSpeedControlCapabilitiesSequence)
            {
                sequenceNumber = _getRotationalSpeedControlCapabilitiesSequence.GetAndIncrement();
                this._getRotationalSpeedControlCapabilitiesWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getRotationalSpeedControlCapabilitiesWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetRotationalSpeedControlCapabilitiesResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    // Exception occurred
                    this._getRotationalSpeedControlCapabilitiesWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    var result = reader.Read<RotationalSpeedControlCapabilities>();
                    this._getRotationalSpeedControlCapabilitiesWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception e)
            {
                this._getRotationalSpeedControlCapabilitiesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new RotationalSpeedControlInvalidParamException();
                case 1025:
                    return new RotationalSpeedControlOperationRefusedException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    _setRotationalSpeedWaitHandle.Dispose();
                    _getCurrentRotationalSpeedWaitHandle.Dispose();
                    _getRotationalSpeedControlCapabilitiesWaitHandle.Dispose();
                }
                this._disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
