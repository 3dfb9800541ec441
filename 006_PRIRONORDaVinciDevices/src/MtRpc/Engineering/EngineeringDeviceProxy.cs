namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using global::System;
    using global::System.Reflection;
    using global::System.Collections.Generic;
    using global::System.Threading;
    using global::System.Text;
	using global::System.CodeDom.Compiler;
	using global::System.Diagnostics.CodeAnalysis;
	using global::System.Runtime.CompilerServices;
	using global::System.Runtime.InteropServices;
    
    using global::PRIRONOR.Spectra.MtRpc;
    using global::PRIRONOR.Spectra.MtRpc.Serializer;

    public class EngineeringDeviceProxy : ProxyBase, IEngineeringDeviceProxy
    {
        #region Constructors

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public EngineeringDeviceProxy(byte targetNodeId)
            : base(targetNodeId, EngineeringDeviceInterfaceId, EngineeringDeviceInterfaceVersion)
        {
            _getAvailableRestartModesWaitHandle = new ResultWaitHandle<uint>(_getAvailableRestartModesSequence.GetAndIncrement());
            _restartWaitHandle = new ResultWaitHandle<object>(_restartSequence.GetAndIncrement());
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public EngineeringDeviceProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher) { }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public EngineeringDeviceProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, EngineeringDeviceInterfaceId, EngineeringDeviceInterfaceVersion, dispatcher)
        {
            _getAvailableRestartModesWaitHandle = new ResultWaitHandle<uint>(_getAvailableRestartModesSequence.GetAndIncrement());
            _restartWaitHandle = new ResultWaitHandle<object>(_restartSequence.GetAndIncrement());
        }

        #endregion Constructors

        #region Public Constants

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const int EngineeringDeviceMtu = 16;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short EngineeringDeviceInterfaceId = 2011;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte EngineeringDeviceInterfaceVersion = 0;

        #endregion /Public Constants

        #region Private Constants

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetAvailableRestartModesProcedureIndex = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int RestartProcedureIndex = 1;

        #endregion /Private Constants

        #region Public Properties

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override sealed IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return (new[]
                {
                    new ResponseHandlerDefinition(GetAvailableRestartModesProcedureIndex, GetAvailableRestartModesResponseHandler),
					new ResponseHandlerDefinition(RestartProcedureIndex, RestartResponseHandler),
                });
            }
        }

        #endregion /Public Properties

        #region Public Methods

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint GetAvailableRestartModes()
        {
            return GetAvailableRestartModes(null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint GetAvailableRestartModes(int? millisecondsTimeout)
        {
			IRpcMessage request = CreateTwoWayRequest(GetAvailableRestartModesProcedureIndex, EngineeringDeviceMtu);

            uint result;

			lock(_getAvailableRestartModesSequence)
			{
				var sequenceNumber = _getAvailableRestartModesSequence.GetAndIncrement();

                _getAvailableRestartModesWaitHandle.Reset(sequenceNumber);

				SendTwoWayRequest(sequenceNumber, request);
                
                result = SyncWait(_getAvailableRestartModesWaitHandle, millisecondsTimeout.HasValue ? (int)millisecondsTimeout.Value : DefaultTimeout);
            }

            return result;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAvailableRestartModesResponseHandler(IRpcMessage message)
        {
            try
            {
                var deserializer = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getAvailableRestartModesWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
                }
                else
                {
					uint result = deserializer.ReadUInt32();


					_getAvailableRestartModesWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception exc)
            {
                _getAvailableRestartModesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exc, message));
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Restart(uint mode)
        {
            Restart(mode, null);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Restart(uint mode, int? millisecondsTimeout)
        {
			IRpcMessage request = CreateTwoWayRequest(RestartProcedureIndex, EngineeringDeviceMtu);

            var serializer = new SerializerWriter(request.Arguments);
			serializer.Write(mode);

			lock(_restartSequence)
			{
				var sequenceNumber = _restartSequence.GetAndIncrement();

                _restartWaitHandle.Reset(sequenceNumber);

				SendTwoWayRequest(sequenceNumber, request);
                
                SyncWait(_restartWaitHandle, millisecondsTimeout.HasValue ? (int)millisecondsTimeout.Value : DefaultTimeout);
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void RestartResponseHandler(IRpcMessage message)
        {
            try
            {
                var deserializer = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _restartWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
                }
                else
                {
                    _restartWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception exc)
            {
                _restartWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(exc, message));
            }
        }
        #endregion Public Methods

        #region Private Methods

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch(exceptionId)
            {
                case EngineeringDeviceUnknownErrorException.Id:
                    return new EngineeringDeviceUnknownErrorException();
                case EngineeringDeviceInvalidParamException.Id:
                    return new EngineeringDeviceInvalidParamException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        #endregion Private Methods

        #region Dispose

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<uint> _getAvailableRestartModesWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _restartWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _getAvailableRestartModesWaitHandle.Dispose();
                    _restartWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion /Dispose

        #region LocalSequenceVariables

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAvailableRestartModesSequence = new ByteSequence(0, 15);
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _restartSequence = new ByteSequence(0, 15);

        #endregion
    }

}
