using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    public class DeviceStateProxy : ProxyBase, IDeviceStateProxy
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int DeviceStateMtu = 14;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short DeviceStateInterfaceId = 41;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte DeviceStateInterfaceVersion = 0;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int AcknowledgeStateProcedureIndex = 0;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _acknowledgeStateWaitHandle;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _acknowledgeStateSequence = new ByteSequence(0, 15);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceStateProxy(byte targetNodeId) : base(targetNodeId, DeviceStateInterfaceId, DeviceStateInterfaceVersion)            
        {
            _acknowledgeStateWaitHandle = new ResultWaitHandle<object>(_acknowledgeStateSequence.GetAndIncrement());
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceStateProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceStateProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, DeviceStateInterfaceId, DeviceStateInterfaceVersion, dispatcher)
        {
            _acknowledgeStateWaitHandle = new ResultWaitHandle<object>(_acknowledgeStateSequence.GetAndIncrement());
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get 
            {
                return new ResponseHandlerDefinition[]
                {
                    new ResponseHandlerDefinition(AcknowledgeStateProcedureIndex, AcknowledgeStateResponseHandler)
                };
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void AcknowledgeState(UInt16 msgId)
        {
            AcknowledgeState(msgId, null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void AcknowledgeState(UInt16 msgId, Int32? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(AcknowledgeStateProcedureIndex, DeviceStateMtu);
            
            var writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write(msgId);
            
            byte sequenceNumber;

            lock (_acknowledgeStateSequence)
            {
                sequenceNumber = _acknowledgeStateSequence.GetAndIncrement();

                _acknowledgeStateWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, requestMessage);

                SyncWait(_acknowledgeStateWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void AcknowledgeStateResponseHandler(IRpcMessage message)
        {
		    try
		    {
			    var reader = new SerializerReader(message.Arguments);
	
			    if (message.MessageType == RpcMessageType.Exception)
			    {
				    _acknowledgeStateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
			    }
			    else
			    {
				    _acknowledgeStateWaitHandle.SetResult(message.SequenceNumber, null);
			    }
		    }
		    catch (Exception ex)
		    {
			    _acknowledgeStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
		    }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            switch (exceptionId)
            {
                case DeviceStateInvalidStateAckException.Id: return new DeviceStateInvalidStateAckException();

            }

            return CreateFrameworkException(exceptionId);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _acknowledgeStateWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
