namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    public partial class LoadcellSettingsProxy : PRIRONOR.Spectra.MtRpc.ProxyBase, ILoadcellSettingsProxy, PRIRONOR.Spectra.MtRpc.IProxy
    {
        /// <summary>
        /// Gets the automatic zero configuration.
        /// </summary>
        /// <returns>PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticZeroConfig(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetAutomaticZeroConfigProcedureIndex, GetAutomaticZeroConfigProcedureIndex);

            {
                byte sequenceNumber;

                lock (_getAutomaticZeroConfigSequence)
                {
                    sequenceNumber = _getAutomaticZeroConfigSequence.GetAndIncrement();
                    _getAutomaticZeroConfigWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue returnValue = (PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue) SyncWait(_getAutomaticZeroConfigWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'GetAutomaticZeroConfig'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAutomaticZeroConfigResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getAutomaticZeroConfigWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue data = (PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue) reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();
                    _getAutomaticZeroConfigWaitHandle.SetResult(message.SequenceNumber, data);
                }
            }
            catch (System.Exception e)
            {
                _getAutomaticZeroConfigWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Sets the automatic zero configuration.
        /// </summary>
        /// <param name="threshold">PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticZeroConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold)
        {
            SetAutomaticZeroConfig(threshold, default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Sets the automatic zero configuration.
        /// </summary>
        /// <param name="threshold">PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticZeroConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold, System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(SetAutomaticZeroConfigProcedureIndex, GetAutomaticZeroConfigProcedureIndex);
            PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
            writer.Write(threshold);

            {
                byte sequenceNumber;

                lock (_setAutomaticZeroConfigSequence)
                {
                    sequenceNumber = _setAutomaticZeroConfigSequence.GetAndIncrement();
                    _setAutomaticZeroConfigWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    SyncWait(_setAutomaticZeroConfigWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'SetAutomaticZeroConfig'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetAutomaticZeroConfigResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _setAutomaticZeroConfigWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setAutomaticZeroConfigWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                _setAutomaticZeroConfigWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Gets the automatic tare.
        /// </summary>
        /// <returns>System.Boolean</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Boolean GetAutomaticTare()
        {
            return GetAutomaticTare(default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Gets the automatic tare.
        /// </summary>
        /// <returns>System.Boolean</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Boolean GetAutomaticTare(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetAutomaticTareProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);

            {
                byte sequenceNumber;

                lock (_getAutomaticTareSequence)
                {
                    sequenceNumber = _getAutomaticTareSequence.GetAndIncrement();
                    _getAutomaticTareWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    System.Boolean returnValue = (System.Boolean) SyncWait(_getAutomaticTareWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'GetAutomaticTare'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAutomaticTareResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getAutomaticTareWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    System.Boolean data = (System.Boolean) reader.ReadBool();
                    _getAutomaticTareWaitHandle.SetResult(message.SequenceNumber, data);
                }
            }
            catch (System.Exception e)
            {
                _getAutomaticTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Sets the automatic tare.
        /// </summary>
        /// <param name="on">System.Boolean</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticTare(System.Boolean on)
        {
            SetAutomaticTare(on, default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Sets the automatic tare.
        /// </summary>
        /// <param name="on">System.Boolean</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticTare(System.Boolean on, System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(SetAutomaticTareProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
            writer.Write(on);

            {
                byte sequenceNumber;

                lock (_setAutomaticTareSequence)
                {
                    sequenceNumber = _setAutomaticTareSequence.GetAndIncrement();
                    _setAutomaticTareWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    SyncWait(_setAutomaticTareWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'SetAutomaticTare'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetAutomaticTareResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _setAutomaticTareWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setAutomaticTareWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                _setAutomaticTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Gets the automatic tare configuration.
        /// </summary>
        /// <returns>PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticTareConfig()
        {
            return GetAutomaticTareConfig(default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Gets the automatic tare configuration.
        /// </summary>
        /// <returns>PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticTareConfig(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetAutomaticTareConfigProcedureIndex, GetAutomaticZeroConfigProcedureIndex);

            {
                byte sequenceNumber;

                lock (_getAutomaticTareConfigSequence)
                {
                    sequenceNumber = _getAutomaticTareConfigSequence.GetAndIncrement();
                    _getAutomaticTareConfigWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue returnValue = (PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue) SyncWait(_getAutomaticTareConfigWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'GetAutomaticTareConfig'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAutomaticTareConfigResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getAutomaticTareConfigWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue data = (PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue) reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();
                    _getAutomaticTareConfigWaitHandle.SetResult(message.SequenceNumber, data);
                }
            }
            catch (System.Exception e)
            {
                _getAutomaticTareConfigWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Sets the automatic tare configuration.
        /// </summary>
        /// <param name="threshold">PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticTareConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold)
        {
            SetAutomaticTareConfig(threshold, default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Sets the automatic tare configuration.
        /// </summary>
        /// <param name="threshold">PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticTareConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold, System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(SetAutomaticTareConfigProcedureIndex, GetAutomaticZeroConfigProcedureIndex);
            PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
            writer.Write(threshold);

            {
                byte sequenceNumber;

                lock (_setAutomaticTareConfigSequence)
                {
                    sequenceNumber = _setAutomaticTareConfigSequence.GetAndIncrement();
                    _setAutomaticTareConfigWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    SyncWait(_setAutomaticTareConfigWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'SetAutomaticTareConfig'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetAutomaticTareConfigResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _setAutomaticTareConfigWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setAutomaticTareConfigWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                _setAutomaticTareConfigWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Gets the available adjustment settings.
        /// </summary>
        /// <returns>AvailableAdjustmentSettings</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AvailableAdjustmentSettings GetAvailableAdjustmentSettings()
        {
            return GetAvailableAdjustmentSettings(default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Gets the available adjustment settings.
        /// </summary>
        /// <returns>AvailableAdjustmentSettings</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AvailableAdjustmentSettings GetAvailableAdjustmentSettings(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetAvailableAdjustmentSettingsProcedureIndex, 65);

            {
                byte sequenceNumber;

                lock (_getAvailableAdjustmentSettingsSequence)
                {
                    sequenceNumber = _getAvailableAdjustmentSettingsSequence.GetAndIncrement();
                    _getAvailableAdjustmentSettingsWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    AvailableAdjustmentSettings returnValue = (AvailableAdjustmentSettings) SyncWait(_getAvailableAdjustmentSettingsWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'GetAvailableAdjustmentSettings'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAvailableAdjustmentSettingsResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getAvailableAdjustmentSettingsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    AvailableAdjustmentSettings data = (AvailableAdjustmentSettings) reader.Read<AvailableAdjustmentSettings>();
                    _getAvailableAdjustmentSettingsWaitHandle.SetResult(message.SequenceNumber, data);
                }
            }
            catch (System.Exception e)
            {
                _getAvailableAdjustmentSettingsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Gets the fact enabled.
        /// </summary>
        /// <returns>System.Boolean</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Boolean GetFactEnabled()
        {
            return GetFactEnabled(default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Gets the fact enabled.
        /// </summary>
        /// <returns>System.Boolean</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Boolean GetFactEnabled(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetFactEnabledProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);

            {
                byte sequenceNumber;

                lock (_getFactEnabledSequence)
                {
                    sequenceNumber = _getFactEnabledSequence.GetAndIncrement();
                    _getFactEnabledWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    System.Boolean returnValue = (System.Boolean) SyncWait(_getFactEnabledWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'GetFactEnabled'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetFactEnabledResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getFactEnabledWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    System.Boolean data = (System.Boolean) reader.ReadBool();
                    _getFactEnabledWaitHandle.SetResult(message.SequenceNumber, data);
                }
            }
            catch (System.Exception e)
            {
                _getFactEnabledWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Sets the fact enabled.
        /// </summary>
        /// <param name="enabled">System.Boolean</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetFactEnabled(System.Boolean enabled)
        {
            SetFactEnabled(enabled, default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Sets the fact enabled.
        /// </summary>
        /// <param name="enabled">System.Boolean</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetFactEnabled(System.Boolean enabled, System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(SetFactEnabledProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
            writer.Write(enabled);

            {
                byte sequenceNumber;

                lock (_setFactEnabledSequence)
                {
                    sequenceNumber = _setFactEnabledSequence.GetAndIncrement();
                    _setFactEnabledWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    SyncWait(_setFactEnabledWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'SetFactEnabled'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetFactEnabledResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _setFactEnabledWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setFactEnabledWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                _setFactEnabledWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Gets the fact day time trigger.
        /// </summary>
        /// <returns>FactDayTimeTrigger</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FactDayTimeTrigger GetFactDayTimeTrigger()
        {
            return GetFactDayTimeTrigger(default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Gets the fact day time trigger.
        /// </summary>
        /// <returns>FactDayTimeTrigger</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public FactDayTimeTrigger GetFactDayTimeTrigger(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetFactDayTimeTriggerProcedureIndex, SetAutomaticTareConfigProcedureIndex);

            {
                byte sequenceNumber;

                lock (_getFactDayTimeTriggerSequence)
                {
                    sequenceNumber = _getFactDayTimeTriggerSequence.GetAndIncrement();
                    _getFactDayTimeTriggerWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    FactDayTimeTrigger returnValue = (FactDayTimeTrigger) SyncWait(_getFactDayTimeTriggerWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'GetFactDayTimeTrigger'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetFactDayTimeTriggerResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getFactDayTimeTriggerWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    FactDayTimeTrigger data = (FactDayTimeTrigger) reader.Read<FactDayTimeTrigger>();
                    _getFactDayTimeTriggerWaitHandle.SetResult(message.SequenceNumber, data);
                }
            }
            catch (System.Exception e)
            {
                _getFactDayTimeTriggerWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Sets the fact day time trigger.
        /// </summary>
        /// <param name="config">FactDayTimeTrigger</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetFactDayTimeTrigger(FactDayTimeTrigger config)
        {
            SetFactDayTimeTrigger(config, default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Sets the fact day time trigger.
        /// </summary>
        /// <param name="config">FactDayTimeTrigger</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetFactDayTimeTrigger(FactDayTimeTrigger config, System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(SetFactDayTimeTriggerProcedureIndex, SetAutomaticTareConfigProcedureIndex);
            PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
            writer.Write(config);

            {
                byte sequenceNumber;

                lock (_setFactDayTimeTriggerSequence)
                {
                    sequenceNumber = _setFactDayTimeTriggerSequence.GetAndIncrement();
                    _setFactDayTimeTriggerWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    SyncWait(_setFactDayTimeTriggerWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                }
            }
        }

        /// <summary>
        /// Handle an incoming response for RPC Proxy method 'SetFactDayTimeTrigger'.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetFactDayTimeTriggerResponseHandler(PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _setFactDayTimeTriggerWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setFactDayTimeTriggerWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (System.Exception e)
            {
                _setFactDayTimeTriggerWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }


        /// <summary>
        /// Gets the fact temperature trigger.
        /// </summary>
        /// <returns>System.Boolean</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Boolean GetFactTempTrigger()
        {
            return GetFactTempTrigger(default(System.Nullable<System.Int32>));
        }


        /// <summary>
        /// Gets the fact temperature trigger.
        /// </summary>
        /// <returns>System.Boolean</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Boolean GetFactTempTrigger(System.Nullable<System.Int32> millisecondsTimeout)
        {
            PRIRONOR.Spectra.MtRpc.IRpcMessage request = CreateTwoWayRequest(GetFactTempTriggerProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);

            {
                byte sequenceNumber;

                lock (_getFactTempTriggerSequence)
                {
                    sequenceNumber = _getFactTempTriggerSequence.GetAndIncrement();
                    _getFactTempTriggerWaitHandle.Reset(sequenceNumber);

                    SendTwoWayRequest(sequenceNumber, request);
                    System.Boolean returnValue = (System.Boolean) SyncWait(_getFactTempTriggerWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                    return returnValue;
                }
            }
        }
    }
}
