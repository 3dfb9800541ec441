using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    public class InternalIonizerProxy : ProxyBase, IInternalIonizerProxy
    {
        #region fields
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int InternalIonizerMtu = 16;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short InternalIonizerInterfaceId = 35;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte InternalIonizerInterfaceVersion = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SwitchOnProcedureIndex = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SwitchOffProcedureIndex = 1;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int IsAvailableProcedureIndex = 2;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStatusProcedureIndex = 3;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _switchOnWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _switchOffWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _isAvailableWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<InternalIonizerStatus> _getCurrentStatusWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _switchOnSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _switchOffSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _isAvailableSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentStatusSequence = new ByteSequence(0, 15);
        #endregion

        #region construction / destruction
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerProxy(Byte targetNodeId) : base(targetNodeId, InternalIonizerInterfaceId, InternalIonizerInterfaceVersion)
        {
            _switchOnWaitHandle = new ResultWaitHandle<object>(_switchOnSequence.GetAndIncrement());
            _switchOffWaitHandle = new ResultWaitHandle<object>(_switchOffSequence.GetAndIncrement());
            _isAvailableWaitHandle = new ResultWaitHandle<bool>(_isAvailableSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<InternalIonizerStatus>(_getCurrentStatusSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerProxy(Byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, InternalIonizerInterfaceId, InternalIonizerInterfaceVersion, dispatcher)
        {
            _switchOnWaitHandle = new ResultWaitHandle<object>(_switchOnSequence.GetAndIncrement());
            _switchOffWaitHandle = new ResultWaitHandle<object>(_switchOffSequence.GetAndIncrement());
            _isAvailableWaitHandle = new ResultWaitHandle<bool>(_isAvailableSequence.GetAndIncrement());
            _getCurrentStatusWaitHandle = new ResultWaitHandle<InternalIonizerStatus>(_getCurrentStatusSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new ResponseHandlerDefinition(SwitchOnProcedureIndex, SwitchOnResponseHandler),
                    new ResponseHandlerDefinition(SwitchOffProcedureIndex, SwitchOffResponseHandler),
                    new ResponseHandlerDefinition(IsAvailableProcedureIndex, IsAvailableResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentStatusProcedureIndex, GetCurrentStatusResponseHandler)
                };
            }
        }
        #endregion

        #region methods
            
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SwitchOn(UInt32 maximumDuration)
        {
            SwitchOn(maximumDuration, default(Int32?));
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SwitchOn(UInt32 maximumDuration, Int32? millisecondsTimeout)
        {
            // create request
            IRpcMessage request = CreateTwoWayRequest(SwitchOnProcedureIndex, InternalIonizerMtu);

            // serialize arguments
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(maximumDuration);

            byte sequenceNumber;
            // acquire exclusive access
            lock (_switchOnSequence)
            {
                // get sequence number and reset
                sequenceNumber = _switchOnSequence.GetAndIncrement();
                _switchOnWaitHandle.Reset(sequenceNumber);

                // send request
                SendTwoWayRequest(sequenceNumber, request);

                // wait for response
                SyncWait(_switchOnWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
            // exit exclusive access
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SwitchOnResponseHandler(IRpcMessage message)
        {
            try
            {
                // get deserializer
                SerializerReader reader = new SerializerReader(message.Arguments);

                // deserialize out arguments and set result
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // read exception
                    short exceptionId = reader.ReadInt16();
                    _switchOnWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else
                {
                    //set wait handle result
                    _switchOnWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _switchOnWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SwitchOff()
        {
            SwitchOff(default(Int32?));
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SwitchOff(Int32? millisecondsTimeout)
        {
            // create request
            IRpcMessage request = CreateTwoWayRequest(SwitchOffProcedureIndex, 11);

            byte sequenceNumber;
            // acquire exclusive access
            lock (_switchOffSequence)
            {
                // get sequence number and reset
                sequenceNumber = _switchOffSequence.GetAndIncrement();
                _switchOffWaitHandle.Reset(sequenceNumber);

                // send request
                SendTwoWayRequest(sequenceNumber, request);

                // wait for response
                SyncWait(_switchOffWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
            // exit exclusive access
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SwitchOffResponseHandler(IRpcMessage message)
        {
            try
            {
                // get deserializer
                SerializerReader reader = new SerializerReader(message.Arguments);

                // deserialize out arguments and set result
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // read exception
                    short exceptionId = reader.ReadInt16();
                    _switchOffWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else
                {
                    //set wait handle result
                    _switchOffWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _switchOffWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsAvailable()
        {
            return IsAvailable(default(Int32?));
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsAvailable(Int32? millisecondsTimeout)
        {
            // create request
            IRpcMessage request = CreateTwoWayRequest(IsAvailableProcedureIndex, 13);

            byte sequenceNumber;
            // acquire exclusive access
            lock (_isAvailableSequence)
            {
                // get sequence number and reset
                sequenceNumber = _isAvailableSequence.GetAndIncrement();
                _isAvailableWaitHandle.Reset(sequenceNumber);

                // send request
                SendTwoWayRequest(sequenceNumber, request);

                // wait for response
                bool isAvailable__return = SyncWait(_isAvailableWaitHandle, millisecondsTimeout ?? DefaultTimeout);

                return isAvailable__return;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void IsAvailableResponseHandler(IRpcMessage message)
        {
            try
            {
                // get deserializer
                SerializerReader reader = new SerializerReader(message.Arguments);

                // deserialize out arguments and set result
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // read exception
                    short exceptionId = reader.ReadInt16();
                    _isAvailableWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else
                {
                    //return
                    bool isAvailable__return = reader.ReadBool();
                    //set wait handle result
                    _isAvailableWaitHandle.SetResult(message.SequenceNumber, isAvailable__return);
                }
            }
            catch (Exception ex)
            {
                _isAvailableWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerStatus GetCurrentStatus()
        {
            return GetCurrentStatus(default(Int32?));
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerStatus GetCurrentStatus(Int32? millisecondsTimeout)
        {
            // create request
            IRpcMessage request = CreateTwoWayRequest(GetCurrentStatusProcedureIndex, 14);

            byte sequenceNumber;
            // acquire exclusive access
            lock (_getCurrentStatusSequence)
            {
                // get sequence number and reset
                sequenceNumber = _getCurrentStatusSequence.GetAndIncrement();
                _getCurrentStatusWaitHandle.Reset(sequenceNumber);

                // send request
                SendTwoWayRequest(sequenceNumber, request);

                // wait for response
                InternalIonizerStatus status__return = SyncWait(_getCurrentStatusWaitHandle, millisecondsTimeout ?? DefaultTimeout);

                return status__return;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStatusResponseHandler(IRpcMessage message)
        {
            try
            {
                // get deserializer
                SerializerReader reader = new SerializerReader(message.Arguments);

                // deserialize out arguments and set result
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // read exception
                    short exceptionId = reader.ReadInt16();
                    _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else
                {
                    //return
                    InternalIonizerStatus _status__return = reader.ReadEnum<InternalIonizerStatus>();
                    //set wait handle result
                    _getCurrentStatusWaitHandle.SetResult(message.SequenceNumber, _status__return);
                }
            }
            catch (Exception ex)
            {
                _getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            switch (exceptionId)
            {
                case InternalIonizerUnknownErrorException.Id:
                    return new InternalIonizerUnknownErrorException();
                case InternalIonizerInternalIonizerNotAvailableException.Id:
                    return new InternalIonizerInternalIonizerNotAvailableException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        #endregion
        
        #region destruction
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _switchOnWaitHandle.Dispose();
                    _switchOffWaitHandle.Dispose();
                    _isAvailableWaitHandle.Dispose();
                    _getCurrentStatusWaitHandle.Dispose();
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
