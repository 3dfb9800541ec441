/*
 * Turns load cell setting calls into two-way RPC requests to one node and blocks each caller until
 * the matching reply arrives. Each procedure has its own sequence object and its own result wait
 * handle. A public method locks that sequence, takes the next id, resets the handle to it, sends
 * the request and waits. Replies reach the private response handlers through the index-to-handler
 * table in ResponseHandlerDefinitions. Each handler decodes either an error code or a result and
 * completes the same wait handle under the reply's sequence number.
 */
#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    /// <summary>
    /// Zugriff auf Einstellungen für Wägeoperationen.
    /// </summary>
    public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy, IProxy
    {
        /// <summary>
        /// Targets node 0 and forwards to the two-argument constructor, so both constructors set up
        /// the wait handles identically.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellSettingsProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        /// <summary>
        /// Hands the node id and dispatcher to ProxyBase together with two fixed values, then
        /// creates one wait handle per procedure. Each handle's type argument is the type that
        /// procedure's reply decodes to, and most setters with no reply value use Object. Each
        /// handle is created from a value drawn from its procedure's own sequence before any
        /// request is sent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellSettingsProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, 31, 0, dispatcher)
        {
            // The GetLftMode method and its response handler share this handle. The handler
            // completes this instance rather than a new one, so it must exist before any reply can
            // be dispatched.
            _getLftModeWaitHandle = new ResultWaitHandle<GetLftModeResult>(_getLftModeSequence.GetAndIncrement());
            _getDateTimeWaitHandle = new ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>(_getDateTimeSequence.GetAndIncrement());
            // Setter handles are typed Object because a setter's reply carries no value to hand
            // back, only success or an error.
            _setDateTimeWaitHandle = new ResultWaitHandle<global::System.Object>(_setDateTimeSequence.GetAndIncrement());
            _getBridgeHardwareWaitHandle = new ResultWaitHandle<BridgeHardware>(_getBridgeHardwareSequence.GetAndIncrement());
            _getAvailableSettingValuesWaitHandle = new ResultWaitHandle<global::System.UInt16[]>(_getAvailableSettingValuesSequence.GetAndIncrement());
            _getTotalRangeWaitHandle = new ResultWaitHandle<RangeData>(_getTotalRangeSequence.GetAndIncrement());
            _getNumberOfFineRangesWaitHandle = new ResultWaitHandle<global::System.Byte>(_getNumberOfFineRangesSequence.GetAndIncrement());
            _getFineRangeWaitHandle = new ResultWaitHandle<RangeData>(_getFineRangeSequence.GetAndIncrement());
            _getCurrentWeighingModeWaitHandle = new ResultWaitHandle<GetCurrentWeighingModeResult>(_getCurrentWeighingModeSequence.GetAndIncrement());
            _setCurrentWeighingModeWaitHandle = new ResultWaitHandle<global::System.Object>(_setCurrentWeighingModeSequence.GetAndIncrement());
            _getCurrentEnvironmentModeWaitHandle = new ResultWaitHandle<GetCurrentEnvironmentModeResult>(_getCurrentEnvironmentModeSequence.GetAndIncrement());
            _setCurrentEnvironmentModeWaitHandle = new ResultWaitHandle<global::System.Object>(_setCurrentEnvironmentModeSequence.GetAndIncrement());
            _getCurrentValueReleaseModeWaitHandle = new ResultWaitHandle<GetCurrentValueReleaseModeResult>(_getCurrentValueReleaseModeSequence.GetAndIncrement());
            _setCurrentValueReleaseModeWaitHandle = new ResultWaitHandle<global::System.Object>(_setCurrentValueReleaseModeSequence.GetAndIncrement());
            _getDefinitionUnitWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>(_getDefinitionUnitSequence.GetAndIncrement());
            _getCustomUnitWaitHandle = new ResultWaitHandle<GetCustomUnitResult>(_getCustomUnitSequence.GetAndIncrement());
            // Unlike the other setters, SetCustomUnit's handle carries a Byte result, so its reply
            // does return a value.
            _setCustomUnitWaitHandle = new ResultWaitHandle<global::System.Byte>(_setCustomUnitSequence.GetAndIncrement());
            _getReadabilitySwitchableWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getReadabilitySwitchableSequence.GetAndIncrement());
            _getAutomaticZeroDriftSwitchableWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getAutomaticZeroDriftSwitchableSequence.GetAndIncrement());
            _getAutomaticZeroDriftWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getAutomaticZeroDriftSequence.GetAndIncrement());
            _setAutomaticZeroDriftWaitHandle = new ResultWaitHandle<global::System.Object>(_setAutomaticZeroDriftSequence.GetAndIncrement());
            _getStabilityTimeoutWaitHandle = new ResultWaitHandle<global::System.Int32>(_getStabilityTimeoutSequence.GetAndIncrement());
            _getInclinationControlBehaviorWaitHandle = new ResultWaitHandle<InclinationControlBehavior>(_getInclinationControlBehaviorSequence.GetAndIncrement());
            _getAutomaticZeroWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getAutomaticZeroSequence.GetAndIncrement());
            _setAutomaticZeroWaitHandle = new ResultWaitHandle<global::System.Object>(_setAutomaticZeroSequence.GetAndIncrement());
            _getAutomaticZeroConfigWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>(_getAutomaticZeroConfigSequence.GetAndIncrement());
            _setAutomaticZeroConfigWaitHandle = new ResultWaitHandle<global::System.Object>(_setAutomaticZeroConfigSequence.GetAndIncrement());
            _getAutomaticTareWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getAutomaticTareSequence.GetAndIncrement());
            _setAutomaticTareWaitHandle = new ResultWaitHandle<global::System.Object>(_setAutomaticTareSequence.GetAndIncrement());
            _getAutomaticTareConfigWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>(_getAutomaticTareConfigSequence.GetAndIncrement());
            _setAutomaticTareConfigWaitHandle = new ResultWaitHandle<global::System.Object>(_setAutomaticTareConfigSequence.GetAndIncrement());
            _getAvailableAdjustmentSettingsWaitHandle = new ResultWaitHandle<AvailableAdjustmentSettings>(_getAvailableAdjustmentSettingsSequence.GetAndIncrement());
            _getFactEnabledWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getFactEnabledSequence.GetAndIncrement());
            _setFactEnabledWaitHandle = new ResultWaitHandle<global::System.Object>(_setFactEnabledSequence.GetAndIncrement());
            _getFactDayTimeTriggerWaitHandle = new ResultWaitHandle<FactDayTimeTrigger>(_getFactDayTimeTriggerSequence.GetAndIncrement());
            _setFactDayTimeTriggerWaitHandle = new ResultWaitHandle<global::System.Object>(_setFactDayTimeTriggerSequence.GetAndIncrement());
            _getFactTempTriggerWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getFactTempTriggerSequence.GetAndIncrement());
            _setFactTempTriggerWaitHandle = new ResultWaitHandle<global::System.Object>(_setFactTempTriggerSequence.GetAndIncrement());
            _getOperatingModeWaitHandle = new ResultWaitHandle<OperatingMode>(_getOperatingModeSequence.GetAndIncrement());
            _setOperatingModeWaitHandle = new ResultWaitHandle<global::System.Object>(_setOperatingModeSequence.GetAndIncrement());
            _getInternalAdjustmentWeightsWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>(_getInternalAdjustmentWeightsSequence.GetAndIncrement());
            _getStoragePartitionsWaitHandle = new ResultWaitHandle<GetStoragePartitionsResult>(_getStoragePartitionsSequence.GetAndIncrement());
            // FormatStoragePartitions waits for a UInt32 result, while
            // FormatApplicationStoragePartitions below waits for Object.
            _formatStoragePartitionsWaitHandle = new ResultWaitHandle<global::System.UInt32>(_formatStoragePartitionsSequence.GetAndIncrement());
            _formatApplicationStoragePartitionsWaitHandle = new ResultWaitHandle<global::System.Object>(_formatApplicationStoragePartitionsSequence.GetAndIncrement());
            _setInclinationControlBehaviorWaitHandle = new ResultWaitHandle<global::System.Object>(_setInclinationControlBehaviorSequence.GetAndIncrement());
            _getNextBatteryChangeDateWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>(_getNextBatteryChangeDateSequence.GetAndIncrement());
            _setNextBatteryChangeDateWaitHandle = new ResultWaitHandle<global::System.Object>(_setNextBatteryChangeDateSequence.GetAndIncrement());
            _getSignalProcessingBlockStateWaitHandle = new ResultWaitHandle<global::System.Byte[]>(_getSignalProcessingBlockStateSequence.GetAndIncrement());
            _getMinWeighModeWaitHandle = new ResultWaitHandle<MinWeighMode>(_getMinWeighModeSequence.GetAndIncrement());
            _setMinWeighModeWaitHandle = new ResultWaitHandle<global::System.Object>(_setMinWeighModeSequence.GetAndIncrement());
            _getMinWeighValuesWaitHandle = new ResultWaitHandle<GetMinWeighValuesResult>(_getMinWeighValuesSequence.GetAndIncrement());
            _setMinWeighValuesWaitHandle = new ResultWaitHandle<global::System.Object>(_setMinWeighValuesSequence.GetAndIncrement());
            _getAutomaticZeroDriftDefaultWaitHandle = new ResultWaitHandle<global::System.Boolean>(_getAutomaticZeroDriftDefaultSequence.GetAndIncrement());
            _getLocalTimeOffsetWaitHandle = new ResultWaitHandle<global::System.Int16>(_getLocalTimeOffsetSequence.GetAndIncrement());
            _setLocalTimeOffsetWaitHandle = new ResultWaitHandle<global::System.Object>(_setLocalTimeOffsetSequence.GetAndIncrement());
            _getLocalDateTimeWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>(_getLocalDateTimeSequence.GetAndIncrement());
            _getPositionFeetVariantWaitHandle = new ResultWaitHandle<PositionFeetVariant>(_getPositionFeetVariantSequence.GetAndIncrement());
            _setPositionFeetVariantWaitHandle = new ResultWaitHandle<global::System.Object>(_setPositionFeetVariantSequence.GetAndIncrement());
            _getSampleRateWaitHandle = new ResultWaitHandle<global::System.Double>(_getSampleRateSequence.GetAndIncrement());
            // Each handle here has a matching entry in ResponseHandlerDefinitions, and both lists
            // follow the same procedure order.
            _getZeroRangeWaitHandle = new ResultWaitHandle<Range>(_getZeroRangeSequence.GetAndIncrement());
        }

        /// <summary>
        /// Routing table for replies: each entry binds a procedure index to the private handler
        /// that decodes replies for that procedure. A new procedure needs an entry here as well as
        /// a wait handle in the constructor. Without the entry, nothing decodes its replies or
        /// completes its handle.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override global::System.Collections.Generic.IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                // A new array is built on every read of this property. The first ten entries use
                // the literal indexes 0 through 9, and the rest use the named index constants.
                return new ResponseHandlerDefinition[]
                {
                    new ResponseHandlerDefinition(0, GetLftModeResponseHandler),
                    new ResponseHandlerDefinition(1, GetDateTimeResponseHandler),
                    new ResponseHandlerDefinition(2, SetDateTimeResponseHandler),
                    new ResponseHandlerDefinition(3, GetBridgeHardwareResponseHandler),
                    new ResponseHandlerDefinition(4, GetAvailableSettingValuesResponseHandler),
                    new ResponseHandlerDefinition(5, GetTotalRangeResponseHandler),
                    new ResponseHandlerDefinition(6, GetNumberOfFineRangesResponseHandler),
                    new ResponseHandlerDefinition(7, GetFineRangeResponseHandler),
                    new ResponseHandlerDefinition(8, GetCurrentWeighingModeResponseHandler),
                    new ResponseHandlerDefinition(9, SetCurrentWeighingModeResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentEnvironmentModeProcedureIndex, GetCurrentEnvironmentModeResponseHandler),
                    new ResponseHandlerDefinition(SetCurrentEnvironmentModeProcedureIndex, SetCurrentEnvironmentModeResponseHandler),
                    new ResponseHandlerDefinition(GetCurrentValueReleaseModeProcedureIndex, GetCurrentValueReleaseModeResponseHandler),
                    new ResponseHandlerDefinition(SetCurrentValueReleaseModeProcedureIndex, SetCurrentValueReleaseModeResponseHandler),
                    new ResponseHandlerDefinition(GetDefinitionUnitProcedureIndex, GetDefinitionUnitResponseHandler),
                    new ResponseHandlerDefinition(GetCustomUnitProcedureIndex, GetCustomUnitResponseHandler),
                    new ResponseHandlerDefinition(SetCustomUnitProcedureIndex, SetCustomUnitResponseHandler),
                    new ResponseHandlerDefinition(GetReadabilitySwitchableProcedureIndex, GetReadabilitySwitchableResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticZeroDriftSwitchableProcedureIndex, GetAutomaticZeroDriftSwitchableResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticZeroDriftProcedureIndex, GetAutomaticZeroDriftResponseHandler),
                    new ResponseHandlerDefinition(SetAutomaticZeroDriftProcedureIndex, SetAutomaticZeroDriftResponseHandler),
                    new ResponseHandlerDefinition(GetStabilityTimeoutProcedureIndex, GetStabilityTimeoutResponseHandler),
                    new ResponseHandlerDefinition(GetInclinationControlBehaviorProcedureIndex, GetInclinationControlBehaviorResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticZeroProcedureIndex, GetAutomaticZeroResponseHandler),
                    new ResponseHandlerDefinition(SetAutomaticZeroProcedureIndex, SetAutomaticZeroResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticZeroConfigProcedureIndex, GetAutomaticZeroConfigResponseHandler),
                    new ResponseHandlerDefinition(SetAutomaticZeroConfigProcedureIndex, SetAutomaticZeroConfigResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticTareProcedureIndex, GetAutomaticTareResponseHandler),
                    new ResponseHandlerDefinition(SetAutomaticTareProcedureIndex, SetAutomaticTareResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticTareConfigProcedureIndex, GetAutomaticTareConfigResponseHandler),
                    new ResponseHandlerDefinition(SetAutomaticTareConfigProcedureIndex, SetAutomaticTareConfigResponseHandler),
                    new ResponseHandlerDefinition(GetAvailableAdjustmentSettingsProcedureIndex, GetAvailableAdjustmentSettingsResponseHandler),
                    new ResponseHandlerDefinition(GetFactEnabledProcedureIndex, GetFactEnabledResponseHandler),
                    new ResponseHandlerDefinition(SetFactEnabledProcedureIndex, SetFactEnabledResponseHandler),
                    new ResponseHandlerDefinition(GetFactDayTimeTriggerProcedureIndex, GetFactDayTimeTriggerResponseHandler),
                    new ResponseHandlerDefinition(SetFactDayTimeTriggerProcedureIndex, SetFactDayTimeTriggerResponseHandler),
                    new ResponseHandlerDefinition(GetFactTempTriggerProcedureIndex, GetFactTempTriggerResponseHandler),
                    new ResponseHandlerDefinition(SetFactTempTriggerProcedureIndex, SetFactTempTriggerResponseHandler),
                    new ResponseHandlerDefinition(GetOperatingModeProcedureIndex, GetOperatingModeResponseHandler),
                    new ResponseHandlerDefinition(SetOperatingModeProcedureIndex, SetOperatingModeResponseHandler),
                    new ResponseHandlerDefinition(GetInternalAdjustmentWeightsProcedureIndex, GetInternalAdjustmentWeightsResponseHandler),
                    new ResponseHandlerDefinition(GetStoragePartitionsProcedureIndex, GetStoragePartitionsResponseHandler),
                    new ResponseHandlerDefinition(FormatStoragePartitionsProcedureIndex, FormatStoragePartitionsResponseHandler),
                    new ResponseHandlerDefinition(FormatApplicationStoragePartitionsProcedureIndex, FormatApplicationStoragePartitionsResponseHandler),
                    new ResponseHandlerDefinition(SetInclinationControlBehaviorProcedureIndex, SetInclinationControlBehaviorResponseHandler),
                    new ResponseHandlerDefinition(GetNextBatteryChangeDateProcedureIndex, GetNextBatteryChangeDateResponseHandler),
                    new ResponseHandlerDefinition(SetNextBatteryChangeDateProcedureIndex, SetNextBatteryChangeDateResponseHandler),
                    new ResponseHandlerDefinition(GetSignalProcessingBlockStateProcedureIndex, GetSignalProcessingBlockStateResponseHandler),
                    new ResponseHandlerDefinition(GetMinWeighModeProcedureIndex, GetMinWeighModeResponseHandler),
                    new ResponseHandlerDefinition(SetMinWeighModeProcedureIndex, SetMinWeighModeResponseHandler),
                    new ResponseHandlerDefinition(GetMinWeighValuesProcedureIndex, GetMinWeighValuesResponseHandler),
                    new ResponseHandlerDefinition(SetMinWeighValuesProcedureIndex, SetMinWeighValuesResponseHandler),
                    new ResponseHandlerDefinition(GetAutomaticZeroDriftDefaultProcedureIndex, GetAutomaticZeroDriftDefaultResponseHandler),
                    new ResponseHandlerDefinition(GetLocalTimeOffsetProcedureIndex, GetLocalTimeOffsetResponseHandler),
                    new ResponseHandlerDefinition(SetLocalTimeOffsetProcedureIndex, SetLocalTimeOffsetResponseHandler),
                    new ResponseHandlerDefinition(GetLocalDateTimeProcedureIndex, GetLocalDateTimeResponseHandler),
                    new ResponseHandlerDefinition(GetPositionFeetVariantProcedureIndex, GetPositionFeetVariantResponseHandler),
                    new ResponseHandlerDefinition(SetPositionFeetVariantProcedureIndex, SetPositionFeetVariantResponseHandler),
                    new ResponseHandlerDefinition(GetSampleRateProcedureIndex, GetSampleRateResponseHandler),
                    new ResponseHandlerDefinition(GetZeroRangeProcedureIndex, GetZeroRangeResponseHandler)
                };
            }
        }

        #region "Proxy-Methoden"
        #region "public GetLftModeResult GetLftMode()"
        /// <summary>
        /// Default-timeout form: it delegates so that all sending and waiting logic lives in one
        /// overload.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetLftModeResult GetLftMode()
        {
            // The cast to Int32? makes the overload choice explicit. The null then makes SyncWait
            // use DefaultTimeout.
            return GetLftMode((Int32?)null);
        }
        #endregion

        #region "public GetLftModeResult GetLftMode(Int32? millisecondsTimeout)"
        /// <summary>
        /// Synchronous query that returns both the current and the configured LFT mode as one
        /// result object. Example: GetLftMode(500) waits up to 500 ms, while GetLftMode(null) waits
        /// DefaultTimeout. The value, or an exception set by the handler, comes back through
        /// _getLftModeWaitHandle.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetLftModeResult GetLftMode(Int32? millisecondsTimeout)
        {
            // The request message is built before the lock is taken, so only the sequence, reset,
            // send and wait steps run under the lock.
            var message = CreateTwoWayRequest(0, GetReadabilitySwitchableProcedureIndex);
            // All GetLftMode calls on this proxy share one wait handle, so this lock lets only one
            // of them be in flight at a time. A second caller blocks here until the first one
            // returns or fails.
            lock (_getLftModeSequence)
            {
                // Every call takes a fresh sequence id. A late reply to an earlier, timed-out call
                // therefore carries a different number from this call's reply.
                var sequenceId = _getLftModeSequence.GetAndIncrement();
                // The reset comes before sending, so the handle is already tied to this id if the
                // reply arrives before SyncWait starts.
                _getLftModeWaitHandle.Reset(sequenceId);

                // The request goes out under the id just taken. That id is the sequence number the
                // response handler later receives and passes to the handle.
                SendTwoWayRequest(sequenceId, message);

                // The wait happens inside the lock, so the next caller for this procedure can
                // start only after this result or failure has been returned.
                var result = SyncWait(_getLftModeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }
        #endregion

        #region "private void GetLftModeResponseHandler(IRpcMessage message)"
        /// <summary>
        /// Runs when a reply for procedure index 0 is dispatched. It decodes either an error or two
        /// enum values and completes _getLftModeWaitHandle under the reply's sequence number, which
        /// releases the caller waiting in GetLftMode.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetLftModeResponseHandler(IRpcMessage message)
        {
            try
            {
                // One reader over the reply arguments serves both branches. Whether it reads an
                // error code or result fields depends on the message type.
                var reader = new SerializerReader(message.Arguments);

                // An exception reply carries an Int16 error code instead of result fields.
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // CreateException turns the device's error code into the exception stored on
                    // the handle for the waiting caller.
                    var errorcode = reader.ReadInt16();
                    _getLftModeWaitHandle.SetException(message.SequenceNumber, CreateException(errorcode));
                }
                else
                {
                    // The result object is filled field by field from the reader before it is
                    // handed to the handle.
                    var item = new GetLftModeResult();

                    // Fields are read in wire order, current mode first and configured mode
                    // second. Swapping these two lines would silently swap the two values.
                    item.CurrentLftMode = (LftMode)reader.ReadEnum<LftMode>();
                    item.ConfiguredLftMode = (LftMode)reader.ReadEnum<LftMode>();

                    // Completion uses the sequence number carried by the reply, not an id stored
                    // on the proxy.
                    _getLftModeWaitHandle.SetResult(message.SequenceNumber, item);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while reading, in either branch, is stored on the handle as
                // a deserialization error together with the message. The waiting caller then gets
                // a failure instead of a handle that is never completed.
                _getLftModeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion

        #region "public SensorTimestamp GetDateTime()"
        /// <summary>
        /// Default-timeout form of GetDateTime; it passes null so the wait uses DefaultTimeout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp GetDateTime()
        {
            // The cast selects the Int32? overload; null means DefaultTimeout is used.
            return GetDateTime((Int32?)null);
        }
        #endregion

        #region "public SensorTimestamp GetDateTime(Int32? millisecondsTimeout)"
        /// <summary>
        /// Follows the same build, lock, sequence, reset, send and wait steps as GetLftMode, but
        /// with the GetDateTime sequence and wait handle. It returns the SensorTimestamp decoded by
        /// GetDateTimeResponseHandler.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp GetDateTime(Int32? millisecondsTimeout)
        {
            // The request is built outside the lock, as in GetLftMode.
            var message = CreateTwoWayRequest(1, SetAutomaticTareProcedureIndex);
            // This lock serializes only GetDateTime calls. Other procedures lock their own
            // sequence objects, so they can run alongside this one.
            lock (_getDateTimeSequence)
            {
                // A new id per call keeps a stale reply from an earlier GetDateTime
                // distinguishable from this call's reply.
                var sequenceId = _getDateTimeSequence.GetAndIncrement();
                // The handle is reset to the new id before sending, so a fast reply is not lost.
                _getDateTimeWaitHandle.Reset(sequenceId);

                SendTwoWayRequest(sequenceId, message);

                // Example: GetDateTime(2000) waits up to 2000 ms for the reply, while a null
                // timeout waits DefaultTimeout.
                var result = SyncWait(_getDateTimeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
                return result;
            }
        }
        #endregion

        #region "private void GetDateTimeResponseHandler(IRpcMessage message)"
        /// <summary>
        /// Handler registered at procedure index 1. It completes _getDateTimeWaitHandle either with
        /// the decoded timestamp or with an exception.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetDateTimeResponseHandler(IRpcMessage message)
        {
            try
            {
                // The reader walks the reply arguments, and the message type decides what is read
                // first.
                var reader = new SerializerReader(message.Arguments);

                // For an exception reply, the Int16 error code is the first value in the
                // arguments.
                if (message.MessageType == RpcMessageType.Exception)
                {
                    var errorcode = reader.ReadInt16();
                    // The error code becomes the exception that the caller of GetDateTime
                    // receives.
                    _getDateTimeWaitHandle.SetException(message.SequenceNumber, CreateException(errorcode));
                }
                else
                {
                    // The whole result is read as one SensorTimestamp through the generic reader,
                    // not field by field as in the LFT mode handler.
                    var resultcv = reader.Read<SensorTimestamp>();
                    _getDateTimeWaitHandle.SetResult(message.SequenceNumber, resultcv);
                }
            }
            catch (Exception ex)
            {
                // A reading failure in either branch becomes a deserialization error on the
                // handle, so the caller waiting in GetDateTime is not left without a result.
                _getDateTimeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion

        #region "public void SetDateTime(SensorTimestamp dateTime)"
        /// <summary>
        /// Setter for the sensor date and time with no timeout argument. Its reply carries no
        /// value, which is why its wait handle is typed Object.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetDateTime(SensorTimestamp dateTime)
        {
            // Forwards the timestamp with a null timeout to the two-argument overload, following
            // the same pattern as the other forms that take no timeout.
            SetDateTime(dateTime, (Int32?)null);
        }
        #endregion
        #endregion
    }
}
