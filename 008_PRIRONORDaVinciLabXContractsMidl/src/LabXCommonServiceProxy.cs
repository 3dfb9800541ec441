namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System.CodeDom.Compiler;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXCommonServiceProxy : ProxyBase, ILabXCommonServiceProxy
    {
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXCommonServiceMtu = 44296;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXCommonServiceInterfaceId = 1;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const System.Byte LabXCommonServiceInterfaceVersion = 0;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 PingProcedureIndex = 0;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 RegisterClientPublicKeyProcedureIndex = 1;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 GetInstrumentInfoProcedureIndex = 2;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 SetLocalizationProcedureIndex = 3;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 SetDateTimeProcedureIndex = 4;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 CancelAllProcedureIndex = 5;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 DisconnectProcedureIndex = 6;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 StandbyProcedureIndex = 7;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const System.Int32 WakeUpProcedureIndex = 8;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _pingWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _registerClientPublicKeyWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<InstrumentInfoReply> _getInstrumentInfoWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _setLocalizationWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _setDateTimeWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _cancelAllWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _disconnectWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _standbyWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<System.Object> _wakeUpWaitHandle;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private System.Boolean _disposed;
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _pingSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _registerClientPublicKeySequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getInstrumentInfoSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setLocalizationSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setDateTimeSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelAllSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _disconnectSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _standbySequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _wakeUpSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceProxy(System.Byte targetNodeId) : 
                base(targetNodeId, 1, 0)
        {
            this._pingWaitHandle = new ResultWaitHandle<System.Object>(this._pingSequence.GetAndIncrement());
            this._registerClientPublicKeyWaitHandle = new ResultWaitHandle<System.Object>(this._registerClientPublicKeySequence.GetAndIncrement());
            this._getInstrumentInfoWaitHandle = new ResultWaitHandle<InstrumentInfoReply>(this._getInstrumentInfoSequence.GetAndIncrement());
            this._setLocalizationWaitHandle = new ResultWaitHandle<System.Object>(this._setLocalizationSequence.GetAndIncrement());
            this._setDateTimeWaitHandle = new ResultWaitHandle<System.Object>(this._setDateTimeSequence.GetAndIncrement());
            this._cancelAllWaitHandle = new ResultWaitHandle<System.Object>(this._cancelAllSequence.GetAndIncrement());
            this._disconnectWaitHandle = new ResultWaitHandle<System.Object>(this._disconnectSequence.GetAndIncrement());
            this._standbyWaitHandle = new ResultWaitHandle<System.Object>(this._standbySequence.GetAndIncrement());
            this._wakeUpWaitHandle = new ResultWaitHandle<System.Object>(this._wakeUpSequence.GetAndIncrement());
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceProxy(IRpcDispatcher dispatcher) : 
                this(0, dispatcher)
        {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceProxy(System.Byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, 1, 0, dispatcher)
        {
            this._pingWaitHandle = new ResultWaitHandle<System.Object>(this._pingSequence.GetAndIncrement());
            this._registerClientPublicKeyWaitHandle = new ResultWaitHandle<System.Object>(this._registerClientPublicKeySequence.GetAndIncrement());
            this._getInstrumentInfoWaitHandle = new ResultWaitHandle<InstrumentInfoReply>(this._getInstrumentInfoSequence.GetAndIncrement());
            this._setLocalizationWaitHandle = new ResultWaitHandle<System.Object>(this._setLocalizationSequence.GetAndIncrement());
            this._setDateTimeWaitHandle = new ResultWaitHandle<System.Object>(this._setDateTimeSequence.GetAndIncrement());
            this._cancelAllWaitHandle = new ResultWaitHandle<System.Object>(this._cancelAllSequence.GetAndIncrement());
            this._disconnectWaitHandle = new ResultWaitHandle<System.Object>(this._disconnectSequence.GetAndIncrement());
            this._standbyWaitHandle = new ResultWaitHandle<System.Object>(this._standbySequence.GetAndIncrement());
            this._wakeUpWaitHandle = new ResultWaitHandle<System.Object>(this._wakeUpSequence.GetAndIncrement());
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {
                        new ResponseHandlerDefinition(0, PingResponseHandler),
                        new ResponseHandlerDefinition(1, RegisterClientPublicKeyResponseHandler),
                        new ResponseHandlerDefinition(2, GetInstrumentInfoResponseHandler),
                        new ResponseHandlerDefinition(3, SetLocalizationResponseHandler),
                        new ResponseHandlerDefinition(4, SetDateTimeResponseHandler),
                        new ResponseHandlerDefinition(5, CancelAllResponseHandler),
                        new ResponseHandlerDefinition(6, DisconnectResponseHandler),
                        new ResponseHandlerDefinition(7, StandbyResponseHandler),
                        new ResponseHandlerDefinition(8, WakeUpResponseHandler)};
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Ping()
        {
            this.Ping(null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Ping(System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(0, 11);
            System.Byte sequenceNumber;
            lock (_pingSequence)
            {
                sequenceNumber = this._pingSequence.GetAndIncrement();
                this._pingWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._pingWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void PingResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._pingWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._pingWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._pingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RegisterClientPublicKey(RegisterClientPublicKeyRequest parameters)
        {
            this.RegisterClientPublicKey(parameters, null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RegisterClientPublicKey(RegisterClientPublicKeyRequest parameters, System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(1, 1554);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            System.Byte sequenceNumber;
            lock (_registerClientPublicKeySequence)
            {
                sequenceNumber = this._registerClientPublicKeySequence.GetAndIncrement();
                this._registerClientPublicKeyWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._registerClientPublicKeyWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void RegisterClientPublicKeyResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._registerClientPublicKeyWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._registerClientPublicKeyWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._registerClientPublicKeyWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InstrumentInfoReply GetInstrumentInfo()
        {
            return this.GetInstrumentInfo(null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InstrumentInfoReply GetInstrumentInfo(System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(2, 44296);
            System.Byte sequenceNumber;
            lock (_getInstrumentInfoSequence)
            {
                sequenceNumber = this._getInstrumentInfoSequence.GetAndIncrement();
                this._getInstrumentInfoWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                InstrumentInfoReply result = SyncWait(this._getInstrumentInfoWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
                return result;
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetInstrumentInfoResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._getInstrumentInfoWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    InstrumentInfoReply result = reader.Read<InstrumentInfoReply>();
                    this._getInstrumentInfoWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (System.Exception e)
            {
                this._getInstrumentInfoWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLocalization(SetLocalizationRequest parameters)
        {
            this.SetLocalization(parameters, null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLocalization(SetLocalizationRequest parameters, System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(3, 2073);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            System.Byte sequenceNumber;
            lock (_setLocalizationSequence)
            {
                sequenceNumber = this._setLocalizationSequence.GetAndIncrement();
                this._setLocalizationWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._setLocalizationWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetLocalizationResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._setLocalizationWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._setLocalizationWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._setLocalizationWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetDateTime(SetDateTimeRequest parameters)
        {
            this.SetDateTime(parameters, null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetDateTime(SetDateTimeRequest parameters, System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(4, 53);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            System.Byte sequenceNumber;
            lock (_setDateTimeSequence)
            {
                sequenceNumber = this._setDateTimeSequence.GetAndIncrement();
                this._setDateTimeWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._setDateTimeWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetDateTimeResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._setDateTimeWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._setDateTimeWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._setDateTimeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelAll()
        {
            this.CancelAll(null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelAll(System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(5, 11);
            System.Byte sequenceNumber;
            lock (_cancelAllSequence)
            {
                sequenceNumber = this._cancelAllSequence.GetAndIncrement();
                this._cancelAllWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._cancelAllWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelAllResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._cancelAllWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._cancelAllWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._cancelAllWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Disconnect(DisconnectRequest parameters)
        {
            this.Disconnect(parameters, null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Disconnect(DisconnectRequest parameters, System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(6, 16);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            System.Byte sequenceNumber;
            lock (_disconnectSequence)
            {
                sequenceNumber = this._disconnectSequence.GetAndIncrement();
                this._disconnectWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._disconnectWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DisconnectResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._disconnectWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._disconnectWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._disconnectWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Standby()
        {
            this.Standby(null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Standby(System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(7, 11);
            System.Byte sequenceNumber;
            lock (_standbySequence)
            {
                sequenceNumber = this._standbySequence.GetAndIncrement();
                this._standbyWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._standbyWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StandbyResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._standbyWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._standbyWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._standbyWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void WakeUp()
        {
            this.WakeUp(null);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void WakeUp(System.Nullable<System.Int32> millisecondsTimeout)
        {
            IRpcMessage request = this.CreateTwoWayRequest(8, 11);
            System.Byte sequenceNumber;
            lock (_wakeUpSequence)
            {
                sequenceNumber = this._wakeUpSequence.GetAndIncrement();
                this._wakeUpWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._wakeUpWaitHandle, (millisecondsTimeout.HasValue ? millisecondsTimeout.Value : base.DefaultTimeout));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void WakeUpResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception))
                {
                    this._wakeUpWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    this._wakeUpWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                this._wakeUpWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private System.Exception CreateException(System.Int16 exceptionId)
        {
            switch (exceptionId)
            {
                case 10001:
                    return new InstrumentNotImplementedException();
                case 10002:
                    return new InstrumentArgumentException();
                case 10003:
                    return new InstrumentInvalidOperationException();
                case 10004:
                    return new InstrumentNotSupportedException();
                case 10100:
                    return new InstrumentNoPublicKeyRegisteredException();
                case 10005:
                    return new DeleteObjectOperationException();
                case 10006:
                    return new UpdateObjectOperationException();
                case 10007:
                    return new PlugAndPlayDeviceException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(System.Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    this._pingWaitHandle.Dispose();
                    this._registerClientPublicKeyWaitHandle.Dispose();
                    this._getInstrumentInfoWaitHandle.Dispose();
                    this._setLocalizationWaitHandle.Dispose();
                    this._setDateTimeWaitHandle.Dispose();
                    this._cancelAllWaitHandle.Dispose();
                    this._disconnectWaitHandle.Dispose();
                    this._standbyWaitHandle.Dispose();
                    this._wakeUpWaitHandle.Dispose();
                }
                this._disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
