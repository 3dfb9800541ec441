using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    public class DeviceLogProxy : ProxyBase, IDeviceLogProxy
    {
        #region constants
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int32 DeviceLogMtu = 14;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 DeviceLogInterfaceId = 43;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Byte DeviceLogInterfaceVersion = 0;
        #endregion

        #region private constants

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
         private const Int32 SetLogLevelProcedureIndex = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
         private const Int32 GetLogLevelProcedureIndex = 1;
        #endregion

        #region private properties
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<Object> _setLogLevelWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<LogLevel> _getLogLevelWaitHandle;
        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Boolean _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceLogProxy(Byte targetNodeId) : base(targetNodeId, DeviceLogInterfaceId, DeviceLogInterfaceVersion)
        {
            _setLogLevelWaitHandle = new ResultWaitHandle<Object>(_setLogLevelSequence.GetAndIncrement());
            _getLogLevelWaitHandle = new ResultWaitHandle<LogLevel>(_getLogLevelSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceLogProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceLogProxy(Byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, DeviceLogInterfaceId, DeviceLogInterfaceVersion, dispatcher)
        {
            _setLogLevelWaitHandle = new ResultWaitHandle<Object>(_setLogLevelSequence.GetAndIncrement());
            _getLogLevelWaitHandle = new ResultWaitHandle<LogLevel>(_getLogLevelSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[]
                {
                    new ResponseHandlerDefinition(SetLogLevelProcedureIndex, SetLogLevelResponseHandler),
                    new ResponseHandlerDefinition(GetLogLevelProcedureIndex, GetLogLevelResponseHandler),
                };
            }
        }

        #region IDeviceLogProxy

        #region SetLogLevel
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        readonly ByteSequence _setLogLevelSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLogLevel (LogLevel level)
        {
            SetLogLevel(level, null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLogLevel (LogLevel level, Int32? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(SetLogLevelProcedureIndex, DeviceLogMtu);
            SerializerWriter writer = new SerializerWriter(message.Arguments);
            writer.Write((Enum)level);
            Byte setLogLevelRequestSequenceNumber;
            lock (_setLogLevelSequence)
            {
                setLogLevelRequestSequenceNumber = _setLogLevelSequence.GetAndIncrement();
                _setLogLevelWaitHandle.Reset(setLogLevelRequestSequenceNumber);
                base.SendTwoWayRequest(setLogLevelRequestSequenceNumber, message);
                SyncWait(_setLogLevelWaitHandle, millisecondsTimeout ?? base.DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetLogLevelResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                     _setLogLevelWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                     _setLogLevelWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setLogLevelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion
        
        #region GetLogLevel
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        readonly ByteSequence _getLogLevelSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LogLevel GetLogLevel ()
        {
            return GetLogLevel(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LogLevel GetLogLevel (Int32? millisecondsTimeout)
        {
            IRpcMessage message = CreateTwoWayRequest(GetLogLevelProcedureIndex, DeviceLogMtu);
            Byte getLogLevelRequestSequenceNumber;
            lock (_getLogLevelSequence)
            {
                getLogLevelRequestSequenceNumber = _getLogLevelSequence.GetAndIncrement();
                _getLogLevelWaitHandle.Reset(getLogLevelRequestSequenceNumber);
                base.SendTwoWayRequest(getLogLevelRequestSequenceNumber, message);
                return SyncWait(_getLogLevelWaitHandle, millisecondsTimeout ?? base.DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetLogLevelResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                     _getLogLevelWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    LogLevel level = reader.ReadEnum<LogLevel>();
                     _getLogLevelWaitHandle.SetResult(message.SequenceNumber, level);
                }
            }
            catch (Exception ex)
            {
                _getLogLevelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion
        
        #endregion

        #region private methods
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        #endregion

        #region MtRpc ProxyBase
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _setLogLevelWaitHandle.Dispose();
                    _getLogLevelWaitHandle.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
    

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DeviceLogStub : StubBase<IDeviceLogServer>, IDeviceLogStub
    {
        #region constants
        public const Int32 DeviceLogMtu = 14;
        public const Int16 DeviceLogInterfaceId = 43;
        public const Byte DeviceLogInterfaceVersion = 0;
        #endregion
        
        private const Byte SetLogLevelProcedureIndex = 0;
        private const Byte GetLogLevelProcedureIndex = 1;

        public DeviceLogStub (IDeviceLogServer target) : base(DeviceLogInterfaceId, DeviceLogInterfaceVersion, target)
        {
        }
        
        public DeviceLogStub (IDeviceLogServer target, IRpcDispatcher dispatcher) : base(DeviceLogInterfaceId, DeviceLogInterfaceVersion, target, dispatcher)
        {
        }

        public DeviceLogStub () : base (DeviceLogInterfaceId, DeviceLogInterfaceVersion)
        {
        }

        public sealed override IEnumerable<RequestHandlerDefinition<IDeviceLogServer>> RequestHandlerDefinitions 
        {
            get
            {
                return new RequestHandlerDefinition<IDeviceLogServer>[]
                {
                    new RequestHandlerDefinition<IDeviceLogServer>(SetLogLevelProcedureIndex, true, DeviceLogMtu, SetLogLevel),
                    new RequestHandlerDefinition<IDeviceLogServer>(GetLogLevelProcedureIndex, true, DeviceLogMtu, GetLogLevel),
                };
            }
        }

        #region IDeviceLog
        private void SetLogLevel(IDeviceLogServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            LogLevel level = reader.ReadEnum<LogLevel>();
            target.SetLogLevel(header, level);
        }

        private void GetLogLevel(IDeviceLogServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            LogLevel returnValue = target.GetLogLevel(header);
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write((Enum)returnValue);
        }

        #endregion
    }
}
