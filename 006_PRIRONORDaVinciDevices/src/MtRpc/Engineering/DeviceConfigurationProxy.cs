using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
    public class DeviceConfigurationProxy : ProxyBase, IDeviceConfigurationProxy
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public const byte DeviceConfigurationInterfaceVersion = (byte)0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public const short DeviceConfigurationInterfaceId = (short)2009;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public const int DeviceConfigurationMtu = 114;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private const int SetConfigurationProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private const int GetSupportedConfigurationProcedureIndex = 1;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private const int GetConfigurationProcedureIndex = 2;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private const int GetInformationProcedureIndex = 3;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private const int SetSerialNumberProcedureIndex = 4;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private const int GetSerialNumberProcedureIndex = 5;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setConfigurationWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ResultWaitHandle<ushort[]> _getSupportedConfigurationWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ResultWaitHandle<float[]> _getConfigurationWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ResultWaitHandle<string> _getInformationWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setSerialNumberWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ResultWaitHandle<string> _getSerialNumberWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ByteSequence _setConfigurationSequence = new ByteSequence(0x00 , 0x0F);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ByteSequence _getSupportedConfigurationSequence = new ByteSequence(0x00 , 0x0F);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ByteSequence _getConfigurationSequence = new ByteSequence(0x00 , 0x0F);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ByteSequence _getInformationSequence = new ByteSequence(0x00 , 0x0F);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ByteSequence _setSerialNumberSequence = new ByteSequence(0x00 , 0x0F);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private readonly ByteSequence _getSerialNumberSequence = new ByteSequence(0x00 , 0x0F);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private bool _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public DeviceConfigurationProxy(byte targetNodeId)
            : base(targetNodeId , DeviceConfigurationInterfaceId , DeviceConfigurationInterfaceVersion)
        {
            _setConfigurationWaitHandle = new ResultWaitHandle<object>(_setConfigurationSequence.GetAndIncrement());
            _getSupportedConfigurationWaitHandle = new ResultWaitHandle<ushort[]>(_getSupportedConfigurationSequence.GetAndIncrement());
            _getConfigurationWaitHandle = new ResultWaitHandle<float[]>(_getConfigurationSequence.GetAndIncrement());
            _getInformationWaitHandle = new ResultWaitHandle<string>(_getInformationSequence.GetAndIncrement());
            _setSerialNumberWaitHandle = new ResultWaitHandle<object>(_setSerialNumberSequence.GetAndIncrement());
            _getSerialNumberWaitHandle = new ResultWaitHandle<string>(_getSerialNumberSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public DeviceConfigurationProxy(IRpcDispatcher dispatcher)
            : this((byte)0x00 , dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public DeviceConfigurationProxy(byte targetNodeId , IRpcDispatcher dispatcher)
            : base(targetNodeId , DeviceConfigurationInterfaceId , DeviceConfigurationInterfaceVersion , dispatcher)
        {
            _setConfigurationWaitHandle = new ResultWaitHandle<object>(_setConfigurationSequence.GetAndIncrement());
            _getSupportedConfigurationWaitHandle = new ResultWaitHandle<ushort[]>(_getSupportedConfigurationSequence.GetAndIncrement());
            _getConfigurationWaitHandle = new ResultWaitHandle<float[]>(_getConfigurationSequence.GetAndIncrement());
            _getInformationWaitHandle = new ResultWaitHandle<string>(_getInformationSequence.GetAndIncrement());
            _setSerialNumberWaitHandle = new ResultWaitHandle<object>(_setSerialNumberSequence.GetAndIncrement());
            _getSerialNumberWaitHandle = new ResultWaitHandle<string>(_getSerialNumberSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new ResponseHandlerDefinition(SetConfigurationProcedureIndex , SetConfigurationResponseHandler) ,
                    new ResponseHandlerDefinition(GetSupportedConfigurationProcedureIndex , GetSupportedConfigurationResponseHandler) ,
                    new ResponseHandlerDefinition(GetConfigurationProcedureIndex , GetConfigurationResponseHandler) ,
                    new ResponseHandlerDefinition(GetInformationProcedureIndex , GetInformationResponseHandler) ,
                    new ResponseHandlerDefinition(SetSerialNumberProcedureIndex , SetSerialNumberResponseHandler) ,
                    new ResponseHandlerDefinition(GetSerialNumberProcedureIndex , GetSerialNumberResponseHandler)
                };
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public void SetConfiguration(ushort index , float data)
        {
            SetConfiguration(index , data , null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public void SetConfiguration(ushort index , float data , int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(SetConfigurationProcedureIndex , 19);

            SerializerWriter serializerWrite = new SerializerWriter(request.Arguments);
            serializerWrite.Write(index);
            serializerWrite.Write(data);

            byte sequenceNumber;
            lock (_setConfigurationSequence)
            {
                sequenceNumber = _setConfigurationSequence.GetAndIncrement();
                _setConfigurationWaitHandle.Reset(sequenceNumber);

                SendTwoWayRequest(sequenceNumber , request);

                SyncWait(_setConfigurationWaitHandle , millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private void SetConfigurationResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setConfigurationWaitHandle.SetException(message.SequenceNumber , CreateException(serializerReader.ReadInt16()));
                }
                else
                {
                    _setConfigurationWaitHandle.SetResult(message.SequenceNumber , null);
                }
            }
            catch (Exception ex)
            {
                _setConfigurationWaitHandle.SetException(message.SequenceNumber , CreateDeserializationError(ex , message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public ushort[] GetSupportedConfiguration()
        {
            return GetSupportedConfiguration(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public ushort[] GetSupportedConfiguration(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetSupportedConfigurationProcedureIndex , 45);

            byte sequenceNumber;
            lock (_getSupportedConfigurationSequence)
            {
                sequenceNumber = _getSupportedConfigurationSequence.GetAndIncrement();
                _getSupportedConfigurationWaitHandle.Reset(sequenceNumber);

                SendTwoWayRequest(sequenceNumber , request);

                return SyncWait(_getSupportedConfigurationWaitHandle , millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private void GetSupportedConfigurationResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getSupportedConfigurationWaitHandle.SetException(message.SequenceNumber , CreateException(serializerReader.ReadInt16()));
                }
                else
                {
                    ushort[] indices = serializerReader.ReadArrayUInt16();
                    _getSupportedConfigurationWaitHandle.SetResult(message.SequenceNumber , indices);
                }
            }
            catch (Exception ex)
            {
                _getSupportedConfigurationWaitHandle.SetException(message.SequenceNumber , CreateDeserializationError(ex , message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public float[] GetConfiguration(ushort[] indices)
        {
            return GetConfiguration(indices , null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public float[] GetConfiguration(ushort[] indices , int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetConfigurationProcedureIndex , 77);

            SerializerWriter serializerWrite = new SerializerWriter(request.Arguments);
            serializerWrite.Write(indices , 16);

            byte sequenceNumber;
            lock (_getConfigurationSequence)
            {
                sequenceNumber = _getConfigurationSequence.GetAndIncrement();
                _getConfigurationWaitHandle.Reset(sequenceNumber);

                SendTwoWayRequest(sequenceNumber , request);

                return SyncWait(_getConfigurationWaitHandle , millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private void GetConfigurationResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getConfigurationWaitHandle.SetException(message.SequenceNumber , CreateException(serializerReader.ReadInt16()));
                }
                else
                {
                    float[] data = serializerReader.ReadArrayFloat32();
                    _getConfigurationWaitHandle.SetResult(message.SequenceNumber , data);
                }
            }
            catch (Exception ex)
            {
                _getConfigurationWaitHandle.SetException(message.SequenceNumber , CreateDeserializationError(ex , message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public string GetInformation(ushort index)
        {
            return GetInformation(index , null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public string GetInformation(ushort index , int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetInformationProcedureIndex , (int)DeviceConfigurationMtu);

            SerializerWriter serializerWrite = new SerializerWriter(request.Arguments);
            serializerWrite.Write(index);

            byte sequenceNumber;
            lock (_getInformationSequence)
            {
                sequenceNumber = _getInformationSequence.GetAndIncrement();
                _getInformationWaitHandle.Reset(sequenceNumber);

                SendTwoWayRequest(sequenceNumber , request);

                return SyncWait(_getInformationWaitHandle , millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private void GetInformationResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getInformationWaitHandle.SetException(message.SequenceNumber , CreateException(serializerReader.ReadInt16()));
                }
                else
                {
                    string info = serializerReader.ReadString();
                    _getInformationWaitHandle.SetResult(message.SequenceNumber , info);
                }
            }
            catch (Exception ex)
            {
                _getInformationWaitHandle.SetException(message.SequenceNumber , CreateDeserializationError(ex , message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public void SetSerialNumber(string serialNumber)
        {
            SetSerialNumber(serialNumber , null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public void SetSerialNumber(string serialNumber , int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(SetSerialNumberProcedureIndex , 29);

            SerializerWriter serializerWrite = new SerializerWriter(request.Arguments);
            serializerWrite.Write(serialNumber , 15);

            byte sequenceNumber;
            lock (_setSerialNumberSequence)
            {
                sequenceNumber = _setSerialNumberSequence.GetAndIncrement();
                _setSerialNumberWaitHandle.Reset(sequenceNumber);

                SendTwoWayRequest(sequenceNumber , request);

                SyncWait(_setSerialNumberWaitHandle , millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private void SetSerialNumberResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setSerialNumberWaitHandle.SetException(message.SequenceNumber , CreateException(serializerReader.ReadInt16()));
                }
                else
                {
                    _setSerialNumberWaitHandle.SetResult(message.SequenceNumber , null);
                }
            }
            catch (Exception ex)
            {
                _setSerialNumberWaitHandle.SetException(message.SequenceNumber , CreateDeserializationError(ex , message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public string GetSerialNumber()
        {
            return GetSerialNumber(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        public string GetSerialNumber(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetSerialNumberProcedureIndex , 29);

            byte sequenceNumber;
            lock (_getSerialNumberSequence)
            {
                sequenceNumber = _getSerialNumberSequence.GetAndIncrement();
                _getSerialNumberWaitHandle.Reset(sequenceNumber);

                SendTwoWayRequest(sequenceNumber , request);

                return SyncWait(_getSerialNumberWaitHandle , millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private void GetSerialNumberResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getSerialNumberWaitHandle.SetException(message.SequenceNumber , CreateException(serializerReader.ReadInt16()));
                }
                else
                {
                    string serialNumber = serializerReader.ReadString();
                    _getSerialNumberWaitHandle.SetResult(message.SequenceNumber , serialNumber);
                }
            }
            catch (Exception ex)
            {
                _getSerialNumberWaitHandle.SetException(message.SequenceNumber , CreateDeserializationError(ex , message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new DeviceConfigurationIndexOutOfRangeException();
                case 1025:
                    return new DeviceConfigurationReadWriteFailedException();
                case 1026:
                    return new DeviceConfigurationCommandNotSupportedException();
                case 1027:
                    return new DeviceConfigurationInvalidParamException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        [SuppressMessage("Microsoft.Usage" , "CA1816:CallGCSuppressFinalizeCorrectly" , Justification = "GC.SuppressFinalize is called in base")]
        [SuppressMessage("Microsoft.Design" , "CA1063:ImplementIDisposableCorrectly" , Justification = "Standard IDisposable pattern is implemented")]
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base" , "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _setConfigurationWaitHandle.Dispose();
                    _getSupportedConfigurationWaitHandle.Dispose();
                    _getConfigurationWaitHandle.Dispose();
                    _getInformationWaitHandle.Dispose();
                    _setSerialNumberWaitHandle.Dispose();
                    _getSerialNumberWaitHandle.Dispose();
                }

                _disposed = true;
            }

            // Let the base class do its cleaning too
            base.Dispose(disposing);
        }
    }
}
