using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
	public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLftModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getDateTimeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setDateTimeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getBridgeHardwareSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAvailableSettingValuesSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getTotalRangeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNumberOfFineRangesSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getFineRangeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentWeighingModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setCurrentWeighingModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentEnvironmentModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setCurrentEnvironmentModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentValueReleaseModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setCurrentValueReleaseModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getDefinitionUnitSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCustomUnitSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setCustomUnitSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getReadabilitySwitchableSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticZeroDriftSwitchableSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticZeroDriftSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setAutomaticZeroDriftSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getStabilityTimeoutSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getInclinationControlBehaviorSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticZeroSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setAutomaticZeroSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticZeroConfigSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setAutomaticZeroConfigSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticTareSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setAutomaticTareSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticTareConfigSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setAutomaticTareConfigSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAvailableAdjustmentSettingsSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getFactEnabledSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setFactEnabledSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getFactDayTimeTriggerSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setFactDayTimeTriggerSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getFactTempTriggerSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setFactTempTriggerSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getOperatingModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setOperatingModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getInternalAdjustmentWeightsSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getStoragePartitionsSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _formatStoragePartitionsSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _formatApplicationStoragePartitionsSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setInclinationControlBehaviorSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNextBatteryChangeDateSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setNextBatteryChangeDateSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getSignalProcessingBlockStateSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getMinWeighModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setMinWeighModeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getMinWeighValuesSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setMinWeighValuesSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAutomaticZeroDriftDefaultSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLocalTimeOffsetSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setLocalTimeOffsetSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLocalDateTimeSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getPositionFeetVariantSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setPositionFeetVariantSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getSampleRateSequence = new ByteSequence(0, 15);
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getZeroRangeSequence = new ByteSequence(0, 15);

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadcellSettingsProxy"/> type and configures the target node.
		/// </summary>
        /// <param name="targetNodeId">Target Node ID.</param>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsProxy(byte targetNodeId)
			:base(targetNodeId, 31, 0)
		{
			_getLftModeWaitHandle = new ResultWaitHandle<GetLftModeResult>(_getLftModeSequence.GetAndIncrement());
			_getDateTimeWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>(_getDateTimeSequence.GetAndIncrement());
			_setDateTimeWaitHandle = new ResultWaitHandle<object>(_setDateTimeSequence.GetAndIncrement());
			_getBridgeHardwareWaitHandle = new ResultWaitHandle<BridgeHardware>(_getBridgeHardwareSequence.GetAndIncrement());
			_getAvailableSettingValuesWaitHandle = new ResultWaitHandle<ushort[]>(_getAvailableSettingValuesSequence.GetAndIncrement());
			_getTotalRangeWaitHandle = new ResultWaitHandle<RangeData>(_getTotalRangeSequence.GetAndIncrement());
			_getNumberOfFineRangesWaitHandle = new ResultWaitHandle<byte>(_getNumberOfFineRangesSequence.GetAndIncrement());
			_getFineRangeWaitHandle = new ResultWaitHandle<RangeData>(_getFineRangeSequence.GetAndIncrement());
			_getCurrentWeighingModeWaitHandle = new ResultWaitHandle<GetCurrentWeighingModeResult>(_getCurrentWeighingModeSequence.GetAndIncrement());
			_setCurrentWeighingModeWaitHandle = new ResultWaitHandle<object>(_setCurrentWeighingModeSequence.GetAndIncrement());
			_getCurrentEnvironmentModeWaitHandle = new ResultWaitHandle<GetCurrentEnvironmentModeResult>(_getCurrentEnvironmentModeSequence.GetAndIncrement());
			_setCurrentEnvironmentModeWaitHandle = new ResultWaitHandle<object>(_setCurrentEnvironmentModeSequence.GetAndIncrement());
			_getCurrentValueReleaseModeWaitHandle = new ResultWaitHandle<GetCurrentValueReleaseModeResult>(_getCurrentValueReleaseModeSequence.GetAndIncrement());
			_setCurrentValueReleaseModeWaitHandle = new ResultWaitHandle<object>(_setCurrentValueReleaseModeSequence.GetAndIncrement());
			_getDefinitionUnitWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>(_getDefinitionUnitSequence.GetAndIncrement());
			_getCustomUnitWaitHandle = new ResultWaitHandle<GetCustomUnitResult>(_getCustomUnitSequence.GetAndIncrement());
			_setCustomUnitWaitHandle = new ResultWaitHandle<byte>(_setCustomUnitSequence.GetAndIncrement());
			_getReadabilitySwitchableWaitHandle = new ResultWaitHandle<bool>(_getReadabilitySwitchableSequence.GetAndIncrement());
			_getAutomaticZeroDriftSwitchableWaitHandle = new ResultWaitHandle<bool>(_getAutomaticZeroDriftSwitchableSequence.GetAndIncrement());
			_getAutomaticZeroDriftWaitHandle = new ResultWaitHandle<bool>(_getAutomaticZeroDriftSequence.GetAndIncrement());
			_setAutomaticZeroDriftWaitHandle = new ResultWaitHandle<object>(_setAutomaticZeroDriftSequence.GetAndIncrement());
			_getStabilityTimeoutWaitHandle = new ResultWaitHandle<int>(_getStabilityTimeoutSequence.GetAndIncrement());
			_getInclinationControlBehaviorWaitHandle = new ResultWaitHandle<InclinationControlBehavior>(_getInclinationControlBehaviorSequence.GetAndIncrement());
			_getAutomaticZeroWaitHandle = new ResultWaitHandle<bool>(_getAutomaticZeroSequence.GetAndIncrement());
			_setAutomaticZeroWaitHandle = new ResultWaitHandle<object>(_setAutomaticZeroSequence.GetAndIncrement());
			_getAutomaticZeroConfigWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>(_getAutomaticZeroConfigSequence.GetAndIncrement());
			_setAutomaticZeroConfigWaitHandle = new ResultWaitHandle<object>(_setAutomaticZeroConfigSequence.GetAndIncrement());
			_getAutomaticTareWaitHandle = new ResultWaitHandle<bool>(_getAutomaticTareSequence.GetAndIncrement());
			_setAutomaticTareWaitHandle = new ResultWaitHandle<object>(_setAutomaticTareSequence.GetAndIncrement());
			_getAutomaticTareConfigWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>(_getAutomaticTareConfigSequence.GetAndIncrement());
			_setAutomaticTareConfigWaitHandle = new ResultWaitHandle<object>(_setAutomaticTareConfigSequence.GetAndIncrement());
			_getAvailableAdjustmentSettingsWaitHandle = new ResultWaitHandle<AvailableAdjustmentSettings>(_getAvailableAdjustmentSettingsSequence.GetAndIncrement());
			_getFactEnabledWaitHandle = new ResultWaitHandle<bool>(_getFactEnabledSequence.GetAndIncrement());
			_setFactEnabledWaitHandle = new ResultWaitHandle<object>(_setFactEnabledSequence.GetAndIncrement());
			_getFactDayTimeTriggerWaitHandle = new ResultWaitHandle<FactDayTimeTrigger>(_getFactDayTimeTriggerSequence.GetAndIncrement());
			_setFactDayTimeTriggerWaitHandle = new ResultWaitHandle<object>(_setFactDayTimeTriggerSequence.GetAndIncrement());
			_getFactTempTriggerWaitHandle = new ResultWaitHandle<bool>(_getFactTempTriggerSequence.GetAndIncrement());
			_setFactTempTriggerWaitHandle = new ResultWaitHandle<object>(_setFactTempTriggerSequence.GetAndIncrement());
			_getOperatingModeWaitHandle = new ResultWaitHandle<OperatingMode>(_getOperatingModeSequence.GetAndIncrement());
			_setOperatingModeWaitHandle = new ResultWaitHandle<object>(_setOperatingModeSequence.GetAndIncrement());
			_getInternalAdjustmentWeightsWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>(_getInternalAdjustmentWeightsSequence.GetAndIncrement());
			_getStoragePartitionsWaitHandle = new ResultWaitHandle<GetStoragePartitionsResult>(_getStoragePartitionsSequence.GetAndIncrement());
			_formatStoragePartitionsWaitHandle = new ResultWaitHandle<uint>(_formatStoragePartitionsSequence.GetAndIncrement());
			_formatApplicationStoragePartitionsWaitHandle = new ResultWaitHandle<object>(_formatApplicationStoragePartitionsSequence.GetAndIncrement());
			_setInclinationControlBehaviorWaitHandle = new ResultWaitHandle<object>(_setInclinationControlBehaviorSequence.GetAndIncrement());
			_getNextBatteryChangeDateWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>(_getNextBatteryChangeDateSequence.GetAndIncrement());
			_setNextBatteryChangeDateWaitHandle = new ResultWaitHandle<object>(_setNextBatteryChangeDateSequence.GetAndIncrement());
			_getSignalProcessingBlockStateWaitHandle = new ResultWaitHandle<byte[]>(_getSignalProcessingBlockStateSequence.GetAndIncrement());
			_getMinWeighModeWaitHandle = new ResultWaitHandle<MinWeighMode>(_getMinWeighModeSequence.GetAndIncrement());
			_setMinWeighModeWaitHandle = new ResultWaitHandle<object>(_setMinWeighModeSequence.GetAndIncrement());
			_getMinWeighValuesWaitHandle = new ResultWaitHandle<GetMinWeighValuesResult>(_getMinWeighValuesSequence.GetAndIncrement());
			_setMinWeighValuesWaitHandle = new ResultWaitHandle<object>(_setMinWeighValuesSequence.GetAndIncrement());
			_getAutomaticZeroDriftDefaultWaitHandle = new ResultWaitHandle<bool>(_getAutomaticZeroDriftDefaultSequence.GetAndIncrement());
			_getLocalTimeOffsetWaitHandle = new ResultWaitHandle<short>(_getLocalTimeOffsetSequence.GetAndIncrement());
			_setLocalTimeOffsetWaitHandle = new ResultWaitHandle<object>(_setLocalTimeOffsetSequence.GetAndIncrement());
			_getLocalDateTimeWaitHandle = new ResultWaitHandle<PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp>(_getLocalDateTimeSequence.GetAndIncrement());
			_getPositionFeetVariantWaitHandle = new ResultWaitHandle<PositionFeetVariant>(_getPositionFeetVariantSequence.GetAndIncrement());
			_setPositionFeetVariantWaitHandle = new ResultWaitHandle<object>(_setPositionFeetVariantSequence.GetAndIncrement());
			_getSampleRateWaitHandle = new ResultWaitHandle<double>(_getSampleRateSequence.GetAndIncrement());
			_getZeroRangeWaitHandle = new ResultWaitHandle<Range>(_getZeroRangeSequence.GetAndIncrement());
		}
	}
}
