using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Feeder.Generated
{
    public class FeederCallbackProxy : ProxyBase, IFeederCallbackProxy, IProxy
    {
        #region Members

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int FeederCallbackMtu = 14;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short FeederCallbackInterfaceId = 26;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte FeederCallbackInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnStatusUpdateProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        #endregion

        #region Constructor

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederCallbackProxy(byte targetNodeId)
            : base(targetNodeId, FeederCallbackInterfaceId, FeederCallbackInterfaceVersion)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederCallbackProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, FeederCallbackInterfaceId, FeederCallbackInterfaceVersion, dispatcher)
        {
        }

        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get { return new ResponseHandlerDefinition[0]; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnStatusUpdate(FeederStatus status)
        {
            IRpcMessage message = CreateOneWayRequest(OnStatusUpdateProcedureIndex, FeederCallbackMtu);
            SerializerWriter writer = new SerializerWriter(message.Arguments);
            writer.Write((Enum)status);
            SendOneWayRequest(message);
        }

        #region Disposing

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class FeederCallbackStub : StubBase<IFeederCallbackServer>, IFeederCallbackStub, IStub<IFeederCallbackServer>, IStub
    {
        #region Members

        public const int FeederCallbackMtu = 14;
        public const short FeederCallbackInterfaceId = 26;
        public const byte FeederCallbackInterfaceVersion = 0;

        private const byte OnStatusUpdateProcedureIndex = 0;

        #endregion

        #region Constructor

        public FeederCallbackStub(IFeederCallbackServer target)
            : base(FeederCallbackInterfaceId, FeederCallbackInterfaceVersion, target)
        {
        }

        public FeederCallbackStub(IFeederCallbackServer target, IRpcDispatcher dispatcher)
            : base(FeederCallbackInterfaceId, FeederCallbackInterfaceVersion, target, dispatcher)
        {
        }

        public FeederCallbackStub()
            : base(FeederCallbackInterfaceId, FeederCallbackInterfaceVersion)
        {
        }

        #endregion

        public sealed override IEnumerable<RequestHandlerDefinition<IFeederCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition<IFeederCallbackServer>(OnStatusUpdateProcedureIndex, false, FeederCallbackMtu, new RequestHandler<IFeederCallbackServer>(OnStatusUpdate))
                };
            }
        }

        private void OnStatusUpdate(IFeederCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            FeederStatus status = reader.ReadEnum<FeederStatus>();
            target.OnStatusUpdate(status);
        }
    }

    public class FeederProxy : ProxyBase, IFeederProxy, IProxy
    {
        #region Members

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int FeederMtu = 14;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short FeederInterfaceId = 25;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte FeederInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopProcedureIndex = 1;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int FeedProcedureIndex = 2;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetFeedLevelProcedureIndex = 3;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DischargeProcedureIndex = 4;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _feedWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setFeedLevelWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _dischargeWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startSequence = new ByteSequence(0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopSequence = new ByteSequence(0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _feedSequence = new ByteSequence(0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setFeedLevelSequence = new ByteSequence(0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _dischargeSequence = new ByteSequence(0, 15);

        #endregion

        #region Constructor

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederProxy(byte targetNodeId)
            : base(targetNodeId, FeederInterfaceId, FeederInterfaceVersion)
        {
            _startWaitHandle = new ResultWaitHandle<object>(_startSequence.GetAndIncrement());
            _stopWaitHandle = new ResultWaitHandle<object>(_stopSequence.GetAndIncrement());
            _feedWaitHandle = new ResultWaitHandle<object>(_feedSequence.GetAndIncrement());
            _setFeedLevelWaitHandle = new ResultWaitHandle<object>(_setFeedLevelSequence.GetAndIncrement());
            _dischargeWaitHandle = new ResultWaitHandle<object>(_dischargeSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, FeederInterfaceId, FeederInterfaceVersion, dispatcher)
        {
            _startWaitHandle = new ResultWaitHandle<object>(_startSequence.GetAndIncrement());
            _stopWaitHandle = new ResultWaitHandle<object>(_stopSequence.GetAndIncrement());
            _feedWaitHandle = new ResultWaitHandle<object>(_feedSequence.GetAndIncrement());
            _setFeedLevelWaitHandle = new ResultWaitHandle<object>(_setFeedLevelSequence.GetAndIncrement());
            _dischargeWaitHandle = new ResultWaitHandle<object>(_dischargeSequence.GetAndIncrement());
        }

        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new ResponseHandlerDefinition(StartProcedureIndex, new ResponseHandler(StartResponseHandler)),
                    new ResponseHandlerDefinition(StopProcedureIndex, new ResponseHandler(StopResponseHandler)),
                    new ResponseHandlerDefinition(FeedProcedureIndex, new ResponseHandler(FeedResponseHandler)),
                    new ResponseHandlerDefinition(SetFeedLevelProcedureIndex, new ResponseHandler(SetFeedLevelResponseHandler)),
                    new ResponseHandlerDefinition(DischargeProcedureIndex, new ResponseHandler(DischargeResponseHandler))
                };
            }
        }

        #region Start

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Start()
        {
            Start(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Start(int? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(StartProcedureIndex, 11);
            lock (_startSequence)
            {
                byte sequenceNumber = _startSequence.GetAndIncrement();
                _startWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, message);
                SyncWait<object>(_startWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _startWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _startWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        #region Stop

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Stop()
        {
            Stop(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Stop(int? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(StopProcedureIndex, 11);
            lock (_stopSequence)
            {
                byte sequenceNumber = _stopSequence.GetAndIncrement();
                _stopWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, message);
                SyncWait<object>(_stopWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _stopWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        #region Feed

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Feed()
        {
            Feed(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Feed(int? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(FeedProcedureIndex, 11);
            lock (_feedSequence)
            {
                byte sequenceNumber = _feedSequence.GetAndIncrement();
                _feedWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, message);
                SyncWait<object>(_feedWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void FeedResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _feedWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _feedWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _feedWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        #region SetFeedLevel

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetFeedLevel(FeedRateLevel feedRate)
        {
            SetFeedLevel(feedRate, null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetFeedLevel(FeedRateLevel feedRate, int? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(SetFeedLevelProcedureIndex, FeederMtu);
            SerializerWriter writer = new SerializerWriter(message.Arguments);
            writer.Write((Enum)feedRate);
            lock (_setFeedLevelSequence)
            {
                byte sequenceNumber = _setFeedLevelSequence.GetAndIncrement();
                _setFeedLevelWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, message);
                SyncWait<object>(_setFeedLevelWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetFeedLevelResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setFeedLevelWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setFeedLevelWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setFeedLevelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        #region Discharge

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Discharge()
        {
            Discharge(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Discharge(int? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(DischargeProcedureIndex, 11);
            lock (_dischargeSequence)
            {
                byte sequenceNumber = _dischargeSequence.GetAndIncrement();
                _dischargeWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, message);
                SyncWait<object>(_dischargeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DischargeResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _dischargeWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _dischargeWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _dischargeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            if (exceptionId == FeederOperationRefusedLbBlockedException.Id)
            {
                return new FeederOperationRefusedLbBlockedException();
            }
            return CreateFrameworkException(exceptionId);
        }

        #region Disposing

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _startWaitHandle.Dispose();
                    _stopWaitHandle.Dispose();
                    _feedWaitHandle.Dispose();
                    _setFeedLevelWaitHandle.Dispose();
                    _dischargeWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class FeederStub : StubBase<IFeederServer>, IFeederStub, IStub<IFeederServer>, IStub
    {
        #region Members

        public const int FeederMtu = 14;
        public const short FeederInterfaceId = 25;
        public const byte FeederInterfaceVersion = 0;

        private const byte StartProcedureIndex = 0;
        private const byte StopProcedureIndex = 1;
        private const byte FeedProcedureIndex = 2;
        private const byte SetFeedLevelProcedureIndex = 3;
        private const byte DischargeProcedureIndex = 4;

        #endregion

        #region Constructor

        public FeederStub(IFeederServer target)
            : base(FeederInterfaceId, FeederInterfaceVersion, target)
        {
        }

        public FeederStub(IFeederServer target, IRpcDispatcher dispatcher)
            : base(FeederInterfaceId, FeederInterfaceVersion, target, dispatcher)
        {
        }

        public FeederStub()
            : base(FeederInterfaceId, FeederInterfaceVersion)
        {
        }

        #endregion

        public sealed override IEnumerable<RequestHandlerDefinition<IFeederServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition<IFeederServer>(StartProcedureIndex, true, 11, new RequestHandler<IFeederServer>(Start)),
                    new RequestHandlerDefinition<IFeederServer>(StopProcedureIndex, true, 11, new RequestHandler<IFeederServer>(Stop)),
                    new RequestHandlerDefinition<IFeederServer>(FeedProcedureIndex, true, 11, new RequestHandler<IFeederServer>(Feed)),
                    new RequestHandlerDefinition<IFeederServer>(SetFeedLevelProcedureIndex, true, FeederMtu, new RequestHandler<IFeederServer>(SetFeedLevel)),
                    new RequestHandlerDefinition<IFeederServer>(DischargeProcedureIndex, true, 11, new RequestHandler<IFeederServer>(Discharge))
                };
            }
        }

        private void Start(IFeederServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Start();
        }

        private void Stop(IFeederServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Stop();
        }

        private void Feed(IFeederServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Feed();
        }

        private void SetFeedLevel(IFeederServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            FeedRateLevel feedRate = reader.ReadEnum<FeedRateLevel>();
            target.SetFeedLevel(feedRate);
        }

        private void Discharge(IFeederServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Discharge();
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class FeederOperationRefusedLbBlockedException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FeederOperationRefusedLbBlockedException()
            : base(Id, "Operation refused, lightbarrier blocked")
        {
        }
    }
}
