#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
	using System;
	using PRIRONOR.DaVinci.Devices.MtRpc.Common;
	
	// ----------------------------------------------------------------------
	// Generated from file Loadcell/Loadcell_Settings.midl
	// with a few modifications.
	// Do not modify, since changes will be overwritten.
	// ----------------------------------------------------------------------
	
	using PRIRONOR.Spectra.MtRpc;
	using PRIRONOR.Spectra.MtRpc.Serializer;
	
	/// <summary>
	/// The LoadcellSettingsProxy interface allows you to access the Loadcell_Settings
	/// interface of a remote machine.
	/// </summary>
	public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy, IProxy
	{
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetDateTime(SensorTimestamp dateTime, System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(2, SetAutomaticTareProcedureIndex);
			SerializerWriter _writer = new SerializerWriter(_requestMessage.Arguments);
			_writer.Write((ICustomSerializable)dateTime);
			byte sequenceNumber;
			lock (_setDateTimeSequence)
			{
				sequenceNumber = _setDateTimeSequence.GetAndIncrement();
				_setDateTimeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				SyncWait(_setDateTimeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetDateTimeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setDateTimeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				_setDateTimeWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				_setDateTimeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public BridgeHardware GetBridgeHardware()
		{
			return this.GetBridgeHardware(default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public BridgeHardware GetBridgeHardware(System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(3, 109);
			byte sequenceNumber;
			lock (_getBridgeHardwareSequence)
			{
				sequenceNumber = _getBridgeHardwareSequence.GetAndIncrement();
				_getBridgeHardwareWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				BridgeHardware result = SyncWait(_getBridgeHardwareWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetBridgeHardwareResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getBridgeHardwareWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				BridgeHardware getBridgeHardwareResult;
				getBridgeHardwareResult = _reader.Read<BridgeHardware>();
				_getBridgeHardwareWaitHandle.SetResult(message.SequenceNumber, getBridgeHardwareResult);
			}
			catch (Exception ex)
			{
				_getBridgeHardwareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ushort[] GetAvailableSettingValues(SettingType setting)
		{
			return this.GetAvailableSettingValues(setting, default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ushort[] GetAvailableSettingValues(SettingType setting, System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(4, LoadcellSettingsMtu);
			SerializerWriter _writer = new SerializerWriter(_requestMessage.Arguments);
			_writer.Write(setting);
			byte sequenceNumber;
			lock (_getAvailableSettingValuesSequence)
			{
				sequenceNumber = _getAvailableSettingValuesSequence.GetAndIncrement();
				_getAvailableSettingValuesWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				ushort[] result = SyncWait(_getAvailableSettingValuesWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetAvailableSettingValuesResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getAvailableSettingValuesWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				ushort[] getAvailableValuesResult;
				getAvailableValuesResult = _reader.ReadArrayUInt16();
				_getAvailableSettingValuesWaitHandle.SetResult(message.SequenceNumber, getAvailableValuesResult);
			}
			catch (Exception ex)
			{
				_getAvailableSettingValuesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RangeData GetTotalRange()
		{
			return this.GetTotalRange(default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RangeData GetTotalRange(System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(5, 70);
			byte sequenceNumber;
			lock (_getTotalRangeSequence)
			{
				sequenceNumber = _getTotalRangeSequence.GetAndIncrement();
				_getTotalRangeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				RangeData result = SyncWait(_getTotalRangeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetTotalRangeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getTotalRangeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				RangeData getTotalRangeResult;
				getTotalRangeResult = _reader.Read<RangeData>();
				_getTotalRangeWaitHandle.SetResult(message.SequenceNumber, getTotalRangeResult);
			}
			catch (Exception ex)
			{
				_getTotalRangeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte GetNumberOfFineRanges()
		{
			return this.GetNumberOfFineRanges(default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte GetNumberOfFineRanges(System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(6, SetCurrentValueReleaseModeProcedureIndex);
			byte sequenceNumber;
			lock (_getNumberOfFineRangesSequence)
			{
				sequenceNumber = _getNumberOfFineRangesSequence.GetAndIncrement();
				_getNumberOfFineRangesWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				byte result = SyncWait(_getNumberOfFineRangesWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetNumberOfFineRangesResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getNumberOfFineRangesWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				byte getNumberOfFineRangesResult;
				getNumberOfFineRangesResult = _reader.ReadUInt8();
				_getNumberOfFineRangesWaitHandle.SetResult(message.SequenceNumber, getNumberOfFineRangesResult);
			}
			catch (Exception ex)
			{
				_getNumberOfFineRangesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RangeData GetFineRange(byte rangeIndex)
		{
			return this.GetFineRange(rangeIndex, default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RangeData GetFineRange(byte rangeIndex, System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(7, 70);
			SerializerWriter _writer = new SerializerWriter(_requestMessage.Arguments);
			_writer.Write(rangeIndex);
			byte sequenceNumber;
			lock (_getFineRangeSequence)
			{
				sequenceNumber = _getFineRangeSequence.GetAndIncrement();
				_getFineRangeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				RangeData result = SyncWait(_getFineRangeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetFineRangeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getFineRangeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				RangeData getFineRangeResult;
				getFineRangeResult = _reader.Read<RangeData>();
				_getFineRangeWaitHandle.SetResult(message.SequenceNumber, getFineRangeResult);
			}
			catch (Exception ex)
			{
				_getFineRangeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetCurrentWeighingModeResult GetCurrentWeighingMode()
		{
			return this.GetCurrentWeighingMode(default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetCurrentWeighingModeResult GetCurrentWeighingMode(System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(8, GetReadabilitySwitchableProcedureIndex);
			byte sequenceNumber;
			lock (_getCurrentWeighingModeSequence)
			{
				sequenceNumber = _getCurrentWeighingModeSequence.GetAndIncrement();
				_getCurrentWeighingModeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				GetCurrentWeighingModeResult result = SyncWait(_getCurrentWeighingModeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetCurrentWeighingModeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getCurrentWeighingModeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				GetCurrentWeighingModeResult getCurrentWeighingModeResult = new GetCurrentWeighingModeResult();
                getCurrentWeighingModeResult.CurrentMode = _reader.ReadEnum<WeighingMode>();
                getCurrentWeighingModeResult.DefaultMode = _reader.ReadEnum<WeighingMode>();
				_getCurrentWeighingModeWaitHandle.SetResult(message.SequenceNumber, getCurrentWeighingModeResult);
			}
			catch (Exception ex)
			{
				_getCurrentWeighingModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetCurrentWeighingMode(WeighingMode mode)
		{
			this.SetCurrentWeighingMode(mode, default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetCurrentWeighingMode(WeighingMode mode, System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(9, GetDefinitionUnitProcedureIndex);
			SerializerWriter _writer = new SerializerWriter(_requestMessage.Arguments);
			_writer.Write(mode);
			byte sequenceNumber;
			lock (_setCurrentWeighingModeSequence)
			{
				sequenceNumber = _setCurrentWeighingModeSequence.GetAndIncrement();
				_setCurrentWeighingModeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				SyncWait(_setCurrentWeighingModeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetCurrentWeighingModeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setCurrentWeighingModeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				_setCurrentWeighingModeWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				_setCurrentWeighingModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetCurrentEnvironmentModeResult GetCurrentEnvironmentMode()
		{
			return this.GetCurrentEnvironmentMode(default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetCurrentEnvironmentModeResult GetCurrentEnvironmentMode(System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(GetCurrentEnvironmentModeProcedureIndex, GetReadabilitySwitchableProcedureIndex);
			byte sequenceNumber;
			lock (_getCurrentEnvironmentModeSequence)
			{
				sequenceNumber = _getCurrentEnvironmentModeSequence.GetAndIncrement();
				_getCurrentEnvironmentModeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				GetCurrentEnvironmentModeResult result = SyncWait(_getCurrentEnvironmentModeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetCurrentEnvironmentModeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getCurrentEnvironmentModeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				GetCurrentEnvironmentModeResult getCurrentEnvironmentModeResult = new GetCurrentEnvironmentModeResult();
                getCurrentEnvironmentModeResult.CurrentMode = _reader.ReadEnum<EnvironmentMode>();
                getCurrentEnvironmentModeResult.DefaultMode = _reader.ReadEnum<EnvironmentMode>();
				_getCurrentEnvironmentModeWaitHandle.SetResult(message.SequenceNumber, getCurrentEnvironmentModeResult);
			}
			catch (Exception ex)
			{
				_getCurrentEnvironmentModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetCurrentEnvironmentMode(EnvironmentMode mode)
		{
			this.SetCurrentEnvironmentMode(mode, default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetCurrentEnvironmentMode(EnvironmentMode mode, System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(SetCurrentEnvironmentModeProcedureIndex, GetDefinitionUnitProcedureIndex);
			SerializerWriter _writer = new SerializerWriter(_requestMessage.Arguments);
			_writer.Write(mode);
			byte sequenceNumber;
			lock (_setCurrentEnvironmentModeSequence)
			{
				sequenceNumber = _setCurrentEnvironmentModeSequence.GetAndIncrement();
				_setCurrentEnvironmentModeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				SyncWait(_setCurrentEnvironmentModeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetCurrentEnvironmentModeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setCurrentEnvironmentModeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				_setCurrentEnvironmentModeWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				_setCurrentEnvironmentModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetCurrentValueReleaseModeResult GetCurrentValueReleaseMode()
		{
			return this.GetCurrentValueReleaseMode(default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetCurrentValueReleaseModeResult GetCurrentValueReleaseMode(System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(GetCurrentValueReleaseModeProcedureIndex, GetReadabilitySwitchableProcedureIndex);
			byte sequenceNumber;
			lock (_getCurrentValueReleaseModeSequence)
			{
				sequenceNumber = _getCurrentValueReleaseModeSequence.GetAndIncrement();
				_getCurrentValueReleaseModeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				GetCurrentValueReleaseModeResult result = SyncWait(_getCurrentValueReleaseModeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
				return result;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetCurrentValueReleaseModeResponseHandler(IRpcMessage message)
		{
			try
			{
				SerializerReader _reader = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getCurrentValueReleaseModeWaitHandle.SetException(message.SequenceNumber, CreateException(_reader.ReadInt16()));
					return;
				}
				GetCurrentValueReleaseModeResult getCurrentValueReleaseModeResult = new GetCurrentValueReleaseModeResult();
                getCurrentValueReleaseModeResult.CurrentMode = _reader.ReadEnum<ValueReleaseMode>();
                getCurrentValueReleaseModeResult.DefaultMode = _reader.ReadEnum<ValueReleaseMode>();
				_getCurrentValueReleaseModeWaitHandle.SetResult(message.SequenceNumber, getCurrentValueReleaseModeResult);
			}
			catch (Exception ex)
			{
				_getCurrentValueReleaseModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetCurrentValueReleaseMode(ValueReleaseMode mode)
		{
			this.SetCurrentValueReleaseMode(mode, default(System.Nullable<int>));
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetCurrentValueReleaseMode(ValueReleaseMode mode, System.Nullable<int> millisecondsTimeout)
		{
			IRpcMessage _requestMessage = CreateTwoWayRequest(SetCurrentValueReleaseModeProcedureIndex, GetDefinitionUnitProcedureIndex);
			SerializerWriter _writer = new SerializerWriter(_requestMessage.Arguments);
			_writer.Write(mode);
			byte sequenceNumber;
			lock (_setCurrentValueReleaseModeSequence)
			{
				sequenceNumber = _setCurrentValueReleaseModeSequence.GetAndIncrement();
				_setCurrentValueReleaseModeWaitHandle.Reset(sequenceNumber);
				SendTwoWayRequest(sequenceNumber, _requestMessage);
				SyncWait(_setCurrentValueReleaseModeWaitHandle, (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
			}
		}
	}
}

#pragma warning restore 1591
