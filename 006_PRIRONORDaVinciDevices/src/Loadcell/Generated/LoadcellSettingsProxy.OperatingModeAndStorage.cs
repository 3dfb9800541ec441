using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;


namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
  public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void GetFactTempTriggerResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _getFactTempTriggerWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          bool result = reader.ReadBool();
          _getFactTempTriggerWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _getFactTempTriggerWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetFactTempTrigger(bool enabled) {
      SetFactTempTrigger(enabled, null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetFactTempTrigger(bool enabled, int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(SetFactTempTriggerProcedureIndex)), ((byte)(SetCurrentValueReleaseModeProcedureIndex)));
      SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
      writer.Write(enabled);
      lock (_setFactTempTriggerSequence) {
        byte sequence = _setFactTempTriggerSequence.GetAndIncrement();
        _setFactTempTriggerWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        SyncWait(_setFactTempTriggerWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void SetFactTempTriggerResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _setFactTempTriggerWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          _setFactTempTriggerWaitHandle.SetResult(message.SequenceNumber, null);
        }
      }
      catch (Exception e) {
        _setFactTempTriggerWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public OperatingMode GetOperatingMode() {
      return GetOperatingMode(null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public OperatingMode GetOperatingMode(int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(GetOperatingModeProcedureIndex)), ((byte)(GetDefinitionUnitProcedureIndex)));
      lock (_getOperatingModeSequence) {
        byte sequence = _getOperatingModeSequence.GetAndIncrement();
        _getOperatingModeWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        return SyncWait(_getOperatingModeWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void GetOperatingModeResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _getOperatingModeWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          OperatingMode result = reader.ReadEnum<OperatingMode>();
          _getOperatingModeWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _getOperatingModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetOperatingMode(OperatingMode operatingMode) {
      SetOperatingMode(((OperatingMode)(operatingMode)), null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetOperatingMode(OperatingMode operatingMode, int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(SetOperatingModeProcedureIndex)), ((byte)(GetDefinitionUnitProcedureIndex)));
      SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
      writer.Write((Enum)(operatingMode));
      lock (_setOperatingModeSequence) {
        byte sequence = _setOperatingModeSequence.GetAndIncrement();
        _setOperatingModeWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        SyncWait(_setOperatingModeWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void SetOperatingModeResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _setOperatingModeWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          _setOperatingModeWaitHandle.SetResult(message.SequenceNumber, null);
        }
      }
      catch (Exception e) {
        _setOperatingModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetInternalAdjustmentWeights() {
      return GetInternalAdjustmentWeights(null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetInternalAdjustmentWeights(int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(GetInternalAdjustmentWeightsProcedureIndex)), ((byte)(GetAutomaticZeroConfigProcedureIndex)));
      lock (_getInternalAdjustmentWeightsSequence) {
        byte sequence = _getInternalAdjustmentWeightsSequence.GetAndIncrement();
        _getInternalAdjustmentWeightsWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        return SyncWait(_getInternalAdjustmentWeightsWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void GetInternalAdjustmentWeightsResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _getInternalAdjustmentWeightsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue result = reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();
          _getInternalAdjustmentWeightsWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _getInternalAdjustmentWeightsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public GetStoragePartitionsResult GetStoragePartitions() {
      return GetStoragePartitions(null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public GetStoragePartitionsResult GetStoragePartitions(int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(GetStoragePartitionsProcedureIndex)), ((byte)(GetStabilityTimeoutProcedureIndex)));
      lock (_getStoragePartitionsSequence) {
        byte sequence = _getStoragePartitionsSequence.GetAndIncrement();
        _getStoragePartitionsWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        return SyncWait(_getStoragePartitionsWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void GetStoragePartitionsResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _getStoragePartitionsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          GetStoragePartitionsResult result = new GetStoragePartitionsResult();
          result.AvailablePartitions = reader.ReadUInt32();
          result.CorruptPartitions = reader.ReadUInt32();
          _getStoragePartitionsWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _getStoragePartitionsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public uint FormatStoragePartitions(uint partitions) {
      return FormatStoragePartitions(partitions, null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public uint FormatStoragePartitions(uint partitions, int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(FormatStoragePartitionsProcedureIndex)), ((byte)(SetCustomUnitProcedureIndex)));
      SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
      writer.Write(partitions);
      lock (_formatStoragePartitionsSequence) {
        byte sequence = _formatStoragePartitionsSequence.GetAndIncrement();
        _formatStoragePartitionsWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        return SyncWait(_formatStoragePartitionsWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void FormatStoragePartitionsResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _formatStoragePartitionsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          uint result = reader.ReadUInt32();
          _formatStoragePartitionsWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _formatStoragePartitionsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void FormatApplicationStoragePartitions() {
      FormatApplicationStoragePartitions(null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void FormatApplicationStoragePartitions(int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(FormatApplicationStoragePartitionsProcedureIndex)), ((byte)(SetCurrentEnvironmentModeProcedureIndex)));
      lock (_formatApplicationStoragePartitionsSequence) {
        byte sequence = _formatApplicationStoragePartitionsSequence.GetAndIncrement();
        _formatApplicationStoragePartitionsWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        SyncWait(_formatApplicationStoragePartitionsWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void FormatApplicationStoragePartitionsResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _formatApplicationStoragePartitionsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          _formatApplicationStoragePartitionsWaitHandle.SetResult(message.SequenceNumber, null);
        }
      }
      catch (Exception e) {
        _formatApplicationStoragePartitionsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetInclinationControlBehavior(InclinationControlBehavior inclinationControlBehavior) {
      SetInclinationControlBehavior(((InclinationControlBehavior)(inclinationControlBehavior)), null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetInclinationControlBehavior(InclinationControlBehavior inclinationControlBehavior, int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(SetInclinationControlBehaviorProcedureIndex)), ((byte)(GetDefinitionUnitProcedureIndex)));
      SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
      writer.Write((Enum)(inclinationControlBehavior));
      lock (_setInclinationControlBehaviorSequence) {
        byte sequence = _setInclinationControlBehaviorSequence.GetAndIncrement();
        _setInclinationControlBehaviorWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        SyncWait(_setInclinationControlBehaviorWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void SetInclinationControlBehaviorResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _setInclinationControlBehaviorWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          _setInclinationControlBehaviorWaitHandle.SetResult(message.SequenceNumber, null);
        }
      }
      catch (Exception e) {
        _setInclinationControlBehaviorWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetNextBatteryChangeDate() {
      return GetNextBatteryChangeDate(null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetNextBatteryChangeDate(int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(GetNextBatteryChangeDateProcedureIndex)), ((byte)(SetAutomaticTareProcedureIndex)));
      lock (_getNextBatteryChangeDateSequence) {
        byte sequence = _getNextBatteryChangeDateSequence.GetAndIncrement();
        _getNextBatteryChangeDateWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        return SyncWait(_getNextBatteryChangeDateWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void GetNextBatteryChangeDateResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _getNextBatteryChangeDateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp result = reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>();
          _getNextBatteryChangeDateWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _getNextBatteryChangeDateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetNextBatteryChangeDate(PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp changeDate) {
      SetNextBatteryChangeDate(((PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp)(changeDate)), null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void SetNextBatteryChangeDate(PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp changeDate, int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(SetNextBatteryChangeDateProcedureIndex)), ((byte)(SetAutomaticTareProcedureIndex)));
      SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
      writer.Write((ICustomSerializable)(changeDate));
      lock (_setNextBatteryChangeDateSequence) {
        byte sequence = _setNextBatteryChangeDateSequence.GetAndIncrement();
        _setNextBatteryChangeDateWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        SyncWait(_setNextBatteryChangeDateWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void SetNextBatteryChangeDateResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _setNextBatteryChangeDateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          _setNextBatteryChangeDateWaitHandle.SetResult(message.SequenceNumber, null);
        }
      }
      catch (Exception e) {
        _setNextBatteryChangeDateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public byte[] GetSignalProcessingBlockState(ushort[] blockIds) {
      return GetSignalProcessingBlockState(((ushort[])(blockIds)), null);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public byte[] GetSignalProcessingBlockState(ushort[] blockIds, int? millisecondsTimeout) {
      IRpcMessage requestMessage = CreateTwoWayRequest(((byte)(GetSignalProcessingBlockStateProcedureIndex)), ((byte)(GetNextBatteryChangeDateProcedureIndex)));
      SerializerWriter writer = new SerializerWriter(requestMessage.Arguments);
      writer.Write(blockIds, ((byte)(SetCustomUnitProcedureIndex)));
      lock (_getSignalProcessingBlockStateSequence) {
        byte sequence = _getSignalProcessingBlockStateSequence.GetAndIncrement();
        _getSignalProcessingBlockStateWaitHandle.Reset(sequence);
        SendTwoWayRequest(sequence, requestMessage);
        return SyncWait(_getSignalProcessingBlockStateWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void GetSignalProcessingBlockStateResponseHandler(IRpcMessage message) {
      try {
        SerializerReader reader = new SerializerReader(message.Arguments);
        if ((message.MessageType == RpcMessageType.Exception)) {
          _getSignalProcessingBlockStateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
        }
        else {
          byte[] result = reader.ReadArrayUInt8();
          _getSignalProcessingBlockStateWaitHandle.SetResult(message.SequenceNumber, result);
        }
      }
      catch (Exception e) {
        _getSignalProcessingBlockStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
      }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public MinWeighMode GetMinWeighMode() {
      return GetMinWeighMode(null);
    }
  }
}
