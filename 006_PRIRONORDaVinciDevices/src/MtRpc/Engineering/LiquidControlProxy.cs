namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    ///     Proxy class for liquid control interface
    /// </summary>
    public class LiquidControlProxy : ProxyBase, ILiquidControlProxy
    {
        /// <summary>
        ///     MTU value declared for request controlling the liquid functionalities
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LiquidControlMtu = 30;

        /// <summary>
        ///     The interface id for liquid control
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LiquidControlInterfaceId = 2007;

        /// <summary>
        ///     The interface version for liquid control
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LiquidControlInterfaceVersion = 0;

        /// <summary>
        ///     The procedure index for "setLiquidControlMode"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetLiquidControlModeProcedureIndex = 0;

        /// <summary>
        ///     The procedure index for "getLiquidControlMode"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetLiquidControlModeProcedureIndex = 1;

        /// <summary>
        ///     The procedure index for "setLiquidControlSettings"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetLiquidControlSettingsProcedureIndex = 2;

        /// <summary>
        ///     The procedure index for "getLiquidControlSettings"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetLiquidControlSettingsProcedureIndex = 3;

        /// <summary>
        ///     <see cref="ResultWaitHandle{TResult}" /> for method "SetLiquidControlMode"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setLiquidControlModeWaitHandle;

        /// <summary>
        ///     <see cref="ResultWaitHandle{TResult}" /> for method "GetLiquidControlMode"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<LiquidControlMode> _getLiquidControlModeWaitHandle;

        /// <summary>
        ///     <see cref="ResultWaitHandle{TResult}" /> for method "SetLiquidControlSettings"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setLiquidControlSettingsWaitHandle;

        /// <summary>
        ///     <see cref="ResultWaitHandle{TResult}" /> for method "GetLiquidControlSettings"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<LiquidControlSettings> _getLiquidControlSettingsWaitHandle;

        /// <summary>
        ///     Since a ResetEvent is a disposable resource we should implement IDisposable
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        ///     The sequence counter for method "SetLiquidControlMode"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setLiquidControlModeSequence = new ByteSequence(0, 15);

        /// <summary>
        ///     The sequence counter for method "GetLiquidControlMode"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLiquidControlModeSequence = new ByteSequence(0, 15);

        /// <summary>
        ///     The sequence counter for method "SetLiquidControlSettings"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setLiquidControlSettingsSequence = new ByteSequence(0, 15);

        /// <summary>
        ///     The sequence counter for method "GetLiquidControlSettings"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLiquidControlSettingsSequence = new ByteSequence(0, 15);

        /// <summary>
        ///     Initializes a new instance of the <see cref="LiquidControlProxy" /> class.
        /// </summary>
        /// <param name="targetNodeId">
        ///     The target node id.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlProxy(byte targetNodeId)
            : base(targetNodeId, LiquidControlInterfaceId, LiquidControlInterfaceVersion)
        {
            _setLiquidControlModeWaitHandle =
                new ResultWaitHandle<object>(_setLiquidControlModeSequence.GetAndIncrement());

            _getLiquidControlModeWaitHandle =
                new ResultWaitHandle<LiquidControlMode>(_getLiquidControlModeSequence.GetAndIncrement());

            _setLiquidControlSettingsWaitHandle =
                new ResultWaitHandle<object>(_setLiquidControlSettingsSequence.GetAndIncrement());

            _getLiquidControlSettingsWaitHandle =
                new ResultWaitHandle<LiquidControlSettings>(_getLiquidControlSettingsSequence.GetAndIncrement());
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="LiquidControlProxy" /> class.
        /// </summary>
        /// <param name="dispatcher">
        ///     The dispatcher.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlProxy(IRpcDispatcher dispatcher)
            : this((byte)0, dispatcher)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="LiquidControlProxy" /> class.
        /// </summary>
        /// <param name="targetNodeId">
        ///     The target node id.
        /// </param>
        /// <param name="dispatcher">
        ///     The dispatcher.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, LiquidControlInterfaceId, LiquidControlInterfaceVersion, dispatcher)
        {
            _setLiquidControlModeWaitHandle =
                new ResultWaitHandle<object>(_setLiquidControlModeSequence.GetAndIncrement());

            _getLiquidControlModeWaitHandle =
                new ResultWaitHandle<LiquidControlMode>(_getLiquidControlModeSequence.GetAndIncrement());

            _setLiquidControlSettingsWaitHandle =
                new ResultWaitHandle<object>(_setLiquidControlSettingsSequence.GetAndIncrement());

            _getLiquidControlSettingsWaitHandle =
                new ResultWaitHandle<LiquidControlSettings>(_getLiquidControlSettingsSequence.GetAndIncrement());
        }

        /// <summary>
        ///     Gets the response handler definitions of interface "liquid control"
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override System.Collections.Generic.IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[]
                           {
                               new ResponseHandlerDefinition(
                                   SetLiquidControlModeProcedureIndex, 
                                   SetLiquidControlModeResponseHandler), 
                               new ResponseHandlerDefinition(
                                   GetLiquidControlModeProcedureIndex, 
                                   GetLiquidControlModeResponseHandler), 
                               new ResponseHandlerDefinition(
                                   SetLiquidControlSettingsProcedureIndex, 
                                   SetLiquidControlSettingsResponseHandler), 
                               new ResponseHandlerDefinition(
                                   GetLiquidControlSettingsProcedureIndex, 
                                   GetLiquidControlSettingsResponseHandler)
                           };
            }
        }

        #region LiquidControlProxy.SetLiquidControlMode

        /// <summary>
        ///     Sets the current LiquidControlMode.
        /// </summary>
        /// <param name="mode">
        ///     The mode to be set.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLiquidControlMode(LiquidControlMode mode)
        {
            this.SetLiquidControlMode(mode, null);
        }

        /// <summary>
        ///     Sets the current LiquidControlMode.
        /// </summary>
        /// <param name="mode">
        ///     The mode to be set.
        /// </param>
        /// <param name="millisecondsTimeout">
        ///     Time in milliseconds to wait for a response from callee.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLiquidControlMode(LiquidControlMode mode, int? millisecondsTimeout)
        {
            var setLiquidControlModeRequest = CreateTwoWayRequest(
                SetLiquidControlModeProcedureIndex, 
                14);

            var inParameters = new SerializerWriter(setLiquidControlModeRequest.Arguments);
            inParameters.Write(mode);

            byte frameSequence;
            lock (_setLiquidControlModeSequence)
            {
                frameSequence = _setLiquidControlModeSequence.GetAndIncrement();

                _setLiquidControlModeWaitHandle.Reset(frameSequence);

                SendTwoWayRequest(frameSequence, setLiquidControlModeRequest);

                SyncWait(
                    _setLiquidControlModeWaitHandle, 
                    millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        ///     Sets the LiquidControlMode response handler.
        /// </summary>
        /// <param name="message">
        ///     The message.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetLiquidControlModeResponseHandler(IRpcMessage message)
        {
            try
            {
                var outParameters = new SerializerReader(message.Arguments);

                if (message.MessageType != RpcMessageType.Exception)
                {
                    _setLiquidControlModeWaitHandle.SetResult(message.SequenceNumber, null);
                }
                else
                {
                    _setLiquidControlModeWaitHandle.SetException(
                        message.SequenceNumber, 
                        CreateException(outParameters.ReadInt16()));
                }
            }
            catch (Exception exception)
            {
                _setLiquidControlModeWaitHandle.SetException(
                    message.SequenceNumber, 
                    CreateDeserializationError(exception, message));
            }
        }

        #endregion

        #region LiquidControlProxy.GetLiquidControlMode

        /// <summary>
        ///     Gets the current LiquidControlMode.
        /// </summary>
        /// <returns>
        ///     The mode of the liquid control.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlMode GetLiquidControlMode()
        {
            return this.GetLiquidControlMode(null);
        }

        /// <summary>
        ///     Gets the current LiquidControlMode.
        /// </summary>
        /// <param name="millisecondsTimeout">
        ///     Time in milliseconds to wait for a response from callee.
        /// </param>
        /// <returns>
        ///     The mode of the liquid control.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlMode GetLiquidControlMode(int? millisecondsTimeout)
        {
            var getLiquidControlModeRequest = CreateTwoWayRequest(
                GetLiquidControlModeProcedureIndex, 
                14);

            byte frameSequence;
            lock (_getLiquidControlModeSequence)
            {
                frameSequence = _getLiquidControlModeSequence.GetAndIncrement();

                _getLiquidControlModeWaitHandle.Reset(frameSequence);

                SendTwoWayRequest(frameSequence, getLiquidControlModeRequest);

                var returnValue = SyncWait(_getLiquidControlModeWaitHandle, millisecondsTimeout ?? DefaultTimeout);

                return returnValue;
            }
        }

        /// <summary>
        ///     Gets the LiquidControlMode response handler.
        /// </summary>
        /// <param name="message">
        ///     The message.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetLiquidControlModeResponseHandler(IRpcMessage message)
        {
            try
            {
                var outParameters = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getLiquidControlModeWaitHandle.SetException(
                        message.SequenceNumber, 
                        CreateException(outParameters.ReadInt16()));

                    return;
                }

                var returnValue = outParameters.ReadEnum<LiquidControlMode>();
                _getLiquidControlModeWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception exception)
            {
                _getLiquidControlModeWaitHandle.SetException(
                    message.SequenceNumber, 
                    CreateDeserializationError(exception, message));
            }
        }

        #endregion

        #region LiquidControlProxy.SetLiquidControlSettings

        /// <summary>
        ///     Sets the current LiquidControlSettings.
        /// </summary>
        /// <param name="settings">
        ///     The liquid control settings to be set.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLiquidControlSettings(LiquidControlSettings settings)
        {
            this.SetLiquidControlSettings(settings, null);
        }

        /// <summary>
        ///     Sets the current LiquidControlSettings.
        /// </summary>
        /// <param name="settings">
        ///     The liquid control settings to be set.
        /// </param>
        /// <param name="millisecondsTimeout">
        ///     Time in milliseconds to wait for a response from callee.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLiquidControlSettings(LiquidControlSettings settings, int? millisecondsTimeout)
        {
            var setLiquidControlSettingsRequest = CreateTwoWayRequest(
                SetLiquidControlSettingsProcedureIndex, 
                LiquidControlMtu);

            var inParameters = new SerializerWriter(setLiquidControlSettingsRequest.Arguments);
            inParameters.Write(settings);

            byte frameSequence;
            lock (_setLiquidControlSettingsSequence)
            {
                frameSequence = _setLiquidControlSettingsSequence.GetAndIncrement();

                _setLiquidControlSettingsWaitHandle.Reset(frameSequence);

                SendTwoWayRequest(frameSequence, setLiquidControlSettingsRequest);

                SyncWait(
                    _setLiquidControlSettingsWaitHandle, 
                    millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        ///     Sets the LiquidControlSettings response handler.
        /// </summary>
        /// <param name="message">
        ///     The message.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetLiquidControlSettingsResponseHandler(IRpcMessage message)
        {
            try
            {
                var outParameters = new SerializerReader(message.Arguments);

                if (message.MessageType != RpcMessageType.Exception)
                {
                    _setLiquidControlSettingsWaitHandle.SetResult(message.SequenceNumber, null);
                }
                else
                {
                    _setLiquidControlSettingsWaitHandle.SetException(
                        message.SequenceNumber, 
                        CreateException(outParameters.ReadInt16()));
                }
            }
            catch (Exception exception)
            {
                _setLiquidControlSettingsWaitHandle.SetException(
                    message.SequenceNumber, 
                    CreateDeserializationError(exception, message));
            }
        }

        #endregion

        #region LiquidControlProxy.GetLiquidControlSettings

        /// <summary>
        ///     Gets the current LiquidControlSettings.
        /// </summary>
        /// <returns>
        ///     The current liquid control settings.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlSettings GetLiquidControlSettings()
        {
            return this.GetLiquidControlSettings(null);
        }

        /// <summary>
        ///     Gets the current LiquidControlSettings.
        /// </summary>
        /// <param name="millisecondsTimeout">
        ///     Time in milliseconds to wait for a response from callee.
        /// </param>
        /// <returns>
        ///     The current liquid control settings.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LiquidControlSettings GetLiquidControlSettings(int? millisecondsTimeout)
        {
            var getLiquidControlSettingsRequest = CreateTwoWayRequest(
                GetLiquidControlSettingsProcedureIndex, 
                LiquidControlMtu);

            byte frameSequence;
            lock (_getLiquidControlSettingsSequence)
            {
                frameSequence = _getLiquidControlSettingsSequence.GetAndIncrement();

                _getLiquidControlSettingsWaitHandle.Reset(frameSequence);

                SendTwoWayRequest(frameSequence, getLiquidControlSettingsRequest);

                var returnValue = SyncWait(_getLiquidControlSettingsWaitHandle, millisecondsTimeout ?? DefaultTimeout);

                return returnValue;
            }
        }

        /// <summary>
        ///     Gets the currently liquid control settings response handler.
        /// </summary>
        /// <param name="message">
        ///     The message.
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetLiquidControlSettingsResponseHandler(IRpcMessage message)
        {
            try
            {
                var outParameters = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getLiquidControlSettingsWaitHandle.SetException(
                        message.SequenceNumber, 
                        CreateException(outParameters.ReadInt16()));

                    return;
                }

                var returnValue = outParameters.Read<LiquidControlSettings>();
                _getLiquidControlSettingsWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception exception)
            {
                _getLiquidControlSettingsWaitHandle.SetException(
                    message.SequenceNumber, 
                    CreateDeserializationError(exception, message));
            }
        }

        #endregion

        /// <summary>
        ///     Convert ErrorIds for this interface to according exceptions.
        /// </summary>
        /// <param name="exceptionId">
        ///     Id of error.
        /// </param>
        /// <returns>
        ///     The <see cref="Exception" />.
        /// </returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new LiquidControlInvalidParamException();
                case 1025:
                    return new LiquidControlOperationRefusedException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        /// <summary>
        ///     Clean up all resources.
        /// </summary>
        /// <param name="disposing">
        ///     if set to <c>true</c> [disposing].
        /// </param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _setLiquidControlModeWaitHandle.Dispose();
                    _getLiquidControlModeWaitHandle.Dispose();
                    _setLiquidControlSettingsWaitHandle.Dispose();
                    _getLiquidControlSettingsWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
