using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
	public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy, IProxy
	{
		/// <summary>
		/// Get the Packaging Speed or Count settings. 
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MinWeighMode GetMinWeighMode(int? millisecondsTimeout)
		{
			// The request is built outside the lock. Only numbering, sending and waiting need to
			// be serialized.
			var request = CreateTwoWayRequest((byte)GetMinWeighModeProcedureIndex, GetDefinitionUnitProcedureIndex);
			byte sequenceNumberGetMinWeighMode;
			// The lock is held across send and wait, so calls to GetMinWeighMode run one at a
			// time. Only one request per procedure is ever outstanding, which is what lets a
			// single wait handle serve every caller of this method.
			lock (_getMinWeighModeSequence)
			{
				// The sequence number is a byte, so after 256 calls it repeats. That is harmless
				// only because the lock keeps at most one request of this kind in flight at a
				// time.
				sequenceNumberGetMinWeighMode = _getMinWeighModeSequence.GetAndIncrement();
				// Reset must run before the request is sent. A reply can arrive on another thread
				// as soon as SendTwoWayRequest returns, and the handle has to be armed with this
				// sequence number already, or that reply would not be matched to this call.
				_getMinWeighModeWaitHandle.Reset(sequenceNumberGetMinWeighMode);
				SendTwoWayRequest(sequenceNumberGetMinWeighMode, request);
				// When the caller passes no timeout, DefaultTimeout is used rather than an
				// unbounded wait. SyncWait returns the value set by the response handler, or
				// throws the exception that handler stored for this sequence number.
				return SyncWait(_getMinWeighModeWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetMinWeighMode method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetMinWeighModeResponseHandler(IRpcMessage message)
		{
			// Every path through this handler completes the wait handle for the message's sequence
			// number: with a result, with a remote error, or with a deserialization error. Without
			// that, the blocked caller would sit until its timeout.
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				// An exception response carries a 16-bit error code in place of the normal
				// payload. It has to be checked before any result field is read.
				if (message.MessageType == RpcMessageType.Exception)
				{
					// The remote error code is turned into an exception here. The waiting caller
					// then sees it thrown from SyncWait instead of getting a value back.
					_getMinWeighModeWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The enum is read from the payload; a malformed value ends up in the catch below
				// as a deserialization error.
				var result = deserializer.ReadEnum<MinWeighMode>();
				// The result is keyed by the reply's own sequence number. A late reply to an
				// earlier call that already timed out therefore carries a different number from
				// the one the handle was reset to.
				_getMinWeighModeWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getMinWeighModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Set the minimum weigh settings. 
		/// </summary>
		/// <param name="minWeighMode"></param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetMinWeighMode(MinWeighMode minWeighMode)
		{
			// Passing null means the wait uses DefaultTimeout.
			SetMinWeighMode(minWeighMode, null);
		}

		/// <summary>
		/// Set the minimum weigh settings. 
		/// </summary>
		/// <param name="minWeighMode"></param>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetMinWeighMode(MinWeighMode minWeighMode, int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)SetMinWeighModeProcedureIndex, GetDefinitionUnitProcedureIndex);
			var serializer = new SerializerWriter(request.Arguments);
			// The cast to Enum selects the enum overload of Write, so the value is encoded as an
			// enum rather than through some other overload.
			serializer.Write((Enum)minWeighMode);
			byte sequenceNumberSetMinWeighMode; 
			lock (_setMinWeighModeSequence)
			{
				// As in the getters, the byte sequence wraps after 256 calls. Holding the lock
				// through the wait keeps numbers unique among calls of this method that are in
				// flight.
				sequenceNumberSetMinWeighMode = _setMinWeighModeSequence.GetAndIncrement();
				_setMinWeighModeWaitHandle.Reset(sequenceNumberSetMinWeighMode);
				SendTwoWayRequest(sequenceNumberSetMinWeighMode, request);
				// A setter has no return value, but it still blocks here until the device
				// acknowledges or reports an error. A remote failure is therefore thrown to the
				// caller rather than lost.
				SyncWait(_setMinWeighModeWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
				return;
			}
		}

		/// <summary>
		/// Process the synchronous response for the SetMinWeighMode method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetMinWeighModeResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setMinWeighModeWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// A successful setter reply carries no payload, so null is stored only to release
				// the waiting caller.
				_setMinWeighModeWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_setMinWeighModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the Packaging Speed or Count values. 
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetMinWeighValuesResult GetMinWeighValues()
		{
			// The overload without a timeout uses DefaultTimeout.
			return GetMinWeighValues(null);
		}

		/// <summary>
		/// Get the Packaging Speed or Count values. 
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetMinWeighValuesResult GetMinWeighValues(int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)GetMinWeighValuesProcedureIndex, GetAutomaticZeroDriftDefaultProcedureIndex);
			byte sequenceNumberGetMinWeighValues;
			lock (_getMinWeighValuesSequence)
			{
				sequenceNumberGetMinWeighValues = _getMinWeighValuesSequence.GetAndIncrement();
				_getMinWeighValuesWaitHandle.Reset(sequenceNumberGetMinWeighValues);
				SendTwoWayRequest(sequenceNumberGetMinWeighValues, request);
				return SyncWait(_getMinWeighValuesWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetMinWeighValues method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetMinWeighValuesResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getMinWeighValuesWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The fields are read in the same order the device writes them: tare weights, then
				// minimum weights, then settings. Reordering these reads would misparse the reply.
				var result = new GetMinWeighValuesResult();
				// Both weight lists are float32 arrays read as whole arrays from the reply.
				result.TareWeights = deserializer.ReadArrayFloat32();
				result.MinWeights = deserializer.ReadArrayFloat32();
				// The settings are read last, after both arrays, as a custom serializable
				// structure.
				result.Settings = deserializer.Read<MinWeighSettings>();
				_getMinWeighValuesWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getMinWeighValuesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Set the Packaging Speed or Count values. 
		/// </summary>
		/// <param name="tareWeights Parameter list tareWeights">Tare weight for each MinWeigh bag, from a minimum of 1 to a maximum of values defined by MAX_BAGS_PER_STACK_NORM</param>
		/// <param name="minWeights Parameter list minWeights">MinWeigh lower limit for each MinWeigh bag, from a minimum of 1 to a maximum of values defined by MAX_BAGS_PER_STACK_NORM</param>
		/// <param name="settings"></param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetMinWeighValues(float[] tareWeights, float[] minWeights, MinWeighSettings settings)
		{
			// Passing null for the timeout makes the call wait up to DefaultTimeout for the
			// acknowledgement.
			SetMinWeighValues(tareWeights, minWeights, settings, null);
		}

		/// <summary>
		/// Set the Packaging Speed or Count values. 
		/// </summary>
		/// <param name="tareWeights Parameter list tareWeights">Tare weight for each MinWeigh bag, from a minimum of 1 to a maximum of values defined by MAX_BAGS_PER_STACK_NORM</param>
		/// <param name="minWeights Parameter list minWeights">MinWeigh lower limit for each MinWeigh bag, from a minimum of 1 to a maximum of values defined by MAX_BAGS_PER_STACK_NORM</param>
		/// <param name="settings"></param>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetMinWeighValues(float[] tareWeights, float[] minWeights, MinWeighSettings settings, int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)SetMinWeighValuesProcedureIndex, GetAutomaticZeroDriftDefaultProcedureIndex);
			var serializer = new SerializerWriter(request.Arguments);
			// Tare weights are written before minimum weights and settings. This order must match
			// what the device expects for this procedure.
			serializer.Write(tareWeights, 3);
			serializer.Write(minWeights, 3);
			// The cast to ICustomSerializable makes the settings object write itself with its own
			// layout instead of going through a generic path.
			serializer.Write((ICustomSerializable)settings);
			byte sequenceNumberSetMinWeighValues; 
			// The serializing is done before the lock is taken, so a failure while writing the
			// arguments throws before any sequence number is used up.
			lock (_setMinWeighValuesSequence)
			{
				sequenceNumberSetMinWeighValues = _setMinWeighValuesSequence.GetAndIncrement();
				_setMinWeighValuesWaitHandle.Reset(sequenceNumberSetMinWeighValues);
				SendTwoWayRequest(sequenceNumberSetMinWeighValues, request);
				SyncWait(_setMinWeighValuesWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
				return;
			}
		}

		/// <summary>
		/// Process the synchronous response for the SetMinWeighValues method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetMinWeighValuesResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setMinWeighValuesWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// Like the other setters, success only releases the waiter, with null as the
				// result.
				_setMinWeighValuesWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_setMinWeighValuesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the Automatic zero drift default value.
		/// </summary>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool GetAutomaticZeroDriftDefault()
		{
			return GetAutomaticZeroDriftDefault(null);
		}

		/// <summary>
		/// Get the Automatic zero drift default value.
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool GetAutomaticZeroDriftDefault(int? millisecondsTimeout)
		{
			// The request shape matches the other getters; only the procedure index written in the
			// first argument identifies which value is asked for.
			var request = CreateTwoWayRequest((byte)GetAutomaticZeroDriftDefaultProcedureIndex, SetCurrentValueReleaseModeProcedureIndex);
			byte sequenceNumberGetAutomaticZeroDriftDefault;
			lock (_getAutomaticZeroDriftDefaultSequence)
			{
				sequenceNumberGetAutomaticZeroDriftDefault = _getAutomaticZeroDriftDefaultSequence.GetAndIncrement();
				_getAutomaticZeroDriftDefaultWaitHandle.Reset(sequenceNumberGetAutomaticZeroDriftDefault);
				SendTwoWayRequest(sequenceNumberGetAutomaticZeroDriftDefault, request);
				return SyncWait(_getAutomaticZeroDriftDefaultWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetAutomaticZeroDriftDefault method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetAutomaticZeroDriftDefaultResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getAutomaticZeroDriftDefaultWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The reply payload is a single boolean.
				var result = deserializer.ReadBool();
				_getAutomaticZeroDriftDefaultWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getAutomaticZeroDriftDefaultWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the measurement local time offset.
		/// </summary>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public short GetLocalTimeOffset()
		{
			return GetLocalTimeOffset(null);
		}

		/// <summary>
		/// Get the measurement local time offset.
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public short GetLocalTimeOffset(int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)GetLocalTimeOffsetProcedureIndex, GetDefinitionUnitProcedureIndex);
			byte sequenceNumberGetLocalTimeOffset;
			lock (_getLocalTimeOffsetSequence)
			{
				sequenceNumberGetLocalTimeOffset = _getLocalTimeOffsetSequence.GetAndIncrement();
				_getLocalTimeOffsetWaitHandle.Reset(sequenceNumberGetLocalTimeOffset);
				SendTwoWayRequest(sequenceNumberGetLocalTimeOffset, request);
				return SyncWait(_getLocalTimeOffsetWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetLocalTimeOffset method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetLocalTimeOffsetResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getLocalTimeOffsetWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The offset comes back as a signed 16-bit value. Per the setter's parameter doc
				// it is in minutes, so a negative value is a local time behind the reference.
				var result = deserializer.ReadInt16();
				_getLocalTimeOffsetWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getLocalTimeOffsetWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Sets the measurement local time offset.
		/// </summary>
		/// <param name="offset">offset in minutes.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetLocalTimeOffset(short offset)
		{
			SetLocalTimeOffset(offset, null);
		}

		/// <summary>
		/// Sets the measurement local time offset.
		/// </summary>
		/// <param name="offset">offset in minutes.</param>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetLocalTimeOffset(short offset, int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)SetLocalTimeOffsetProcedureIndex, GetDefinitionUnitProcedureIndex);
			var serializer = new SerializerWriter(request.Arguments);
			// The short overload of Write is chosen by the parameter type. The device receives a
			// 16-bit value in minutes.
			serializer.Write(offset);
			byte sequenceNumberSetLocalTimeOffset; 
			lock (_setLocalTimeOffsetSequence)
			{
				sequenceNumberSetLocalTimeOffset = _setLocalTimeOffsetSequence.GetAndIncrement();
				_setLocalTimeOffsetWaitHandle.Reset(sequenceNumberSetLocalTimeOffset);
				SendTwoWayRequest(sequenceNumberSetLocalTimeOffset, request);
				// The return value of SyncWait is ignored; only completion or an exception matters
				// for this setter.
				SyncWait(_setLocalTimeOffsetWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
				return;
			}
		}

		/// <summary>
		/// Process the synchronous response for the SetLocalTimeOffset method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetLocalTimeOffsetResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setLocalTimeOffsetWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				_setLocalTimeOffsetWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_setLocalTimeOffsetWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the current local time of the weighing machine.
		/// </summary>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetLocalDateTime()
		{
			return GetLocalDateTime(null);
		}

		/// <summary>
		/// Get the current local time of the weighing machine.
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetLocalDateTime(int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)GetLocalDateTimeProcedureIndex, SetAutomaticTareProcedureIndex);
			byte sequenceNumberGetLocalDateTime;
			lock (_getLocalDateTimeSequence)
			{
				sequenceNumberGetLocalDateTime = _getLocalDateTimeSequence.GetAndIncrement();
				_getLocalDateTimeWaitHandle.Reset(sequenceNumberGetLocalDateTime);
				SendTwoWayRequest(sequenceNumberGetLocalDateTime, request);
				return SyncWait(_getLocalDateTimeWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetLocalDateTime method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetLocalDateTimeResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getLocalDateTimeWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The timestamp is read as a structured type through the generic reader, so its
				// field layout is defined by that type.
				var result = deserializer.Read<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>();
				_getLocalDateTimeWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getLocalDateTimeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the position of the feet relative to the scale chassis.
		/// </summary>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PositionFeetVariant GetPositionFeetVariant()
		{
			return GetPositionFeetVariant(null);
		}

		/// <summary>
		/// Get the position of the feet relative to the scale chassis.
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PositionFeetVariant GetPositionFeetVariant(int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)GetPositionFeetVariantProcedureIndex, GetDefinitionUnitProcedureIndex);
			byte sequenceNumberGetPositionFeetVariant;
			lock (_getPositionFeetVariantSequence)
			{
				sequenceNumberGetPositionFeetVariant = _getPositionFeetVariantSequence.GetAndIncrement();
				_getPositionFeetVariantWaitHandle.Reset(sequenceNumberGetPositionFeetVariant);
				SendTwoWayRequest(sequenceNumberGetPositionFeetVariant, request);
				return SyncWait(_getPositionFeetVariantWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetPositionFeetVariant method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetPositionFeetVariantResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getPositionFeetVariantWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The reply is a single enum value. Values the enum does not define are handled by
				// ReadEnum, and any exception it throws reaches the catch block.
				var result = deserializer.ReadEnum<PositionFeetVariant>();
				_getPositionFeetVariantWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getPositionFeetVariantWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Set the position of the feet relative to the scale chassis. 
		/// </summary>
		/// <param name="positionFeetVariant"></param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetPositionFeetVariant(PositionFeetVariant positionFeetVariant)
		{
			SetPositionFeetVariant(positionFeetVariant, null);
		}

		/// <summary>
		/// Set the position of the feet relative to the scale chassis. 
		/// </summary>
		/// <param name="positionFeetVariant"></param>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void SetPositionFeetVariant(PositionFeetVariant positionFeetVariant, int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)SetPositionFeetVariantProcedureIndex, GetDefinitionUnitProcedureIndex);
			var serializer = new SerializerWriter(request.Arguments);
			// Written through the Enum overload, so that both sides use the same encoding as
			// GetPositionFeetVariant reads back.
			serializer.Write((Enum)positionFeetVariant);
			byte sequenceNumberSetPositionFeetVariant; 
			lock (_setPositionFeetVariantSequence)
			{
				sequenceNumberSetPositionFeetVariant = _setPositionFeetVariantSequence.GetAndIncrement();
				_setPositionFeetVariantWaitHandle.Reset(sequenceNumberSetPositionFeetVariant);
				SendTwoWayRequest(sequenceNumberSetPositionFeetVariant, request);
				SyncWait(_setPositionFeetVariantWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
				return;
			}
		}

		/// <summary>
		/// Process the synchronous response for the SetPositionFeetVariant method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void SetPositionFeetVariantResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_setPositionFeetVariantWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// Only an acknowledgement is expected. The new feet position is not echoed back in
				// the reply.
				_setPositionFeetVariantWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_setPositionFeetVariantWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the sample rate from weighing machine (value in Hertz). 
		/// </summary>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public double GetSampleRate()
		{
			return GetSampleRate(null);
		}

		/// <summary>
		/// Get the sample rate from weighing machine (value in Hertz). 
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public double GetSampleRate(int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)GetSampleRateProcedureIndex, SetAutomaticZeroDriftProcedureIndex);
			byte sequenceNumberGetSampleRate;
			lock (_getSampleRateSequence)
			{
				sequenceNumberGetSampleRate = _getSampleRateSequence.GetAndIncrement();
				_getSampleRateWaitHandle.Reset(sequenceNumberGetSampleRate);
				SendTwoWayRequest(sequenceNumberGetSampleRate, request);
				return SyncWait(_getSampleRateWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetSampleRate method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetSampleRateResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getSampleRateWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The rate is a 64-bit float in hertz as sent by the device. No conversion is
				// applied on this side.
				var result = deserializer.ReadFloat64();
				_getSampleRateWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getSampleRateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}

		/// <summary>
		/// Get the zero range.
		/// </summary>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Range GetZeroRange()
		{
			return GetZeroRange(null);
		}

		/// <summary>
		/// Get the zero range.
		/// </summary>
		/// <param name="millisecondsTimeout">Wait timeout in ms (null = infinite).</param>
		/// <returns>The result from the method call.</returns>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Range GetZeroRange(int? millisecondsTimeout)
		{
			var request = CreateTwoWayRequest((byte)GetZeroRangeProcedureIndex, GetAutomaticZeroProcedureIndex);
			byte sequenceNumberGetZeroRange;
			lock (_getZeroRangeSequence)
			{
				sequenceNumberGetZeroRange = _getZeroRangeSequence.GetAndIncrement();
				_getZeroRangeWaitHandle.Reset(sequenceNumberGetZeroRange);
				SendTwoWayRequest(sequenceNumberGetZeroRange, request);
				return SyncWait(_getZeroRangeWaitHandle,
					millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout);
			}
		}

		/// <summary>
		/// Process the synchronous response for the GetZeroRange method.
		/// </summary>
		/// <param name="message">The message (response) to handle.</param>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private void GetZeroRangeResponseHandler(IRpcMessage message)
		{
			try
			{
				var deserializer = new SerializerReader(message.Arguments);
				if (message.MessageType == RpcMessageType.Exception)
				{
					_getZeroRangeWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
					return;
				}
				// The range is read as a structured type. Its bounds come straight from the device
				// payload, with no check here that the lower bound does not exceed the upper.
				var result = deserializer.Read<Range>();
				_getZeroRangeWaitHandle.SetResult(message.SequenceNumber, result);
			}
			catch (Exception ex)
			{
				// There occurred an exception while deserializing
				_getZeroRangeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message)); ;
			}
		}
	}
}
