using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.MtRpc.Utilities;


namespace PRIRONOR.DaVinci.Devices.Inclinometer.Generated
{
    public class InclinometerProxy : ProxyBase, IInclinometerProxy
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int InclinometerMtu = 31;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short InclinometerInterfaceId = 81;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte InclinometerInterfaceVersion = 0x00;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int BacklightOffProcedureIndex = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int BacklightOnProcedureIndex = 1;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStatusProcedureIndex = 2;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _backlightOffWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _backlightOnWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<Status> _getCurrentStatusWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _backlightOffSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _backlightOnSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentStatusSequence = new ByteSequence(0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InclinometerProxy(byte targetNodeId) :base(targetNodeId, InclinometerInterfaceId, InclinometerInterfaceVersion)
        {
            _backlightOffWaitHandle = new ResultWaitHandle<object>(_backlightOffSequence.GetAndIncrement());
            _backlightOnWaitHandle = new ResultWaitHandle<object>(_backlightOnSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<Status>(_getCurrentStatusSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InclinometerProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InclinometerProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, InclinometerInterfaceId, InclinometerInterfaceVersion, dispatcher)
        {
            _backlightOffWaitHandle = new ResultWaitHandle<object>(_backlightOffSequence.GetAndIncrement());
            _backlightOnWaitHandle = new ResultWaitHandle<object>(_backlightOnSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<Status>(_getCurrentStatusSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new []
                {
                    new ResponseHandlerDefinition(BacklightOffProcedureIndex, BacklightOffResponseHandler),
                    new ResponseHandlerDefinition(BacklightOnProcedureIndex, BacklightOnResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentStatusProcedureIndex, GetCurrentStatusResponseHandler),
                };
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void BacklightOff()
        {
            BacklightOff(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void BacklightOff(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(BacklightOffProcedureIndex, 11);
            byte sequenceNumber;
            lock(_backlightOffSequence)
            {
                sequenceNumber = _backlightOffSequence.GetAndIncrement();
                _backlightOffWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(_backlightOffWaitHandle, (millisecondsTimeout == null ? DefaultTimeout : millisecondsTimeout.Value));
            }
            return;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void BacklightOffResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if(message.MessageType == RpcMessageType.Exception)
                {
                    _backlightOffWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _backlightOffWaitHandle.SetResult(message.SequenceNumber, null);
                }
            } catch (Exception exception)
            {
                _backlightOffWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void BacklightOn()
        {
            BacklightOn(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void BacklightOn(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(BacklightOnProcedureIndex, 11);
            byte sequenceNumber;
            lock(_backlightOnSequence)
            {
                sequenceNumber = _backlightOnSequence.GetAndIncrement();
                _backlightOnWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(_backlightOnWaitHandle, (millisecondsTimeout == null ? DefaultTimeout : millisecondsTimeout.Value));
            }
            return;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void BacklightOnResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if(message.MessageType == RpcMessageType.Exception)
                {
                    _backlightOnWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _backlightOnWaitHandle.SetResult(message.SequenceNumber, null);
                }
            } catch (Exception exception)
            {
                _backlightOnWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Status GetCurrentStatus()
        {
            return GetCurrentStatus(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Status GetCurrentStatus(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetCurrentStatusProcedureIndex, InclinometerMtu);
            byte sequenceNumber;
            lock(_getCurrentStatusSequence)
            {
                sequenceNumber = _getCurrentStatusSequence.GetAndIncrement();
                _getCurrentStatusWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(_getCurrentStatusWaitHandle, (millisecondsTimeout == null ? DefaultTimeout : millisecondsTimeout.Value));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStatusResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if(message.MessageType == RpcMessageType.Exception)
                {
                    _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    var response = reader.Read<Status>();
                    _getCurrentStatusWaitHandle.SetResult(message.SequenceNumber, response);
                }
            } catch (Exception exception)
            {
                _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exception, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch(exceptionId)
            {
                case InclinometerUnknownErrorException.Id:
                    return new InclinometerUnknownErrorException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if(disposing)
                {
	                _backlightOffWaitHandle.Dispose();
	                _backlightOnWaitHandle.Dispose();
	                _getCurrentStatusWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
