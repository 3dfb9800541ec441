namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
    using System;
    using PRIRONOR.DaVinci.Devices.MtRpc.CoreServices;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing.Ma;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetCurrentValueReleaseModeResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setCurrentValueReleaseModeWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setCurrentValueReleaseModeWaitHandle.SetResult(
                        message.SequenceNumber,
                        null);
                }
            }
            catch (Exception errorCtx)
            {
                _setCurrentValueReleaseModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit GetDefinitionUnit()
        {
            return GetDefinitionUnit(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit GetDefinitionUnit(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetDefinitionUnitProcedureIndex, GetDefinitionUnitProcedureIndex);
            byte sequence;
            lock (_getDefinitionUnitSequence)
            {
                sequence = _getDefinitionUnitSequence.GetAndIncrement();
                _getDefinitionUnitWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>(_getDefinitionUnitWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetDefinitionUnitResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getDefinitionUnitWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>();
                    _getDefinitionUnitWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getDefinitionUnitWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCustomUnitResult GetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit)
        {
            return GetCustomUnit(customUnit, default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCustomUnitResult GetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetCustomUnitProcedureIndex, 99);
            var requestWriter = new SerializerWriter(request.Arguments);
            requestWriter.Write(customUnit);
            byte sequence;
            lock (_getCustomUnitSequence)
            {
                sequence = _getCustomUnitSequence.GetAndIncrement();
                _getCustomUnitWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCustomUnitResult>(_getCustomUnitWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCustomUnitResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getCustomUnitWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = new GetCustomUnitResult();
                    value.Data = reader.Read<CustomUnitData>();
                    value.CustomUnitId = reader.ReadUInt8();
                    _getCustomUnitWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getCustomUnitWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte SetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit, PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnitData data)
        {
            return SetCustomUnit(customUnit, data, default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte SetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit, PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnitData data, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(SetCustomUnitProcedureIndex, 100);
            var requestWriter = new SerializerWriter(request.Arguments);
            requestWriter.Write(customUnit);
            requestWriter.Write((ICustomSerializable)data);
            byte sequence;
            lock (_setCustomUnitSequence)
            {
                sequence = _setCustomUnitSequence.GetAndIncrement();
                _setCustomUnitWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<byte>(_setCustomUnitWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetCustomUnitResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setCustomUnitWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadUInt8();
                    _setCustomUnitWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _setCustomUnitWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetReadabilitySwitchable()
        {
            return GetReadabilitySwitchable(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetReadabilitySwitchable(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetReadabilitySwitchableProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            byte sequence;
            lock (_getReadabilitySwitchableSequence)
            {
                sequence = _getReadabilitySwitchableSequence.GetAndIncrement();
                _getReadabilitySwitchableWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<bool>(_getReadabilitySwitchableWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetReadabilitySwitchableResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getReadabilitySwitchableWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadBool();
                    _getReadabilitySwitchableWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getReadabilitySwitchableWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAutomaticZeroDriftSwitchable()
        {
            return GetAutomaticZeroDriftSwitchable(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAutomaticZeroDriftSwitchable(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetAutomaticZeroDriftSwitchableProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            byte sequence;
            lock (_getAutomaticZeroDriftSwitchableSequence)
            {
                sequence = _getAutomaticZeroDriftSwitchableSequence.GetAndIncrement();
                _getAutomaticZeroDriftSwitchableWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<bool>(_getAutomaticZeroDriftSwitchableWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAutomaticZeroDriftSwitchableResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getAutomaticZeroDriftSwitchableWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadBool();
                    _getAutomaticZeroDriftSwitchableWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getAutomaticZeroDriftSwitchableWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAutomaticZeroDrift()
        {
            return GetAutomaticZeroDrift(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAutomaticZeroDrift(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetAutomaticZeroDriftProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            byte sequence;
            lock (_getAutomaticZeroDriftSequence)
            {
                sequence = _getAutomaticZeroDriftSequence.GetAndIncrement();
                _getAutomaticZeroDriftWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<bool>(_getAutomaticZeroDriftWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAutomaticZeroDriftResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getAutomaticZeroDriftWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadBool();
                    _getAutomaticZeroDriftWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getAutomaticZeroDriftWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticZeroDrift(bool on)
        {
            SetAutomaticZeroDrift(on, default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticZeroDrift(bool on, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(SetAutomaticZeroDriftProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            var requestWriter = new SerializerWriter(request.Arguments);
            requestWriter.Write(on);
            byte sequence;
            lock (_setAutomaticZeroDriftSequence)
            {
                sequence = _setAutomaticZeroDriftSequence.GetAndIncrement();
                _setAutomaticZeroDriftWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                SyncWait<object>(_setAutomaticZeroDriftWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                return;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetAutomaticZeroDriftResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setAutomaticZeroDriftWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setAutomaticZeroDriftWaitHandle.SetResult(
                        message.SequenceNumber,
                        null);
                }
            }
            catch (Exception errorCtx)
            {
                _setAutomaticZeroDriftWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int GetStabilityTimeout()
        {
            return GetStabilityTimeout(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int GetStabilityTimeout(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetStabilityTimeoutProcedureIndex, SetCustomUnitProcedureIndex);
            byte sequence;
            lock (_getStabilityTimeoutSequence)
            {
                sequence = _getStabilityTimeoutSequence.GetAndIncrement();
                _getStabilityTimeoutWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<int>(_getStabilityTimeoutWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetStabilityTimeoutResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getStabilityTimeoutWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadInt32();
                    _getStabilityTimeoutWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getStabilityTimeoutWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior GetInclinationControlBehavior()
        {
            return GetInclinationControlBehavior(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior GetInclinationControlBehavior(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetInclinationControlBehaviorProcedureIndex, GetDefinitionUnitProcedureIndex);
            byte sequence;
            lock (_getInclinationControlBehaviorSequence)
            {
                sequence = _getInclinationControlBehaviorSequence.GetAndIncrement();
                _getInclinationControlBehaviorWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior>(_getInclinationControlBehaviorWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetInclinationControlBehaviorResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getInclinationControlBehaviorWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadEnum<PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior>();
                    _getInclinationControlBehaviorWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getInclinationControlBehaviorWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAutomaticZero()
        {
            return GetAutomaticZero(default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAutomaticZero(int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetAutomaticZeroProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            byte sequence;
            lock (_getAutomaticZeroSequence)
            {
                sequence = _getAutomaticZeroSequence.GetAndIncrement();
                _getAutomaticZeroWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                return SyncWait<bool>(_getAutomaticZeroWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAutomaticZeroResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getAutomaticZeroWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    var value = reader.ReadBool();
                    _getAutomaticZeroWaitHandle.SetResult(
                        message.SequenceNumber,
                        value);
                }
            }
            catch (Exception errorCtx)
            {
                _getAutomaticZeroWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticZero(bool on)
        {
            SetAutomaticZero(on, default(int?));
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAutomaticZero(bool on, int? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(SetAutomaticZeroProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
            var requestWriter = new SerializerWriter(request.Arguments);
            requestWriter.Write(on);
            byte sequence;
            lock (_setAutomaticZeroSequence)
            {
                sequence = _setAutomaticZeroSequence.GetAndIncrement();
                _setAutomaticZeroWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, request);
                SyncWait<object>(_setAutomaticZeroWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
                return;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetAutomaticZeroResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setAutomaticZeroWaitHandle.SetException(
                        message.SequenceNumber,
                        this.CreateException(reader.ReadInt16()));
                }
                else
                {
                    _setAutomaticZeroWaitHandle.SetResult(
                        message.SequenceNumber,
                        null);
                }
            }
            catch (Exception errorCtx)
            {
                _setAutomaticZeroWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(errorCtx, message));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticZeroConfig()
        {
            return GetAutomaticZeroConfig(default(int?));
        }
    }
}
